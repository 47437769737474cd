/*
 * Buttons outside the menu, such as buy, free-connect and watch-ad, recorded through
 * TrackUserActions.
 */
namespace PridaVan.AndroidController.Enums
{
    public enum OtherButtons
    {
        EmailSendButton,

        ProDialogBuyProButton,

        ThemeDialogBuyProButton,

        BeforeConnectBuyProButton,

        FreeConnectButton,

        WatchAddButton
    }
}
