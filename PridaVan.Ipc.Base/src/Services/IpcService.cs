/*
 * Releases NetMQ's global resources without blocking on unsent messages.
 */
using NetMQ;

namespace PridaVan.Ipc.Base.Services
{
    public static class IpcService
    {
        public static void CloseIpcConnections()
        {
            NetMQConfig.Cleanup(false);
        }
    }
    
}
