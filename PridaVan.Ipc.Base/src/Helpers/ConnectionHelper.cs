/*
 * Checks the machine's active UDP listeners and returns true when any of them matches the given port.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace PridaVan.Ipc.Base.Helpers
{
    public static class ConnectionHelper
    {
        public static bool IsUdpPortTaken(int port)
            => IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(p => p.Port == port);
    }
}
