/*
 * Bit flags that combine, for example Left plus Down is 4 + 8 = 12.
 */
using System;

namespace PridaVan.Ipc.Messages.Enums
{
    [Flags]
    public enum ArrowType
    {
        None = 0,
        Right = 1 << 0,
        Up = 1 << 1,
        Left = 1 << 2,
        Down = 1 << 3
    }
}
