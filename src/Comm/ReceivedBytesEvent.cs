/*
 * Delegate type that delivers received bytes from an ITransport in TransmittedBytesEventArgs.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public delegate void ReceivedBytesEvent(ITransport sender, TransmittedBytesEventArgs args);
}
