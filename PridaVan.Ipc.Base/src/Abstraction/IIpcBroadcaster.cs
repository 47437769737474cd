/*
 * Contract for sending discovery broadcasts that advertise a set of IP addresses and a port given
 * as a string.
 */
using System;
using System.Collections.Generic;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcBroadcaster : IDisposable
    {
        bool IsRunning { get; }
        void StartBroadcastingAsync(IEnumerable<string> ipAddresses, string restPort);

        void StopBroadcasting();
    }
}
