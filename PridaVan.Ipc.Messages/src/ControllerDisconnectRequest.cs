/*
 * Reports a controller's disconnect under message id 1. The controller id lives in the inherited
 * InternalControllerId and goes out as protobuf field 1 through ProtoControllerId, while
 * ControllerId reads and writes the same byte.
 */
using System.Reflection;
using ProtoBuf;
using PridaVan.Ipc.Messages.Attributes;

namespace PridaVan.Ipc.Messages
{
    [Message(1)]
    [ProtoContract]
    public class ControllerDisconnectRequest : ControllerRequestBase
    {
        public ControllerDisconnectRequest()
        {

        }

        public ControllerDisconnectRequest(byte controllerId) : base(controllerId)
        {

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
