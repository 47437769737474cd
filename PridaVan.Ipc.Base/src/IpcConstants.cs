/*
 * Holds the shared UDP beacon port and the in-process address of the sink proxy.
 */
namespace PridaVan.Ipc.Base
{
    public class IpcConstants
    {
        public const int UdpPort = 48999;
        public const string InternalSinkAddress = "inproc://sinkProxy";
    }
}
