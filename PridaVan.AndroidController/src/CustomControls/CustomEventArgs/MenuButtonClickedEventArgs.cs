/*
 * Event data naming which MenuButtonType was clicked, fixed at construction through a private
 * setter.
 */
using System;
using PridaVan.AndroidController.Enums;

namespace PridaVan.AndroidController.CustomControls.CustomEventArgs
{
    public class MenuButtonClickedEventArgs : EventArgs
    {
        public MenuButtonClickedEventArgs(MenuButtonType buttonType)
        {
            ButtonType = buttonType;
        }

        public MenuButtonType ButtonType { get; private set; }
    }
}
