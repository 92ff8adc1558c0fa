/*
 * Extends IEventSource with a settable Meter string.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IMeterEventSource : IEventSource
    {
        string Meter { get; set; }
    }
}
