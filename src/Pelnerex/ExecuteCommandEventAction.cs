/*
 * An action that holds one command line, displays it unchanged and produces an "exec" command
 * through DeviceChain.CommandText; Copy and Matches compare it only by that text.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Runs one command line on the device.
    /// </summary>
    public class ExecuteCommandEventAction : IEventAction
    {
        private string command;

        public ExecuteCommandEventAction(string command)
        {
            this.command = command;
        }

        public string Command
        {
            get { return command; }
        }

        public string DisplayString
        {
            get { return command; }
        }

        public string GenerateCommand(SerendipityEvent evt)
        {
            return DeviceChain.CommandText("exec", command);
        }

        public IEventAction Copy()
        {
            return new ExecuteCommandEventAction(command);
        }

        public bool Matches(IEventAction other)
        {
            // Two actions match when their commands, generated with a null event, are equal; an
            // action of another type that produces the same text also matches.
            return other != null && other.GenerateCommand(null) == GenerateCommand(null);
        }
    }
}
