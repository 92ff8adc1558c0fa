/*
 * Delegate type that delivers sent bytes from an ITransport in TransmittedBytesEventArgs.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public delegate void SentBytesEvent(ITransport sender, TransmittedBytesEventArgs args);
}
