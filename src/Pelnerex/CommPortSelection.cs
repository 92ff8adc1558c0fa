/*
 * Physical comm port choices; RS232 is 0 and the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public enum CommPortSelection
	{
		RS232,
		USB,
		Ethernet
	}
}
