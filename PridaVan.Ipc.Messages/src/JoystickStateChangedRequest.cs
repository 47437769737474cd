/*
 * Reports a stick position under message id 5, with the IsRight flag as protobuf field 1, X as
 * field 2 and Y as field 3, reached through ProtoIsRight, ProtoX and ProtoY respectively. Positions
 * are raw shorts from -32768 to 32767, with no scaling or clamping in this class.
 */
using System.Reflection;
using PridaVan.Ipc.Messages.Attributes;
using ProtoBuf;

namespace PridaVan.Ipc.Messages
{
    [Message(5)]
    [ProtoContract]
    public class JoystickStateChangedRequest
    {
        private bool _isRight;
        private short _x;
        private short _y;

        public JoystickStateChangedRequest()
        {

        }

        /// <summary>
        /// Values are stored unchanged, so callers must already fit them into the short range; an
        /// unchecked cast from a larger int wraps, for example (short)40000 is -25536.
        /// </summary>
        public JoystickStateChangedRequest(bool isRight, short x, short y)
        {
            _isRight = isRight;
            _x = x;
            _y = y;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public bool ProtoIsRight
        {
            get { return _isRight; }
            set { _isRight = value; }
        }

        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public short ProtoX
        {
            get { return _x; }
            set { _x = value; }
        }

        [ProtoMember(3)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public short ProtoY
        {
            get { return _y; }
            set { _y = value; }
        }

        public bool IsRight
        {
            get { return _isRight; }
            set { _isRight = value; }
        }

        public short X
        {
            get { return _x; }
            set { _x = value; }
        }

        public short Y
        {
            get { return _y; }
            set { _y = value; }
        }
    }
}
