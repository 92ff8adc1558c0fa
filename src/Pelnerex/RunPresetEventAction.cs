/*
 * Wraps a preset name as an event action whose device command is "run" with that name. Copying and
 * matching both rely only on that name or that command text.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Runs a preset by name.
    /// </summary>
    public class RunPresetEventAction : IEventAction
    {
        private string presetName;

        public RunPresetEventAction(string presetName)
        {
            this.presetName = presetName;
        }

        public string PresetName
        {
            get { return presetName; }
        }

        public string DisplayString
        {
            get { return "Run preset " + presetName; }
        }

        public string GenerateCommand(SerendipityEvent evt)
        {
            return DeviceChain.CommandText("run", presetName);
        }

        public IEventAction Copy()
        {
            return new RunPresetEventAction(presetName);
        }

        public bool Matches(IEventAction other)
        {
            // Two actions match when they yield the same command text with no event given, so the
            // other action need not be of this type.
            return other != null && other.GenerateCommand(null) == GenerateCommand(null);
        }
    }
}
