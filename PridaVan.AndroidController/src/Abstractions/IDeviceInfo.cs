/*
 * Reports the client type, a user id as characters, and the device manufacturer.
 */
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IDeviceInfo
    {
        ClientType GetClientType();
        char[] GetUserId();
        string GetManufacturer();
    }
}
