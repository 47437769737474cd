/*
 * Holds the one-byte controller id for heartbeat and disconnect requests, which expose it to
 * protobuf-net because this base carries no contract attributes.
 */
namespace PridaVan.Ipc.Messages
{
    public class ControllerRequestBase
    {
        protected byte InternalControllerId;

        public ControllerRequestBase()
        {

        }

        public ControllerRequestBase(byte controllerId)
        {
            InternalControllerId = controllerId;
        }

        public void SetControllerId(byte controllerId)
        {
            InternalControllerId = controllerId;
        }
    }
}
