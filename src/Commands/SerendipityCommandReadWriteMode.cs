using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.Commands
{
	/// <summary>
	/// Specifies how the Serendipity command is visible from an external device's perspective.
	/// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "ReadWrite")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "ReadOnly")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "WriteOnly")]
    public enum SerendipityCommandReadWriteMode
    {
		/// <summary>
		/// The external client can read or write the command.
		/// </summary>
		ReadWrite,

		/// <summary>
		/// The external client can read but not write the command.
		/// </summary>
		ReadOnly,

		/// <summary>
		/// The external client can write but not read the command.
		/// </summary>
		WriteOnly
	}
}
