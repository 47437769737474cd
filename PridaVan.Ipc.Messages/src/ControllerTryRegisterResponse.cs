/*
 * Tells a phone whether it may join: CreateSuccess gives true with an empty error, and
 * CreateFailure gives false with the given text. The two-argument constructor is private, so code
 * builds a filled response through those factories or the setters. protobuf-net rebuilds one
 * through the parameterless constructor, reading the flag from field 1 and the error from field 2.
 */
using System.Reflection;
using ProtoBuf;

namespace PridaVan.Ipc.Messages
{
    [ProtoContract]
    public class ControllerTryRegisterResponse
    {
        private bool _canBeConnected;
        private string _errorMessage;

        public ControllerTryRegisterResponse()
        {

        }

        private ControllerTryRegisterResponse(bool canBeConnected, string errorMessage)
        {
            _canBeConnected = canBeConnected;
            _errorMessage = errorMessage;
        }

        public static ControllerTryRegisterResponse CreateSuccess()
        {
            return new ControllerTryRegisterResponse(true, string.Empty);
        }

        public static ControllerTryRegisterResponse CreateFailure(string error)
        {
            // A null error is stored as is, so ErrorMessage then reads null rather than empty.
            return new ControllerTryRegisterResponse(false, error);
        }

        [ProtoMember(1)] 
        [Obfuscation(Feature = "renaming", Exclude = true)] 
        public bool ProtoCanBeConnected
        {
            get { return _canBeConnected; }
            set { _canBeConnected = value; }
        }

        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public bool CanBeConnected
        {
            get { return _canBeConnected; }
            set { _canBeConnected = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
    }
}
