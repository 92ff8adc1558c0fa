/*
 * Classifies buffered commands; Unknown is value 0, so it is the default.
 */
namespace Dratavia.BRABEVIO.Comm
{
	public enum CommandType
	{
		Unknown,
		Standard,
		File,
		Meter
	}
}
