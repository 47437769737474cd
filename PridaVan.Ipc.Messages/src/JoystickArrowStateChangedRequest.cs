/*
 * Reports the held arrow directions under message id 4 as one ArrowType value in protobuf field 1.
 * Because ArrowType is a flags enum, a diagonal travels as one combined value; for example, Up
 * plus Right is 2 + 1 = 3.
 */
using System.Reflection;
using ProtoBuf;
using PridaVan.Ipc.Messages.Attributes;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.Ipc.Messages
{
    [Message(4)]
    [ProtoContract]
    public class JoystickArrowStateChangedRequest
    {
        private ArrowType _arrowType;

        public JoystickArrowStateChangedRequest()
        {

        }

        public JoystickArrowStateChangedRequest(ArrowType arrow)
        {
            _arrowType = arrow;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public ArrowType ProtoArrowType
        {
            get { return _arrowType; }
            set { _arrowType = value; }
        }

        public ArrowType ArrowType
        {
            get { return _arrowType; }
            set { _arrowType = value; }
        }
    }
}
