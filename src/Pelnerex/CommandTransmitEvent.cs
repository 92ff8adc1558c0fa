/*
 * Delegate type that reports a command string and its CommPortControl from an ICommPort.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void CommandTransmitEvent(ICommPort sender, string command, CommPortControl control);
}
