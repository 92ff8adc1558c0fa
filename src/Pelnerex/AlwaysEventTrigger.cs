/*
 * An event trigger with no settings, shown as "Always" and written as the command word "always".
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Fires on every change of the source.
    /// </summary>
    public class AlwaysEventTrigger : IEventTrigger
    {
        /// <summary>
        /// The only instance: Copy returns it, and Matches accepts any instance of this type, since
        /// there is no state to compare.
        /// </summary>
        public static readonly AlwaysEventTrigger Instance = new AlwaysEventTrigger();

        private AlwaysEventTrigger()
        {
        }

        public string GenerateDisplayString(SerendipityEvent evt)
        {
            return "Always";
        }

        public string GenerateCommand(SerendipityEvent evt)
        {
            return "always";
        }

        public IEventTrigger Copy()
        {
            return this;
        }

        public bool Matches(IEventTrigger other)
        {
            return other is AlwaysEventTrigger;
        }
    }
}
