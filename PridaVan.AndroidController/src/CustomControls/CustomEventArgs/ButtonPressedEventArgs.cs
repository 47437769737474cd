/*
 * Event data holding one flag, set in the constructor and settable afterwards, for whether a
 * button is pressed.
 */
using System;
using Android.Views;

namespace PridaVan.AndroidController.CustomControls.CustomEventArgs
{
    class ButtonPressedEventArgs : EventArgs
    {
        public bool Pressed { get; set; }

        public ButtonPressedEventArgs(bool pressed)
        {
            Pressed = pressed;
        }
    }
}
