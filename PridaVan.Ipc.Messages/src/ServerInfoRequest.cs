/*
 * Asks for game details under message id 6; having no fields, it serializes to zero bytes.
 */
using ProtoBuf;
using PridaVan.Ipc.Messages.Attributes;

namespace PridaVan.Ipc.Messages
{
    [Message(6)]
    [ProtoContract]
    public class ServerInfoRequest
    {
    }
}
