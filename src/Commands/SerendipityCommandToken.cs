namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// One argument of a command as text, with the type it was read or built as.
    /// </summary>
    public class SerendipityCommandToken
    {
        public string Value { get; set; }
        public SerendipityCommandArgumentType ArgumentType { get; set; }

        public SerendipityCommandToken(string value, SerendipityCommandArgumentType type)
        {
            Value = value;
            ArgumentType = type;
        }
    }
}
