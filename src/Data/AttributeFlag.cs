using System;

namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// Bit flags; each value is a single bit so they can be combined, for example DoNotSend with
    /// Hidden gives 132.
    /// </summary>
    [Flags]
    public enum AttributeFlag
    {
        None = 0,
        DoNotSerialize = 1,
        DoNotCompare = 2,
        DoNotSend = 4,
        WriteOnly = 8,
        /// <summary>
        /// A ReadOnly value changes only from the device.
        /// </summary>
        ReadOnly = 16,          // Only set by devices, not by user
        Linked = 32,
        FrequentlyChanged = 64,
        Hidden = 128
    }
}
