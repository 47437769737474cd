/*
 * Menu buttons whose presses are recorded through TrackUserActions; values follow declaration
 * order from zero.
 */
namespace PridaVan.AndroidController.Enums
{
    public enum MenuButtonType
    {
        HButton,

        ConnectButton,

        ProButton,

        OptionsButton,

        HelpButton,

        AboutButton,

        DisconnectButton,

        PaintButton,

        PowerOff,

        ContactMeButton,

        VideosButton,

        NA,
    }
}
