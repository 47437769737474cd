/*
 * Shows a toast from a string resource, with or without extra text.
 */
namespace PridaVan.AndroidController.Abstractions
{
    public interface IToastHelper
    {
        void ShowToast(int resId, string additionalMessage);

        void ShowToast(int resId);
    }
}
