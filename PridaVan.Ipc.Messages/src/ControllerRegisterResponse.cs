/*
 * Answers a registration: a success carries the assigned controller id and an empty error, and a
 * failure carries id 0 and the error text. The two-argument constructor is private, so code builds
 * a filled response through the two factories or the setters, and protobuf-net rebuilds one from
 * fields 1 to 3: ProtoIsConnected, ProtoControllerId and ProtoErrorMessage.
 */
using System.Reflection;
using ProtoBuf;
using PridaVan.Ipc.Messages.Attributes;

namespace PridaVan.Ipc.Messages
{
    [ProtoContract]
    public class ControllerRegisterResponse
    {
        private bool _isConnected;
        private byte _controllerId;
        private string _errorMessage;

        public ControllerRegisterResponse()
        {
        }

        private ControllerRegisterResponse(bool isConnected, byte controllerId, string errorMessage)
        {
            _isConnected = isConnected;
            _controllerId = controllerId;
            _errorMessage = errorMessage;
        }

        public static ControllerRegisterResponse CreateSuccess(byte controllerId)
        {
            return new ControllerRegisterResponse(true, controllerId, string.Empty);
        }

        public static ControllerRegisterResponse CreateFailure(string error)
        {
            // CreateSuccess(0) would carry the same id, so IsConnected, not ControllerId, tells
            // success from failure.
            return new ControllerRegisterResponse(false, 0, error);
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public bool ProtoIsConnected
        {
            get { return _isConnected; }
            set { _isConnected = value; }
        }

        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public byte ProtoControllerId
        {
            get { return _controllerId; }
            set { _controllerId = value; }
        }

        [ProtoMember(3)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set { _isConnected = value; }
        }

        public byte ControllerId
        {
            get { return _controllerId; }
            set { _controllerId = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
    }
}
