/*
 * Tags a message class with the one-byte id that GetIdAttributeValue reads.
 */
using System;

namespace PridaVan.Ipc.Messages.Attributes
{
    public class MessageAttribute : Attribute
    {
        public byte Id { get; set; }

        public MessageAttribute(byte id)
        {
            Id = id;
        }
    }
}
