/*
 * Event data carrying the ArrowType that JoystickArrowsControl raises whenever its direction
 * sector changes.
 */
using System;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.AndroidController.CustomControls.CustomEventArgs
{
    public class ArrowEventArgs : EventArgs
    {
        public ArrowType ArrowType { get; private set; }

        public ArrowEventArgs(ArrowType arrowType)
        {
            ArrowType = arrowType;
        }
    }
}
