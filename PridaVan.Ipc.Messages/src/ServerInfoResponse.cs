/*
 * Returns game details: a name, start time, address, sink port, icon bytes, three ints R, G and B,
 * and a version. The first eight members are fields 1 to 8 in that order, from ProtoGameName to
 * ProtoB, while the version, passed fifth to the constructor, is field 9 through ProtoVersion. Each
 * Proto member and its plainly named twin read and write the same field.
 */
using System.Reflection;
using ProtoBuf;

namespace PridaVan.Ipc.Messages
{
    [ProtoContract]
    public class ServerInfoResponse
    {
        private string _gameName;
        private string _startTime;
        private string _ipAddress;
        private string _sinkPort;
        private string _version;
        /// <summary>
        /// The icon array is held by reference, so the constructor and both setters share the
        /// caller's buffer instead of copying it.
        /// </summary>
        private byte[] _icon;
        /// <summary>
        /// R, G and B are stored as given, with no range check.
        /// </summary>
        private int _r;
        private int _g;
        private int _b;


        public ServerInfoResponse()
        {

        }

        /// <summary>
        /// Argument order is not wire order: the version comes before the icon here but is field 9,
        /// so field numbers alone fix the encoding.
        /// </summary>
        public ServerInfoResponse(string gameName, string startTime, string ipAddress, string sinkPort, string version, byte[] gameIcon, int r, int g, int b)
        {
            _gameName = gameName;
            _startTime = startTime;
            _ipAddress = ipAddress;
            _sinkPort = sinkPort;
            _version = version;
            _icon = gameIcon;
            _r = r;
            _g = g;
            _b = b;
        }

        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoGameName
        {
            get { return _gameName; }
            set { _gameName = value; }
        }

        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoStartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        [ProtoMember(3)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoIpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        [ProtoMember(4)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoSinkPort
        {
            get { return _sinkPort; }
            set { _sinkPort = value; }
        }

        [ProtoMember(5)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public byte[] ProtoIcon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        [ProtoMember(6)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public int ProtoR
        {
            get { return _r; }
            set { _r = value; }
        }

        [ProtoMember(7)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public int ProtoG
        {
            get { return _g; }
            set { _g = value; }
        }

        [ProtoMember(8)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public int ProtoB
        {
            get { return _b; }
            set { _b = value; }
        }

        /// <summary>
        /// Field 9 is the highest number in use, so a new member needs a number not yet taken here,
        /// because numbers, not property order, identify values on the wire.
        /// </summary>
        [ProtoMember(9)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoVersion
        {
            get { return _version; }
            set { _version = value; }
        }

        public string GameName
        {
            get { return _gameName; }
            set { _gameName = value; }
        }

        public string StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public string IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public string SinkPort
        {
            get { return _sinkPort; }
            set { _sinkPort = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public byte[] Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public int R
        {
            get { return _r; }
            set { _r = value; }
        }

        public int G
        {
            get { return _g; }
            set { _g = value; }
        }

        public int B
        {
            get { return _b; }
            set { _b = value; }
        }

        /// <summary>
        /// Built the same way as ServerBroadcastDto.RestAddress, so "host" and "9000" give
        /// "host:9000"; it has no ProtoMember, so protobuf-net does not send it.
        /// </summary>
        public string SinkAddress => _ipAddress + ":" + _sinkPort;
    }
}
