/*
 * Delegate type that reports a TransportError together with the ITransport that raised it.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public delegate void TransportErrorEvent(ITransport sender, TransportError error);
}
