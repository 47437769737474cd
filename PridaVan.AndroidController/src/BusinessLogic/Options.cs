/*
 * Exposes player settings backed by Xamarin.Essentials Preferences, each stored under its property
 * name. The constructor derives the default player name from the device info. It also resets the
 * shown-this-run guide flag, which IsFirstStartGuideShownForCurrentVersion combines with version
 * tracking.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.Fragments.GamePads.Enums;
using PridaVan.Common;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class Options : IOptions
    {
        private string _defaultUserName;

        public Options(IDeviceInfo deviceHelper)
        {
            // Example: client type AndroidMobileDev gives a default name of AndroidMobileDev-
            // followed by the manufacturer.
            _defaultUserName = $"{deviceHelper.GetClientType()}-{deviceHelper.GetManufacturer()}";
            this.IsStartGuideWasAlreadyShownInThisRun = false;
        }

        public string PlayerName
        {
            get => Preferences.Get(nameof(PlayerName), this._defaultUserName);
            set => Preferences.Set(nameof(PlayerName), value);
        }

        public GamePadType SelectedTheme
        {
            get => (GamePadType)Preferences.Get(nameof(SelectedTheme), (int)GamePadType.MivavikLightGamePad);
            set => Preferences.Set(nameof(SelectedTheme), (int)value);
        }

        public bool Vibrations
        {
            get => Preferences.Get(nameof(Vibrations), true);
            set => Preferences.Set(nameof(Vibrations), value);
        }

        public string LastConnectedServerAddress
        {
            get => this.LastConnectedIpServerAddress + ":" + this.LastConnectedServerPort;
            set
            {
                var server = value.Split(':');
                this.LastConnectedIpServerAddress = server[0];
                this.LastConnectedServerPort = server[1];
            }
        }

        public string LastConnectedIpServerAddress
        {
            get => Preferences.Get(nameof(LastConnectedIpServerAddress), "192.168.000.001");
            set => Preferences.Set(nameof(LastConnectedIpServerAddress), value);
        }

        public string LastConnectedServerPort
        {
            get => Preferences.Get(nameof(LastConnectedServerPort), "5557");
            set => Preferences.Set(nameof(LastConnectedServerPort), value);
        }

        /// <summary>
        /// True only on the first launch of this app version, and only while the guide flag has not
        /// been set since the last construction.
        /// </summary>
        public bool IsFirstStartGuideShownForCurrentVersion => !this.IsStartGuideWasAlreadyShownInThisRun && VersionTracking.IsFirstLaunchForCurrentVersion;

        public bool IsStartGuideWasAlreadyShownInThisRun
        {
            get => Preferences.Get(nameof(IsStartGuideWasAlreadyShownInThisRun), false);
            set => Preferences.Set(nameof(IsStartGuideWasAlreadyShownInThisRun), value);
        }
    }
}
