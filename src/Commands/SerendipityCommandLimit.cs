using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Used by <see cref="SerendipityCommand.GetParameterUserLimitValue"/> to get the minimum
    /// or maximum user value.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "None")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Min")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Max")]
    public enum SerendipityCommandLimit
    {
        /// <summary>
        /// None is zero, so a default value asks for neither limit.
        /// </summary>
        None,
        /// <summary>
        /// Selects the lower user limit.
        /// </summary>
        Min,
        /// <summary>
        /// Selects the upper user limit.
        /// </summary>
        Max
    }
}
