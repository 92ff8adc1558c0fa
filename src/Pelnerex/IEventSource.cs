/*
 * Event source contract with display name and parameter, command generation, copying and matching.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IEventSource
    {
        string DisplayName { get; }
        string DisplayParameter { get; }
        string GenerateCommand(SerendipityEvent evt);
        IEventSource Copy();

        bool Matches(IEventSource other);
    }
}
