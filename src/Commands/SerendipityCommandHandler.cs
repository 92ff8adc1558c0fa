namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Binds a callback to a command name in <see cref="SerendipityCommandParser"/>.
    /// </summary>
    public class SerendipityCommandHandler
    {
        public SerendipityCommandCallback Callback { get; private set; }
        public SerendipityCommandArgumentType ArgumentType { get; private set; }

        public SerendipityCommandHandler(SerendipityCommandCallback callback, SerendipityCommandArgumentType argType)
        {
            Callback = callback;
            ArgumentType = argType;
        }
    }
}
