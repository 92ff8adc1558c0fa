/*
 * Delegate type that reports a ChannelGroupPanel expanding or collapsing.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void GroupPanelExpandingEvt(ChannelGroupPanel groupPanel, bool expanding);
}
