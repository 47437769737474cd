/*
 * Carries the address a server announces, as protobuf fields 1 and 2 read and written through
 * ProtoIpAddress and ProtoRestPort. IpAddress and RestPort are read-only views of the same strings,
 * and RestAddress joins them.
 */
using ProtoBuf;
using System.Reflection;

namespace PridaVan.Ipc.Messages
{
    [ProtoContract]
    public class ServerBroadcastDto
    {
        private string _ipAddress;
        private string _restPort;

        public ServerBroadcastDto()
        {

        }

        public ServerBroadcastDto(string address, string restPort)
        {
            _ipAddress = address;
            _restPort = restPort;
        }

        //keep when attribute ProtoContract
        [ProtoMember(1)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoIpAddress
        {
            get{ return _ipAddress; }
            set { _ipAddress = value; }
        }

        //keep when attribute ProtoContract
        [ProtoMember(2)]
        [Obfuscation(Feature = "renaming", Exclude = true)]
        public string ProtoRestPort
        {
            get { return _restPort; }
            set { _restPort = value; }
        }

        public string IpAddress { get { return _ipAddress; } }
        public string RestPort { get { return _restPort; } }
        /// <summary>
        /// Joins the two parts with a colon and no checks, so "host" and "8080" give "host:8080"; a
        /// null part becomes empty, so a missing port gives "host:".
        /// </summary>
        public string RestAddress { get { return _ipAddress + ":" + _restPort; } }
    }
}
