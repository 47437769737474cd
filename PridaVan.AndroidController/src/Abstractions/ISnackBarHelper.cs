/*
 * Shows a snackbar with text and an action button, anchored to the view given to Init.
 */
using System;
using Android.Views;

namespace PridaVan.AndroidController.Abstractions
{
    public interface ISnackBarHelper
    {
        void Init(View parentView);

        void ShowSnackBar(string infoText, string buttonText, Action actionAfterClick);
    }
}
