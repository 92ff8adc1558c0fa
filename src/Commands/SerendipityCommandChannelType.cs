using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// The subject of this command.
    /// </summary>
    /// <remarks>
    /// See Table 2-4 - CHANNEL TYPE (register 5) definitions.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Global")]
    public enum SerendipityCommandChannelType
    {
        // NOTE:  Change SerendipityCommand.ToString if you modify these enumerations!
        VChannel = 0,
        /// <summary>
        /// Numbers match the CHANNEL TYPE register codes; ToString depends on them too.
        /// </summary>
        Matrix = 1,
        Device = 2,
        /// <summary>
        /// Global is the highest code; any new type must follow it with an explicit value.
        /// </summary>
        Global = 3
    }
}
