/*
 * Parse clears the command, then splits the text into typed tokens. It reads an optional action
 * word, the name, and an optional min or max limit, and puts every remaining token into Tokens. A
 * handler added for the name decides the result alone. Otherwise the name must be a known
 * parameter, and the token count must equal its channels plus its index extents, plus one value
 * for set, inc, dec and val when the parameter has a value type. Handlers belong to each parser
 * instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Reads a command line into a <see cref="SerendipityCommand"/> and checks it against the
    /// command parameters, or hands it to the handler added for its name.
    /// </summary>
    public class SerendipityCommandParser
    {
        private Dictionary<string, SerendipityCommandHandler> handlers = new Dictionary<string, SerendipityCommandHandler>();

        public void AddHandler(string name, SerendipityCommandHandler handler)
        {
            // A second handler for the same name replaces the first one without an error.
            handlers[name] = handler;
        }

        /// <summary>
        /// Fills command with the action, name, limit and, in Tokens, every argument after them;
        /// quoted text becomes UserString, integers Integer, other numbers Float, other words String.
        /// </summary>
        public ParseResult Parse(string text, object userArgument, SerendipityCommand command)
        {
            // Cleared first, so after a failure the command holds only what this call had read.
            command.Clear();
            List<SerendipityCommandToken> words = Split(text);
            if (words == null || words.Count == 0)
                return ParseResult.CommandFormatIncorrect;

            int next = 0;
            // An unknown first word gives None and is then taken as the name. With "get" alone,
            // the action uses the only word, next equals Count, and the result is
            // CommandFormatIncorrect.
            command.Action = SerendipityCommand.StringToAction(words[0].Value);
            if (command.Action != SerendipityCommandAction.None)
                next++;
            if (next == words.Count)
                return ParseResult.CommandFormatIncorrect;
            command.CommandName = words[next++].Value;
            // A quoted "min" or "max" is a UserString, so it stays an argument, such as a channel
            // with that name.
            if (next < words.Count && words[next].ArgumentType != SerendipityCommandArgumentType.UserString)
            {
                if (words[next].Value == "min")
                    command.Limit = SerendipityCommandLimit.Min;
                else if (words[next].Value == "max")
                    command.Limit = SerendipityCommandLimit.Max;
                if (command.Limit != SerendipityCommandLimit.None)
                    next++;
            }
            // Channel names, indices and the value all go into Tokens in order; they are not
            // sorted into Channels or Indices.
            command.Tokens.AddRange(words.GetRange(next, words.Count - next));

            SerendipityCommandHandler handler;
            // The callback's result is returned as is; the parameter table and count check are
            // skipped.
            if (handlers.TryGetValue(command.CommandName, out handler))
                return handler.Callback(command, handler.ArgumentType, userArgument);

            SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(command.CommandName);
            if (param == null)
                return ParseResult.CommandNotRecognized;

            // For a parameter with one channel and one index extent, `set fader "Mic 1" 2 -10`
            // expects 1 + 1 + 1 = 3 tokens and gets "Mic 1", 2 and -10, so it succeeds. `get fader
            // "Mic 1" 2` expects 2.
            int expected = param.ChannelCount + ((param.IndicesExtents == null) ? 0 : param.IndicesExtents.Count);
            switch (command.Action)
            {
                case SerendipityCommandAction.Set:
                case SerendipityCommandAction.Inc:
                case SerendipityCommandAction.Dec:
                case SerendipityCommandAction.Val:
                    if (param.ValueType != SerendipityCommandArgumentType.Void)
                        expected++;
                    break;
            }
            return (command.Tokens.Count == expected) ? ParseResult.Success : ParseResult.ArgumentMismatch;
        }

        /// <summary>
        /// Splits the line into words; quoted text may hold \" and \\. Null when a quote is not
        /// closed.
        /// </summary>
        private static List<SerendipityCommandToken> Split(string text)
        {
            List<SerendipityCommandToken> words = new List<SerendipityCommandToken>();
            int i = 0;
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                    i++;
                if (i == text.Length)
                    return words;
                StringBuilder word = new StringBuilder();
                if (text[i] == '"')
                {
                    for (i++; i < text.Length && text[i] != '"'; i++)
                    {
                        // A backslash takes the next character literally, whatever it is, so
                        // `"a\"b"` reads as a"b.
                        if (text[i] == '\\' && i + 1 < text.Length)
                            i++;
                        word.Append(text[i]);
                    }
                    // Reaching the end of the text means no closing quote, so the split fails.
                    // Otherwise the increment steps past the closing quote.
                    if (i++ == text.Length)
                        return null;
                    words.Add(new SerendipityCommandToken(word.ToString(), SerendipityCommandArgumentType.UserString));
                }
                else
                {
                    for (; i < text.Length && !char.IsWhiteSpace(text[i]); i++)
                        word.Append(text[i]);
                    words.Add(new SerendipityCommandToken(word.ToString(), WordType(word.ToString())));
                }
            }
        }

        private static SerendipityCommandArgumentType WordType(string word)
        {
            int intValue;
            double floatValue;
            // Integers are tried first, so "10" is Integer while "0.5" and "1e3" are Float. A
            // quoted number never gets here and stays UserString.
            if (InvariantCultureFormat.TryParseInt(word, out intValue))
                return SerendipityCommandArgumentType.Integer;
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                return SerendipityCommandArgumentType.Float;
            return SerendipityCommandArgumentType.String;
        }
    }
}
