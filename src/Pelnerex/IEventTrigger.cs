/*
 * Event trigger contract whose display string, unlike an event source's, is built from the event.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IEventTrigger
    {
        string GenerateDisplayString(SerendipityEvent evt);
        string GenerateCommand(SerendipityEvent evt);
        IEventTrigger Copy();

        bool Matches(IEventTrigger other);
    }
}
