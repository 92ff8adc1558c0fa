/*
 * Event action contract: display text, command generation for a SerendipityEvent, copying and
 * matching.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IEventAction
    {
        string DisplayString { get; }
        string GenerateCommand(SerendipityEvent evt);
        IEventAction Copy();

        bool Matches(IEventAction other);
    }
}
