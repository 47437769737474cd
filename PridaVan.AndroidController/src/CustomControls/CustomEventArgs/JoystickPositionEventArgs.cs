/*
 * Event data with the joystick's scaled X and Y as shorts; JoystickControl sends 100 per 10 grid
 * cells, and both stay settable.
 */
using System;

namespace PridaVan.AndroidController.CustomControls.CustomEventArgs
{
    public class JoystickPositionEventArgs : EventArgs
    {
        public JoystickPositionEventArgs(short x, short y)
        {
            X = x;
            Y = y;
        }

        public short X { get; set; }

        public short Y { get; set; }
    }
}
