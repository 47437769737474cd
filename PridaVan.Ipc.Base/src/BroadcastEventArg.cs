/*
 * Event data that carries one received broadcast message in Dto.
 */
using PridaVan.Ipc.Messages;
using System;

namespace PridaVan.Ipc.Base
{
    public class BroadcastEventArg<T>: EventArgs where T : class
    {
        public T Dto { get; set; }
    }
}
