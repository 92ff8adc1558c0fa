namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// One choice of a list parameter: the value sent to the device and the text shown for it.
    /// </summary>
    public class SerendipityCommandListValue
    {
        public string Value { get; private set; }
        public string Description { get; private set; }

        public SerendipityCommandListValue(string value, string description)
        {
            Value = value;
            Description = description;
        }
    }
}
