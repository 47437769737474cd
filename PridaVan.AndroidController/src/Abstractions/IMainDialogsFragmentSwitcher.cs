/*
 * Contract for main dialogs: switch to a type with optional arguments and a flag for user-started
 * calls, close one or all dialogs, and ask whether any is shown.
 */
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    internal interface IMainDialogsFragmentSwitcher
    {
        void SwitchDialogFragment(DialogFragmentType dialogFragmentType, bool callByUser, object dialogArgs = null); 

        void CloseDialogFragment();

        void CloseDialogFragment(IDialogFragment fragment);

        void CloseAll();

        bool AnyDialogIsShown { get; }
    }
}
