/*
 * User settings: player name, gamepad theme, vibration, the last server's addresses and port, and
 * start-guide flags. Only the first-start flag cannot be set.
 */
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IOptions
    {
        string PlayerName { get; set; }

        GamePadType SelectedTheme { get; set; }

        bool Vibrations { get; set; }

        string LastConnectedServerAddress { get; set; }

        string LastConnectedIpServerAddress { get; set; }

        string LastConnectedServerPort { get; set; }

        bool IsFirstStartGuideShownForCurrentVersion { get; }

        bool IsStartGuideWasAlreadyShownInThisRun { get; set; }
    }
}
