/*
 * Delegate type for cancellable button clicks, taking a sender and
 * CancellableButtonClickedEventArgs.
 */
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void CancellableButtonClickedEvent(object sender, CancellableButtonClickedEventArgs args);
}
