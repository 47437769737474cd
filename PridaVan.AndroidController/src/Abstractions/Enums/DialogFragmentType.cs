/*
 * Names each main dialog for the dialog switcher, the dialog factory, dialog fragments and
 * analytics of opened dialogs.
 */
namespace PridaVan.AndroidController.Abstractions.Enums
{
    public enum DialogFragmentType
    {
        ConnectServerDialog,
        OptionsDialog,
        StartGuideDialog,
        AboutDialog,
        ProDialog,
        SelectThemeDialog,
        BeforeConnectionFreeDialog,
        ErrorDialog,
        ContactMeDialog,
    }
}
