/*
 * Replies to a heartbeat with a single connection flag, sent as protobuf field 1 through
 * ProtoIsConnected. It carries no message id, so GetIdAttributeValue returns 0 for it.
 */
using System.Reflection;
using ProtoBuf;

namespace PridaVan.Ipc.Messages
{
    [ProtoContract]
    public class HeartbeatResponse
    {
        private bool _isConnected;

        public HeartbeatResponse()
        {
        }

        public HeartbeatResponse(bool isConnected)
        {
            _isConnected = isConnected;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public bool ProtoIsConnected
        {
            get { return _isConnected; }
            set { _isConnected = value; }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set { _isConnected = value; }
        }
    }
}
