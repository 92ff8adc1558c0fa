using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// The type of data being passed as command arguments.  Used by <see cref="SerendipityCommandCallback"/>.
    /// </summary>
    /// <remarks>
    /// See Table 2-2 - TYPE (register 1) definitions.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "None")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "String")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Boolean")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Float")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Void")]
    public enum SerendipityCommandArgumentType
    {
        /// <summary>
        /// Numbers match the TYPE register codes; changing them breaks the wire format.
        /// </summary>
        Void = 0,
        Boolean = 1,
        Integer = 2,
        Float = 3,
        /// <summary>
        /// Sequence and List are distinct codes; keep them apart when mapping arguments.
        /// </summary>
        Sequence = 4,
        String = 5,
        List = 6,
        /// <summary>
        /// UserString is a separate code from String and must be handled on its own.
        /// </summary>
        UserString = 7
    }
}
