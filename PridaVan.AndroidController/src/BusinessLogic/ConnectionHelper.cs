/*
 * Checks whether the device has a local network link. Wi-Fi is detected through Xamarin.Essentials
 * connectivity. USB and access-point tethering are detected by scanning the network interfaces for
 * one that is up. Each check reports failure as false and sends any exception to App Center
 * through the Wi-Fi error tracker.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using PridaVan.AndroidController.Abstractions;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class ConnectionHelper : IConnectionHelper
    {
        private readonly IErrorFormatter _errorFormatter;
        private readonly IAppCenterManager _appCenterManager;
        private WifiManager.MulticastLock _multicastLock;

        public ConnectionHelper(IErrorFormatter errorFormatter, IAppCenterManager appCenterManager)
        {
            _errorFormatter = errorFormatter;
            _appCenterManager = appCenterManager;
        }

        public bool ConnectWifi()
        {
            try
            {
                var activity = CrossCurrentActivity.Current.Activity;

                // Without a Wi-Fi profile the method returns before touching WifiManager, so no
                // multicast lock is taken.
                var isWifiConnected = Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
                if (!isWifiConnected)
                {
                    return false;
                }

                // Acquiring a multicast lock makes the Wi-Fi stack pass multicast packets to the
                // app; one lock is kept and taken once, not once per call. The method returns false
                // when no WifiManager is available.
                var wifiManager = (WifiManager)activity.GetSystemService(Context.WifiService);
                if (wifiManager != null)
                {
                    _multicastLock = _multicastLock ?? wifiManager.CreateMulticastLock("Log_Tag");
                    if (!_multicastLock.IsHeld) _multicastLock.Acquire();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                _appCenterManager.TrackWiFiError(e);
                return false;
            }
        }

        public bool ConnectUsbTethering()
        {
            try
            {
                // Matches only an interface whose Id is exactly rndis0 and whose status is Up.
                var foundNetworkInterface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(i => i.Id == "rndis0" && i.OperationalStatus == OperationalStatus.Up);

                if (foundNetworkInterface != null)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                _appCenterManager.TrackWiFiError(e);
                return false;
            }
        }

        public bool ConnectApTethering()
        {
            try
            {
                // This is a substring match: ap0 or wlan1 counts when Up, as does any other id
                // that contains ap or wl.
                var foundNetworkInterface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(i => (i.Id.Contains("ap") || i.Id.Contains("wlan") || i.Id.Contains("wl")) && i.OperationalStatus == OperationalStatus.Up);

                if (foundNetworkInterface != null)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                _appCenterManager.TrackWiFiError(e);
                return false;
            }
        }
    }
}
