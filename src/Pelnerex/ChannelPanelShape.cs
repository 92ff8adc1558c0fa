/*
 * Outline shapes for channel panels; RoundedRectangle is 0 and the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum ChannelPanelShape
    {
        RoundedRectangle,
        RoundedTopRectangle,
        Rectangle
    }
}
