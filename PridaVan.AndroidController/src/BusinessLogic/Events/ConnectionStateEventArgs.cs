/*
 * Reports whether a connection is now up, plus a flag, false unless given, marking the change as
 * external.
 */
using System;

namespace PridaVan.AndroidController.BusinessLogic.Events
{
    public class ConnectionStateEventArgs : EventArgs
    {
        public ConnectionStateEventArgs(bool isConnected, bool isExternalChange = false)
        {
            IsConnected = isConnected;
            IsExternalChange = isExternalChange;
        }

        public bool IsConnected { get; set; }

        public bool IsExternalChange { get; set; }
    }
}
