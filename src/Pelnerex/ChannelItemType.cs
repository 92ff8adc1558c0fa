/*
 * Kinds of channel list item; VirtualChannel is 0 and the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum ChannelItemType
    {
        VirtualChannel,
        VirtualChannelGroup,
        NullChannelGroup
    }
}
