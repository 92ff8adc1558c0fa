/*
 * Delegate type that carries a hostname and whether a user edit produced it.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void HostnameChangedEvent(string hostname, bool fromUserEdit);
}
