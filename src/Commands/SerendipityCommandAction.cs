using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// The action to be taken for this particular command.
    /// </summary>
    /// <remarks>
    /// See Table 2-1 - ACTION (register 0) definitions.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "None")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Void")]
    public enum SerendipityCommandAction
    {
        // NOTE:  Change SerendipityCommand.ToString if you modify these enumerations!
        None = 0, // special case - only occurs with "mtrx" command
        /// <summary>
        /// Values are the register codes sent to the device, so they must not be renumbered.
        /// </summary>
        Get = 1,
        Set = 2,
        Tog = 3,
        Inc = 4,
        Dec = 5,
        /// <summary>
        /// Values stay in sequence with the register table; ToString depends on them too.
        /// </summary>
        Ramp = 6,
        Def = 7,
        Undef = 8,
        Val = 9
    }
}
