/*
 * Names the primitive kinds that IAttributeValue reports through TypeOfValue, from Void through
 * Boolean; the suppressions silence the naming rule for members that match type names.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Data
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "String")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Boolean")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Float")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Void")]
    public enum AttributeValueType
    {
        // NOTE:  Change Meter.ValueChanged if you modify these enumerations!
        Void,
        String,
        /// <summary>
        /// The values are implicit, running from Void as 0 to Boolean as 4, so inserting a member
        /// renumbers every later one.
        /// </summary>
        Int,
        Float,
        Boolean
    }
}
