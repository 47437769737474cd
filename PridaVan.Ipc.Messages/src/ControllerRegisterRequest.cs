/*
 * Registers a player's controller under message id 2, sending the player name, device id as a
 * string, client type, version code and device id as a char array as protobuf fields 1 to 5. The
 * constructor fills both device-id forms from the same array, but afterward the properties keep
 * them apart: only ProtoDeviceId touches the string, while ProtoNewDeviceId and DeviceId read and
 * write the array.
 */
using ProtoBuf;
using System.ComponentModel;
using System.Reflection;
using PridaVan.Ipc.Messages.Attributes;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.Ipc.Messages
{
    [Message(2)]
    [ProtoContract]
    [ProtoInclude(100, typeof(ControllerTryRegisterRequest))]
    public class ControllerRegisterRequest
    {
        private string _playerName;
        private string _deviceId;
        private char[] _newDeviceId;
        private ClientType _clientType;
        private int _clientVersionCode;

        public ControllerRegisterRequest()
        {

        }

        public ControllerRegisterRequest(string name, char[] id, ClientType type, int clientVersionCode)
        {
            _playerName = name;
            // new string(id) copies the characters, so later edits to the caller's array change
            // DeviceId but not ProtoDeviceId; a null id gives an empty string here rather than an
            // exception.
            _deviceId = new string(id);
            // Keeps the caller's array itself, not a copy.
            _newDeviceId = id;
            _clientType = type;
            _clientVersionCode = clientVersionCode;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoPlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoDeviceId
        {
            get { return _deviceId; }
            set 
            { 
                _deviceId = value; 
            }
        }

        [ProtoMember(3)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public ClientType ProtoClientType
        {
            get { return _clientType; }
            set { _clientType = value; }
        }

        /// <summary>
        /// Because of DefaultValue(0), protobuf-net leaves a version code of 0 off the wire, and a
        /// reader that receives no field 4 keeps the value at 0.
        /// </summary>
        [ProtoMember(4)]
        [DefaultValue(0)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public int ProtoClientVersionCode
        {
            get { return _clientVersionCode; }
            set { _clientVersionCode = value; }
        }

        [ProtoMember(5)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public char[] ProtoNewDeviceId
        {
            get { return _newDeviceId; }
            set { _newDeviceId = value; }
        }

        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        public char[] DeviceId
        {
            get { return _newDeviceId; }
            set { _newDeviceId = value; }
        }

        public ClientType ClientType
        {
            get { return _clientType; }
            set { _clientType = value; }
        }

        public int ClientVersionCode
        {
            get { return _clientVersionCode; }
            set { _clientVersionCode = value; }
        }
    }
}
