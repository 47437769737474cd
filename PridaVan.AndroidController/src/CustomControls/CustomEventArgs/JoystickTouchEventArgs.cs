/*
 * Event data carrying the MotionEventActions value of a joystick touch, fixed at construction by a
 * private setter.
 */
using System;
using Android.Views;

namespace PridaVan.AndroidController.CustomControls.CustomEventArgs
{
    public class JoystickTouchEventArgs : EventArgs
    {
        public MotionEventActions MotionAction { get; private set; }

        public JoystickTouchEventArgs(MotionEventActions motionAction)
        {
            MotionAction = motionAction;
        }
    }
}
