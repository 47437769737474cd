/*
 * Contract for a heartbeat started with a REST address and controller id, stopped with Stop, and
 * raising Disconnected.
 */
using System;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IHeartBeatController
    {
        void Start(string restServerAddress, byte controllerId);

        void Stop();

        bool IsRunning { get; }

        event EventHandler Disconnected;
    }
}
