/*
 * Three ways to connect: Wi-Fi, USB tethering and access-point tethering, each returning a bool.
 */
namespace PridaVan.AndroidController.Abstractions
{
    public interface IConnectionHelper
    {
        bool ConnectWifi();

        bool ConnectUsbTethering();

        bool ConnectApTethering();
    }
}
