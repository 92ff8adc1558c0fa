/*
 * Combinable button style bits; Standard is 0, which means no bits are set.
 */
using System;

namespace Dratavia.BRABEVIO.LxControls
{
    [Flags]
    public enum ButtonStyle
    {
        Standard = 0,
        Toggle = 0x0001,
        NoFrame = 0x0002,
        LEDSegment = 0x0004
    }
}
