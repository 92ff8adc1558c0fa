using System;
using System.Collections.Generic;
using System.Text;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// One device command: [action ]name[ limit] then channel names, indices and value tokens.
    /// A command built in code fills Channels, Indices and Tokens (the value); one read by
    /// <see cref="SerendipityCommandParser"/> holds every argument in Tokens.
    /// </summary>
    public class SerendipityCommand
    {
        /// <summary>
        /// The action words, at the index of their SerendipityCommandAction value.
        /// </summary>
        private static readonly string[] actionWords = { "", "get", "set", "tog", "inc", "dec", "ramp", "def", "undef", "val" };

        private SerendipityCommandAction action = SerendipityCommandAction.None;
        private string commandName = string.Empty;
        private SerendipityCommandLimit limit = SerendipityCommandLimit.None;
        private List<string> channels = new List<string>();
        private List<int> indices = new List<int>();
        private List<SerendipityCommandToken> tokens = new List<SerendipityCommandToken>();

        public SerendipityCommandAction Action
        {
            get { return action; }
            set { action = value; }
        }

        public string CommandName
        {
            get { return commandName; }
            set { commandName = value; }
        }

        public SerendipityCommandLimit Limit
        {
            get { return limit; }
            set { limit = value; }
        }

        public List<string> Channels
        {
            get { return channels; }
        }

        public List<int> Indices
        {
            get { return indices; }
        }

        public List<SerendipityCommandToken> Tokens
        {
            get { return tokens; }
        }

        /// <summary>
        /// The command as the device reads it, e.g. <c>set fader max "Mic 1" 10</c>.
        /// </summary>
        public string CommandString
        {
            get
            {
                StringBuilder text = new StringBuilder();
                if (action != SerendipityCommandAction.None)
                    text.Append(actionWords[(int)action]).Append(' ');
                text.Append(commandName);
                if (limit != SerendipityCommandLimit.None)
                    text.Append(limit == SerendipityCommandLimit.Min ? " min" : " max");
                foreach (string channel in channels)
                    text.Append(' ').Append(Quote(channel));
                foreach (int index in indices)
                    text.Append(' ').Append(InvariantCultureFormat.IntToString(index));
                foreach (SerendipityCommandToken token in tokens)
                    text.Append(' ').Append(token.ArgumentType == SerendipityCommandArgumentType.UserString ? Quote(token.Value) : token.Value);
                return text.ToString();
            }
        }

        public string AttributeString
        {
            get { return AttributeNameFromCommand(commandName, limit, indices); }
        }

        /// <summary>
        /// Makes this command a deep copy of source.
        /// </summary>
        public void Copy(SerendipityCommand source)
        {
            Clear();
            action = source.action;
            commandName = source.commandName;
            limit = source.limit;
            channels.AddRange(source.channels);
            indices.AddRange(source.indices);
            foreach (SerendipityCommandToken token in source.tokens)
                tokens.Add(new SerendipityCommandToken(token.Value, token.ArgumentType));
        }

        public void Clear()
        {
            action = SerendipityCommandAction.None;
            commandName = string.Empty;
            limit = SerendipityCommandLimit.None;
            channels.Clear();
            indices.Clear();
            tokens.Clear();
        }

        /// <summary>
        /// An unknown word gives None.
        /// </summary>
        public static SerendipityCommandAction StringToAction(string actionString)
        {
            int index = Array.IndexOf(actionWords, actionString);
            return index > 0 ? (SerendipityCommandAction)index : SerendipityCommandAction.None;
        }

        /// <summary>
        /// The attribute name of a parameter value: name, "_min" or "_max" for a limit, then "_"
        /// and each index, e.g. "fader_max" or "dev_ntp_server_1".
        /// </summary>
        public static string AttributeNameFromCommand(string name, SerendipityCommandLimit limit, IList<int> indices)
        {
            StringBuilder text = new StringBuilder(name);
            if (limit != SerendipityCommandLimit.None)
                text.Append(limit == SerendipityCommandLimit.Min ? "_min" : "_max");
            if (indices != null)
            {
                foreach (int index in indices)
                    text.Append('_').Append(InvariantCultureFormat.IntToString(index));
            }
            return text.ToString();
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
