/*
 * Asks, under message id 7, whether a registration would be accepted, reusing all fields,
 * properties and constructor logic of ControllerRegisterRequest and adding nothing of its own.
 */
using ProtoBuf;
using PridaVan.Ipc.Messages.Attributes;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.Ipc.Messages
{
    [Message(7)]
    [ProtoContract]
    public class ControllerTryRegisterRequest : ControllerRegisterRequest
    { 
        public ControllerTryRegisterRequest() { }

        public ControllerTryRegisterRequest(string name, char[] id, ClientType type, int clientVersionCode) : base(name, id, type, clientVersionCode)
        {

        }       
    }
}
