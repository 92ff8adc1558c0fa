/*
 * Delegate type that reports a new baud rate as an int.
 */
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void BaudRateChangedEvent(int baudRate);
}
