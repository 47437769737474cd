/*
 * Carries one button press or release under message id 0, with the button as protobuf field 1 and
 * the pressed flag as field 2. ProtoButtonType and ProtoIsPressed are the read-write members
 * protobuf-net fills, while ButtonType and IsPressed are read-only views of the same two fields.
 */
using System.Reflection;
using PridaVan.Ipc.Messages.Attributes;
using PridaVan.Ipc.Messages.Enums;
using ProtoBuf;

namespace PridaVan.Ipc.Messages
{
    [Message(0)]
    [ProtoContract]
    public class ButtonStateChangedRequest
    {
        private ButtonType _buttonType;
        private bool _isPressed;

        /// <summary>
        /// Gives protobuf-net an empty instance to fill through ProtoButtonType and ProtoIsPressed when
        /// reading a message.
        /// </summary>
        public ButtonStateChangedRequest()
        {
            
        }

        public ButtonStateChangedRequest(ButtonType buttonType, bool isPressed)
        {
            _buttonType = buttonType;
            _isPressed = isPressed;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public ButtonType ProtoButtonType
        {
            get { return _buttonType; }
            set { _buttonType = value; }
        }

        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public bool ProtoIsPressed
        {
            get { return _isPressed; }
            set { _isPressed = value; }
        }

        public ButtonType ButtonType { get { return _buttonType; } }
        public bool IsPressed { get { return _isPressed; } }
    }
}
