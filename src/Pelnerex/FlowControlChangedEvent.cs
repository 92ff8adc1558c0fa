/*
 * Delegate type that reports whether flow control is now on.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void FlowControlChangedEvent(bool flowControl);
}
