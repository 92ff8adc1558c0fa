/*
 * Extends IEventSource with settable row and column channel names.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IMatrixEventSource : IEventSource
    {
        string RowChannelName { get; set; }
        string ColChannelName { get; set; }
    }
}
