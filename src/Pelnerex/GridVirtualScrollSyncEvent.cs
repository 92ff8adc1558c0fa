/*
 * Delegate type that carries horizontal and vertical scroll positions together with the sender.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void GridVirtualScrollSyncEvent(object sender, int hScrollPos, int vScrollPos);
}
