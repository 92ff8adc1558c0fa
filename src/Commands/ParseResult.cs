namespace Dratavia.BRABEVIO.Commands
{
	/// <summary>
	/// Defines the parse result codes.
	/// </summary>
	public enum ParseResult
	{
		/// <summary>
		/// Success is zero; every other value means the command was rejected.
		/// </summary>
		Success,
		CommandFormatIncorrect,
		CommandNotRecognized,
		ArgumentMismatch
	}
}
