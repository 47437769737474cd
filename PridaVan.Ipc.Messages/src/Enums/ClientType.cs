/*
 * Values start at 1, so a ClientType field left unset holds 0, which names no member.
 */
namespace PridaVan.Ipc.Messages.Enums
{
    public enum ClientType
    {
        Android = 1,
        IOS = 2,
        Other = 3
    }
}
