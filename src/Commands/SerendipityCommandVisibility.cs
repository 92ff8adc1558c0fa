namespace Dratavia.BRABEVIO.Commands
{
	/// <summary>
	/// Specifies whether the Serenipity command can be seen by an external device
	/// or is hidden for internal use only.
	/// </summary>
	public enum SerendipityCommandVisibility
	{
		/// <summary>
		/// It is legal for External clients to use this command.
		/// </summary>
		External,

		/// <summary>
		/// This command must not be visible to any External client.
		/// </summary>
		Internal,

        /// <summary>
        /// This command must only be used by pelnerex.
        /// </summary>
        Pelnerex
    }
}
