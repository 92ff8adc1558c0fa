/*
 * A trigger that holds a string value, displays as "= value" and produces an "equals" command
 * through DeviceChain.CommandText; the event argument is never used.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Fires when the source takes the given value.
    /// </summary>
    public class EqualsEventTrigger : IEventTrigger
    {
        private string value;

        public EqualsEventTrigger(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return value; }
        }

        public string GenerateDisplayString(SerendipityEvent evt)
        {
            return "= " + value;
        }

        public string GenerateCommand(SerendipityEvent evt)
        {
            return DeviceChain.CommandText("equals", value);
        }

        public IEventTrigger Copy()
        {
            return new EqualsEventTrigger(value);
        }

        public bool Matches(IEventTrigger other)
        {
            // Two triggers match when their generated commands are equal, so another trigger type
            // that produces the same text also matches. Both sides are generated with a null
            // event, which this class ignores; triggers for "1" and "1" match, "1" and "0" do not.
            return other != null && other.GenerateCommand(null) == GenerateCommand(null);
        }
    }
}
