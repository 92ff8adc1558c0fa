// DEVICE STAND-IN, not the product: a small console program standing in for the DSP units the
// program drives, so the connection can be run and tested here. It listens on 127.0.0.1 (TCP port
// from the first argument, default 7000, 0 picks a free one; the first output line names it), reads
// the program's CommandDefinitions.xml next to it through the program's own SerendipityCommandParameters
// and SerendipityCommandParser, and keeps a value per parameter, channel and index. It reads one
// command per line ("\r" and/or "\n" ended) and answers each with one line ended by "\r\n":
//   set|inc|dec|tog|get name[ min|max] ["chan"[ "chan"]] [index...] [value]  ->  val ... value
//       (channels must be defined; set/inc/dec/tog answers go to every client, get answers to the asker)
//   ping                                  ->  ping          (definition commands too are answered
//   vcdef "chan" vc_type pc_type [...]    ->  the same line  by their own line when done;
//   vcundef "chan"                                            vc_type as in row_vchans: mono, stereo,
//   vcrename "chan" "new name"                                ...; pc_type as in row_pchans: analog,
//   vcgdef "group"  /  vcgundef "group"                       analog_out, ...; what follows pc_type,
//   vcgrename "group" "new name"                              e.g. bus ID and channel number, is
//   vcgadd "group" "chan"  /  vcgremove "group" "chan"        not checked)
//   vcglist "group"                       ->  vcglist "group" "chan"...
//   (a group takes parameters like a mono input channel of its name)
//   mtrreq n "chan" "meter" ["chan" "meter"...]  ->  mtr <hex>: the byte n, then per meter a signed byte
//       in dB: a level swinging between -42 and -6 dB (phase by channel), plus the channel's fader, -128
//       when muted; "am_gate" is 1 while am_en is on and that level is above -30 dB, else 0
//   presetdef "name" "cmd;cmd..."         ->  the same line (the preset is kept)
//   presetdef "name"                      ->  presetdef "name" "cmd;cmd..."
//   evtdef "name" source trigger action   ->  the same line (the event is kept); evtundef "name" drops it
//   anything else                         ->  error <reason> <the line>
// Lines typed on its stdin run the same way (a value changed at the device: its val goes to every
// client). Firmware.cs receives firmware images, Discovery.cs answers the discovery beacon.
// Not served yet: running presets and events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.Pelnerex;

namespace DeviceStandIn
{
    public static partial class Program
    {
        private class Channel
        {
            public int Id;
            public VirtualChannelType VcType;
            public PhysicalChannelType PcType;
        }

        private static SerendipityCommandParser parser = new SerendipityCommandParser();
        private static Dictionary<string, AttributeValue> values = new Dictionary<string, AttributeValue>();
        private static Dictionary<string, Channel> channels = new Dictionary<string, Channel>();
        private static Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>();
        private static Dictionary<string, string> presets = new Dictionary<string, string>();
        private static Dictionary<string, string> events = new Dictionary<string, string>();
        private static List<TextWriter> clients = new List<TextWriter>();
        private static int nextChannelId = 1;
        private static string reply;

