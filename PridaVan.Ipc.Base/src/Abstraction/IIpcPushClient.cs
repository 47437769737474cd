/*
 * Contract for one-way message pushes, either plain or tagged with a byte-array topic.
 */
using System;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcPushClient : IDisposable
    {
        void Push<TMessage>(TMessage message) where TMessage : class;
        void PushWithTopic<TMessage>(byte[] topic, TMessage message) where TMessage : class;
    }
}
