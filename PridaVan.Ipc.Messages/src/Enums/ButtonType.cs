/*
 * Values count from 0 by position, so JoystickRight is 17, and inserting a member earlier shifts
 * every later value on the wire.
 */
namespace PridaVan.Ipc.Messages.Enums
{
    // never change last 5 keys
    public enum ButtonType
    {
        Up,
        Down,
        Left,
        Right,
        Joystick,
        X,
        Y,
        A,
        B,
        Start,
        Back,
        Logo,
        L1,
        L2,
        R1,
        R2,
        JoystickLeft,
        JoystickRight
    }
}
