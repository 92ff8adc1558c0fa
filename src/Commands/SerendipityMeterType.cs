using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Specifies the data type returned by a meter command.
    /// </summary>
    /// <remarks>See Table 7-2.</remarks>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int16")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int32")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Float8")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Float32")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Bool")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int8")]
    public enum SerendipityMeterType
    {
        // NOTE:  Change SerendipityCommand.ToString if you modify these enumerations!
        Int8 = 0,
        /// <summary>
        /// Members after Int8 take implicit values 1 to 5; inserting one shifts every later code.
        /// </summary>
        Int16,
        Int32,
        /// <summary>
        /// Float8 and Float32 are distinct device codes, not just sizes of one float.
        /// </summary>
        Float8,
        Float32,
        /// <summary>
        /// Bool is 5; keep the order since ToString maps by this enumeration.
        /// </summary>
        Bool
    }
}
