/*
 * Contract for turning messages into bytes and back, in generic form or keyed by a runtime Type.
 */
using System;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcSerializer
    {
        byte[] MessageToBytes<T>(T message) where T : class;

        byte[] MessageToBytes(Type t, object message);

        T BytesToMessage<T>(byte[] bytes);

        object BytesToMessage(Type t, byte[] bytes);
    }
}