        public static void Main(string[] args)
        {
            foreach (string name in "ping vcdef vcundef vcrename vcgdef vcgundef vcgrename vcgadd vcgremove vcglist mtrreq presetdef evtdef evtundef".Split(' '))
                parser.AddHandler(name, new SerendipityCommandHandler(Define, SerendipityCommandArgumentType.UserString));
            foreach (string name in "fw_begin fw_data fw_end accept_flash_image sys_reboot".Split(' '))
                parser.AddHandler(name, new SerendipityCommandHandler(Firmware, SerendipityCommandArgumentType.UserString));
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 7000);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            AnswerDiscovery(args.Length > 1 ? int.Parse(args[1]) : 7001, ((IPEndPoint)listener.LocalEndpoint).Port, args.Length > 2 ? args[2] : "C12");
            new Thread(delegate() { Serve(Console.In, null); }).Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(delegate()
                {
                    NetworkStream stream = client.GetStream();
                    TextWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\r\n" };
                    lock (clients) clients.Add(writer);
                    Serve(new StreamReader(stream, Encoding.UTF8), writer);
                    lock (clients) clients.Remove(writer);
                    client.Close();
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Runs each line read; a null writer means stdin, whose answers only go to stdout.
        /// </summary>
        private static void Serve(TextReader reader, TextWriter writer)
        {
            StringBuilder line = new StringBuilder();
            try
            {
                for (int c = reader.Read(); c >= 0; c = reader.Read())
                {
                    if (c != '\r' && c != '\n')
                    {
                        line.Append((char)c);
                        continue;
                    }
                    if (line.ToString().Trim().Length == 0)
                        continue;
                    bool changed;
                    string answer = Run(line.ToString(), out changed);
                    if (answer != null && !answer.StartsWith("mtr "))
                        Console.WriteLine((writer == null ? "stdin: " : "client: ") + line + "  ->  " + answer);
                    line.Length = 0;
                    lock (clients)
                    {
                        foreach (TextWriter client in changed ? clients.ToArray() : new TextWriter[] { writer })
                            if (client != null && answer != null) client.WriteLine(answer);
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        private static string Run(string line, out bool changed)
        {
            changed = false;
            SerendipityCommand command = new SerendipityCommand();
            try
            {
                lock (values)
                {
                    reply = line;
                    ParseResult result = parser.Parse(line, null, command);
                    if (result != ParseResult.Success)
                        throw new FormatException(result.ToString());
                    SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(command.CommandName);
                    if (param == null)
                        return reply;
                    changed = command.Action != SerendipityCommandAction.Get;
                    return Value(command, param);
                }
            }
            catch (FormatException e)
            {
                changed = false;
                return "error " + e.Message + " " + line;
            }
        }

        /// <summary>
        /// Gets or changes the value the command names and returns the val line.
        /// </summary>
        private static string Value(SerendipityCommand command, SerendipityCommandParameter param)
        {
            SerendipityCommandAction action = command.Action;
            if (action == SerendipityCommandAction.None || action == SerendipityCommandAction.Val || action == SerendipityCommandAction.Ramp)
                throw new FormatException("ActionNotSupported");
            if (param.ReadWriteMode == (action == SerendipityCommandAction.Get ? SerendipityCommandReadWriteMode.WriteOnly : SerendipityCommandReadWriteMode.ReadOnly))
                throw new FormatException(param.ReadWriteMode.ToString());
            List<SerendipityCommandToken> args = command.Tokens;
            bool hasValue = action == SerendipityCommandAction.Set || action == SerendipityCommandAction.Inc || action == SerendipityCommandAction.Dec;
            int channelCount = param.ChannelCount;
            string key = command.CommandName + " " + command.Limit;
            for (int i = 0; i < args.Count - (hasValue ? 1 : 0); i++)
            {
                int index;
                if (i < channelCount)
                {
                    Channel channel = Find(channels, args[i].Value, "UnknownChannel");
                    if (!Fits(i == 0 ? param.rowVCTypes : param.colVCTypes, channel.VcType) || !Fits(i == 0 ? param.rowPCTypes : param.colPCTypes, channel.PcType))
                        throw new FormatException("NotForThisChannel");
                    args[i].ArgumentType = SerendipityCommandArgumentType.UserString;
                    key += " #" + channel.Id;
                }
                else if (int.TryParse(args[i].Value, out index) && index >= 1 && index <= param.IndicesExtents[i - channelCount])
                    key += " " + index;
                else
                    throw new FormatException("IndexOutOfRange");
            }
            ISerendipityCommandSystemLimits limits = param.SystemLimits;
            AttributeValue value;
            if (!values.TryGetValue(key, out value))
                values[key] = value = new AttributeValue(limits == null || command.Limit == SerendipityCommandLimit.None ? param.DefaultValue
                    : command.Limit == SerendipityCommandLimit.Min ? limits.Minimum : limits.Maximum);
            object old = value.PrimitiveValue;
            if (hasValue)
            {
                SerendipityCommandToken token = args[args.Count - 1];
                args.RemoveAt(args.Count - 1);
                bool numeric = token.ArgumentType == SerendipityCommandArgumentType.Integer || token.ArgumentType == SerendipityCommandArgumentType.Float;
                if ((old is bool && token.Value != "0" && token.Value != "1") || (!(old is string) && !numeric)
                    || (param.ValueType == SerendipityCommandArgumentType.List && !param.ListValues.Exists(delegate(SerendipityCommandListValue v) { return v.Value == token.Value; }))
                    || (old is string && limits != null && token.Value.Length > limits.MaxStringLength))
                    throw new FormatException("BadValue");
                if (action == SerendipityCommandAction.Set)
                    value.SetValue(token.Value);
                else if (old is string || old is bool)
                    throw new FormatException("ActionNotSupported");
                else
                    value.SetValue(Convert.ToDouble(old) + (action == SerendipityCommandAction.Inc ? 1 : -1) * double.Parse(token.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (action == SerendipityCommandAction.Tog)
            {
                if (!(old is bool))
                    throw new FormatException("ActionNotSupported");
                value.SetValue(!(bool)old);
            }
            if (limits != null && !(old is string) && !(old is bool))
                value.SetValue(Math.Min(Math.Max(Convert.ToDouble(value.PrimitiveValue), Convert.ToDouble(limits.Minimum)), Convert.ToDouble(limits.Maximum)));
            command.Action = SerendipityCommandAction.Val;
            args.Add(new SerendipityCommandToken(value.ToInvariantString(), old is string && param.ValueType != SerendipityCommandArgumentType.List
                ? SerendipityCommandArgumentType.UserString : SerendipityCommandArgumentType.String));
            return command.CommandString;
        }

        /// <summary>
        /// Runs a channel or group definition command, or ping; the answer stays the line itself
        /// unless set here.
        /// </summary>
        private static ParseResult Define(SerendipityCommand command, SerendipityCommandArgumentType argType, object userArgument)
        {
            List<string> a = command.Tokens.ConvertAll(delegate(SerendipityCommandToken t) { return t.Value; });
            int needed = command.CommandName == "mtrreq" ? a.Count | 1 : command.CommandName == "ping" ? 0 : Array.IndexOf("vcundef vcgdef vcgundef vcglist evtundef".Split(' '), command.CommandName) >= 0 ? 1 : 2;
            if (command.CommandName == "presetdef" ? a.Count < 1 || a.Count > 2 : command.CommandName == "vcdef" || command.CommandName == "evtdef" ? a.Count < 3 : a.Count != needed)
                return ParseResult.ArgumentMismatch;
            switch (command.CommandName)
            {
                case "vcdef":
                    New(channels, a[0]);
                    channels[a[0]] = new Channel() { Id = nextChannelId++, VcType = SerendipityCommandParameters.VCTypeFromString(a[1]), PcType = PhysicalChannel.PCTypeFromString(a[2]) };
                    break;
                case "vcundef":
                    Find(channels, a[0], "UnknownChannel");
                    channels.Remove(a[0]);
                    foreach (List<string> members in groups.Values)
                        members.Remove(a[0]);
                    break;
                case "vcrename":
                    New(channels, a[1]);
                    channels[a[1]] = Find(channels, a[0], "UnknownChannel");
                    channels.Remove(a[0]);
                    foreach (List<string> members in groups.Values)
                    {
                        int at = members.IndexOf(a[0]);
                        if (at >= 0)
                            members[at] = a[1];
                    }
                    break;
                case "vcgdef":
                    New(groups, a[0]);
                    groups[a[0]] = new List<string>();
                    channels[a[0]] = new Channel { Id = nextChannelId++, VcType = VirtualChannelType.Mono, PcType = PhysicalChannelType.Reserved };
                    break;
                case "vcgundef":
                    Find(groups, a[0], "UnknownGroup");
                    groups.Remove(a[0]);
                    channels.Remove(a[0]);
                    break;
                case "vcgrename":
                    New(groups, a[1]);
                    groups[a[1]] = Find(groups, a[0], "UnknownGroup");
                    groups.Remove(a[0]);
                    channels[a[1]] = channels[a[0]];
                    channels.Remove(a[0]);
                    break;
                case "vcgadd":
                    Find(channels, a[1], "UnknownChannel");
                    if (!Find(groups, a[0], "UnknownGroup").Contains(a[1]))
                        groups[a[0]].Add(a[1]);
                    break;
                case "vcgremove":
                    if (!Find(groups, a[0], "UnknownGroup").Remove(a[1]))
                        throw new FormatException("UnknownChannel");
                    break;
                case "presetdef":
                    if (a.Count == 2)
                        presets[a[0]] = a[1];
                    else
                    {
                        command.Tokens.Add(new SerendipityCommandToken(Find(presets, a[0], "UnknownPreset"), SerendipityCommandArgumentType.UserString));
                        reply = command.CommandString;
                    }
                    break;
                case "evtdef":
                    events[a[0]] = string.Join(" ", a.GetRange(1, a.Count - 1));
                    break;
                case "evtundef":
                    Find(events, a[0], "UnknownEvent");
                    events.Remove(a[0]);
                    break;
                case "vcglist":
                    SerendipityCommand list = new SerendipityCommand();
                    list.CommandName = command.CommandName;
                    list.Channels.Add(a[0]);
                    list.Channels.AddRange(Find(groups, a[0], "UnknownGroup"));
                    reply = list.CommandString;
                    break;
                case "mtrreq":
                    List<byte> data = new List<byte> { byte.Parse(a[0]) };
                    for (int i = 1; i < a.Count; i += 2)
                        data.Add((byte)Meter(Find(channels, a[i], "UnknownChannel"), a[i + 1]));
                    reply = "mtr " + BitConverter.ToString(data.ToArray()).Replace("-", "");
                    break;
            }
            return ParseResult.Success;
        }

        private static sbyte Meter(Channel channel, string meter)
        {
            double level = Stored("mute", channel) != 0 ? -128 : Stored("fader", channel) - 24 + 18 * Math.Sin(Environment.TickCount / 400.0 + channel.Id);
            if (meter == "am_gate")
                return (sbyte)(Stored("am_en", channel) != 0 && level > -30 ? 1 : 0);
            return (sbyte)Math.Max(-128, Math.Min(127, level));
        }

        private static double Stored(string name, Channel channel)
        {
            AttributeValue value;
            return Convert.ToDouble(values.TryGetValue(name + " None #" + channel.Id, out value) ? value.PrimitiveValue : SerendipityCommandParameters.Instance.GetParameter(name).DefaultValue);
        }

        private static T Find<T>(Dictionary<string, T> names, string name, string reason)
        {
            T found;
            if (!names.TryGetValue(name, out found))
                throw new FormatException(reason);
            return found;
        }

        private static void New<T>(Dictionary<string, T> names, string name)
        {
            if (names.ContainsKey(name))
                throw new FormatException("NameInUse");
        }

        private static bool Fits<T>(List<T> types, T type)
        {
            return types == null || types.Contains(type);
        }
    }
}
