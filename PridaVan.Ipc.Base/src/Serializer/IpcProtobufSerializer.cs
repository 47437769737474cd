/*
 * Turns messages into protobuf bytes and back through in-memory streams, for any type protobuf-net
 * can map. Both directions have a generic form and a form that takes a runtime Type.
 */
using PridaVan.Ipc.Base.Abstraction;
using ProtoBuf;
using System;
using System.IO;

namespace PridaVan.Ipc.Base.Serializer
{
    public class IpcProtobufSerializer : IIpcSerializer
    {
        public T BytesToMessage<T>(byte[] bytes)
        {
            // The stream wraps the caller's array without copying it and is read from its start.
            using (MemoryStream ms = new MemoryStream(bytes))
                return ProtoBuf.Serializer.Deserialize<T>(ms);
        }

        public object BytesToMessage(Type t, byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
                return ProtoBuf.Serializer.NonGeneric.Deserialize(t, ms);
        }

        public byte[] MessageToBytes<T>(T message) where T : class
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(ms, message);
                // ToArray returns everything written, whatever the stream position, so no rewind
                // is needed.
                return ms.ToArray();
            }
        }

        public byte[] MessageToBytes(Type t, object message)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(ms, message);
                return ms.ToArray();
            }
        }
    }
}
