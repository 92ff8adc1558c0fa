/*
 * Extends IEventSource with a settable ChannelName string.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IChannelEventSource : IEventSource
    {
        string ChannelName { get; set; }
    }
}
