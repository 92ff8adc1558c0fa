/*
 * Delegate type that reports a byte buffer and a length from an ICommPort.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void DataTransmitEvent(ICommPort sender, byte[] data, int length);
}
