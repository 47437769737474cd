/*
 * Sends one-way messages over a NetMQ push socket that connects to a sink. Each message goes out
 * as a one-byte type id frame followed by the serialized body, with an optional topic frame in
 * front. The socket is created in the constructor and released by Dispose.
 */
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages.Attributes;
using NetMQ;
using NetMQ.Sockets;
using System;

namespace PridaVan.Ipc.Base.Services.Client
{
    public class IpcPushClient : IIpcPushClient, IDisposable
    {
        PushSocket _pushSocket;
        private readonly IIpcSerializer _serializer;

        public IpcPushClient(IIpcSerializer serializer, string address = "localhost:5555")
        {
            _serializer = serializer;
            // The '>' prefix tells NetMQ to connect to the address rather than bind it; the
            // default is localhost:5555.
            _pushSocket = new PushSocket(">tcp://" + address);
        }

        public void Push<TMessage>(TMessage message) where TMessage : class
        {
            byte[] id = new byte[1] { typeof(TMessage).GetIdAttributeValue() };
            var bytes = _serializer.MessageToBytes<TMessage>(message);
            _pushSocket
             .SendMoreFrame(id, 1)
             .SendFrame(bytes);
        }

        public void PushWithTopic<TMessage>(byte[] topic, TMessage message) where TMessage : class
        {
            byte[] id = new byte[1] { typeof(TMessage).GetIdAttributeValue() };
            var bytes = _serializer.MessageToBytes<TMessage>(message);
            // With a topic the frames are topic, id, body, the three-frame layout that the
            // subscribing sink reads by position.
            _pushSocket.SendMoreFrame(topic, 1)
             .SendMoreFrame(id, 1)
             .SendFrame(bytes);
        }




        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls



        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
               
                    _pushSocket.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
