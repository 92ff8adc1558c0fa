using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// The register at which to store the user or system limit.
    /// </summary>
    /// <remarks>See Table 2-7.</remarks>
    [Flags]
    public enum SerendipityCommandParameterStorageType
    {
        /// <summary>
        /// None is 0x0001 rather than zero, so a zero value means no bit and testing None needs the
        /// bit set.
        /// </summary>
        None = 0x0001,
        Global = 0x0004,
        Preset = 0x0008,
        /// <summary>
        /// Flags combine with OR, for example Preset and CurrentSettings give 0x0018.
        /// </summary>
        CurrentSettings = 0x0010
    }
}
