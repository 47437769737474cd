/*
 * Sends a keep-alive for one controller under message id 3, carrying its id as protobuf field 1
 * through ProtoControllerId. ControllerId and ProtoControllerId both read and write
 * InternalControllerId from ControllerRequestBase.
 */
using System.Reflection;
using ProtoBuf;
using PridaVan.Ipc.Messages.Attributes;

namespace PridaVan.Ipc.Messages
{
    [Message(3)]
    [ProtoContract]
    public class HeartbeatRequest : ControllerRequestBase
    {
        public HeartbeatRequest()
        {

        }

        /// <summary>
        /// Sets the inherited field directly, which has the same effect as calling
        /// base(controllerId).
        /// </summary>
        public HeartbeatRequest(byte controllerId)
        {
            InternalControllerId = controllerId;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public byte ProtoControllerId
        {
            get { return InternalControllerId; }
            set { InternalControllerId = value; }
        }

        public byte ControllerId
        {
            get { return InternalControllerId; }
            set { InternalControllerId = value; }
        }
    }
}
