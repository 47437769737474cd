/*
 * Implemented by dialog fragments so the dialog switcher can tell their type and hand them
 * arguments.
 */
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    internal interface IDialogFragment
    {
        DialogFragmentType DialogFragmentType { get; }

        void PutArgs(object dialogArgs);
    }
}
