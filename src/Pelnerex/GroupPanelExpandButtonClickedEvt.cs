/*
 * Delegate type that reports a ChannelGroupPanel expand-button click and the expanding direction.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void GroupPanelExpandButtonClickedEvt(ChannelGroupPanel groupPanel, bool expanding);
}
