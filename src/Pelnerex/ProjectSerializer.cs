/*
 * Turns a Project into XML and back. SaveToXml walks each device chain and writes its settings and
 * child elements. ReadFromXml loads the whole file into an XmlDocument and rebuilds the chains in
 * a fixed order, so groups can find their channels and the channel manager is set up before
 * crosspoints are read. Events are stored as nested parts whose type attribute is the runtime
 * class name, which ReadPart switches on. Static helpers translate preset parameters between
 * commands and parameter elements, and convert Ethernet settings to and from a key='value' string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;
using Dratavia.BRABEVIO.Xml;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Reads and writes a project file: &lt;project version created&gt; holding per device chain
    /// its devices, channels, groups, crosspoints, attribute values (those without DoNotSerialize),
    /// presets and events. Also writes and reads the &lt;parameter&gt; elements of presets.
    /// </summary>
    public class ProjectSerializer : IXmlSerialization
    {
        /// <summary>
        /// The preset parameter attributes in the order of the value arrays: action, name, limit,
        /// channel1, channel2, index1, index2, value (the name is the parameter's).
        /// </summary>
        private static readonly string[] presetAttributes = { "action", null, "limit", "channel1", "channel2", "index1", "index2", "value" };

        /// <summary>
        /// Keys in the argument order of SerializeEthernetSettings and of the out parameters of
        /// DeserializeEthernetSettings.
        /// </summary>
        private static readonly string[] ethernetKeys = { "mode", "ip", "mask", "gateway", "dns1", "dns2" };

        private Project project;
        private DocViewFactory factory;

        public ProjectSerializer(Project project, DocViewFactory factory)
        {
            this.project = project;
            this.factory = factory;
        }

        public long ElementCount
        {
            // Counts device chains, the unit SaveToXml writes one element for.
            get { return project.DeviceChains.Count; }
        }

        public void SaveToXml(IXmlStreamWriter streamWriter, string elementName, DoWorkEventArgs args)
        {
            XmlTextWriter writer = streamWriter.XmlTextWriter;
            writer.WriteStartElement(elementName);
            // The running program's version is written, so a file records the version that last
            // saved it next to the version it was created in.
            writer.WriteAttributeString("version", System.Windows.Forms.Application.ProductVersion);
            writer.WriteAttributeString("created", project.CreatedInVersion);
            foreach (DeviceChain chain in project.DeviceChains.Values)
            {
                writer.WriteStartElement("devicechain");
                // Flags are stored as their integer value with invariant digits so any culture
                // reads them back.
                writer.WriteAttributeString("display", ((long)chain.ChannelDisplayFlags).ToString(System.Globalization.CultureInfo.InvariantCulture));
                WriteAttributes(writer, chain.AttributeStore);
                foreach (SerendipityDevice device in chain.Devices)
                {
                    // WriteElement leaves the element open, so each use is paired with a
                    // WriteEndElement after any children.
                    WriteElement(writer, "device", "type", device.DeviceType, "plugin", device.PluginType, "bus", device.BusID);
                    writer.WriteEndElement();
                }
                foreach (VirtualChannel vc in chain.ChannelManager.Channels)
                {
                    WriteElement(writer, "channel", "name", vc.Name, "vctype", vc.VirtualChannelType, "pctype", vc.PhysicalChannelType, "class", vc.SignalClass,
                        "input", vc.SignalInput, "output", vc.SignalOutput, "direction", vc.SignalDirection, "complement", vc.ComplementName,
                        "composite", vc.CompositeDevice, "bus", vc.BusID, "index", vc.PhysicalChannelIndex);
                    // Channel attributes are children of the channel element, written after its
                    // own fields.
                    WriteAttributes(writer, vc.AttributeStore);
                    writer.WriteEndElement();
                }
                foreach (VirtualChannelGroup group in chain.ChannelManager.ChannelGroups)
                {
                    WriteElement(writer, "group", "name", group.Name, "expanded", group.Expanded);
                    // Members refer to channels only by name; ReadFromXml looks them up among the
                    // channels read before them.
                    foreach (VirtualChannel vc in group.Channels)
                    {
                        WriteElement(writer, "member", "name", vc.Name);
                        writer.WriteEndElement();
                    }
                    WriteAttributes(writer, group.AttributeStore);
                    writer.WriteEndElement();
                }
                foreach (MatrixCrosspoint crosspoint in chain.Matrix.Crosspoints)
                {
                    WriteElement(writer, "crosspoint", "row", crosspoint.RowName, "column", crosspoint.ColumnName);
                    WriteAttributes(writer, crosspoint.AttributeStore);
                    writer.WriteEndElement();
                }
                foreach (Preset preset in chain.Presets)
                {
                    WriteElement(writer, "preset", "name", preset.Name, "type", preset.PresetType, "globalmute", preset.GlobalMute);
                    // The preset XML is written as is, without escaping, so it must already be a
                    // well-formed fragment of parameter elements.
                    writer.WriteRaw(preset.Xml);
                    writer.WriteEndElement();
                }
                foreach (SerendipityEvent evt in chain.Events)
                {
                    WriteElement(writer, "event", "name", evt.Name);
                    // Source, trigger and action each become one child element.
                    WritePart(writer, "source", evt.Source);
                    WritePart(writer, "trigger", evt.Trigger);
                    WritePart(writer, "action", evt.Action);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            streamWriter.Flush();
        }

        /// <summary>
        /// Starts an element with the given attribute name and value pairs.
        /// </summary>
        private static void WriteElement(XmlTextWriter writer, string element, params object[] pairs)
        {
            writer.WriteStartElement(element);
            // Pairs come as name then value, so an odd count runs past the end of the array.
            // Values go through AttributeValue.ToInvariantString so numbers and enums do not
            // depend on the culture.
            for (int i = 0; i < pairs.Length; i += 2)
                writer.WriteAttributeString((string)pairs[i], AttributeValue.ToInvariantString(pairs[i + 1]));
        }

        private static void WriteAttributes(XmlTextWriter writer, IAttributeStore store)
        {
            foreach (string name in store)
            {
                // Values flagged DoNotSerialize are skipped, so on reading they keep whatever the
                // store already had.
                if (store[name].IsFlagSet(AttributeFlag.DoNotSerialize))
                    continue;
                writer.WriteStartElement("attribute");
                writer.WriteAttributeString("name", name);
                writer.WriteAttributeString("value", store[name].Value.ToInvariantString());
                writer.WriteEndElement();
            }
        }

        private static void WritePart(XmlTextWriter writer, string element, object part)
        {
            writer.WriteStartElement(element);
            // The class name without its namespace is what ReadPart matches on, so renaming a part
            // class breaks reading saved files.
            writer.WriteAttributeString("type", part.GetType().Name);
            IParameterEventSourceOrMapping parameter = part as IParameterEventSourceOrMapping;
            if (parameter != null)
            {
                writer.WriteAttributeString("parameter", parameter.Parameter);
                // Indices are space-separated, for example 1 3 for a list of 1 and 3; an empty
                // list gives an empty attribute.
                writer.WriteAttributeString("indices", string.Join(" ", parameter.Indices));
            }
            // Only the first matching type adds its fields; a mapped parameter is nested as a map
            // element written by this same method.
            if (part is DeviceParameterEventSourceAndSink)
                writer.WriteAttributeString("bus", AttributeValue.ToInvariantString(((DeviceParameterEventSourceAndSink)part).BusID));
            else if (part is ChannelParameterEventSourceAndSink)
                writer.WriteAttributeString("channel", ((ChannelParameterEventSourceAndSink)part).ChannelName);
            else if (part is EqualsEventTrigger)
                writer.WriteAttributeString("value", ((EqualsEventTrigger)part).Value);
            else if (part is MapParameterEventAction)
                WritePart(writer, "map", ((MapParameterEventAction)part).MappedParameter);
            else if (part is RunPresetEventAction)
                writer.WriteAttributeString("preset", ((RunPresetEventAction)part).PresetName);
            else if (part is ExecuteCommandEventAction)
                writer.WriteAttributeString("command", ((ExecuteCommandEventAction)part).Command);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the version first and stops there when the project's IsVersionValid refuses it.
        /// Device chains are made as children of the project.
        /// </summary>
        public void ReadFromXml(IXmlStreamReader streamReader, DoWorkEventArgs args)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(streamReader.XmlReader);
            // Any other root element is refused with an XmlException before anything is changed.
            if (doc.DocumentElement.Name != "project")
                throw new XmlException("The file is not a project.");
            project.Version = doc.DocumentElement.GetAttribute("version");
            project.CreatedInVersion = doc.DocumentElement.GetAttribute("created");
            // An invalid version leaves the project with its version fields set but no device
            // chains read.
            if (!project.IsVersionValid)
                return;
            foreach (XmlElement chainElement in doc.DocumentElement.SelectNodes("devicechain"))
            {
                // Created through the factory with the project as parent, so the chain becomes its
                // child document.
                DeviceChain chain = (DeviceChain)factory.CreateDocument("DeviceChain", project);
                chain.ChannelDisplayFlags = (ChannelDisplayFlags)long.Parse(chainElement.GetAttribute("display"), System.Globalization.CultureInfo.InvariantCulture);
                ReadAttributes(chainElement, chain.AttributeStore);
                foreach (XmlElement e in chainElement.SelectNodes("device"))
                    chain.Devices.Add(new SerendipityDevice(e.GetAttribute("type"), e.GetAttribute("plugin"), InvariantCultureFormat.ParseInt(e.GetAttribute("bus"))));
                // Channels are collected first because group members are resolved against this
                // list by name.
                List<IChannel> channels = new List<IChannel>();
                foreach (XmlElement e in chainElement.SelectNodes("channel"))
                {
                    VirtualChannel vc = new VirtualChannel(e.GetAttribute("name"), Parse<VirtualChannelType>(e, "vctype"), Parse<PhysicalChannelType>(e, "pctype"),
                        Parse<SignalClass>(e, "class"), Parse<SignalInput>(e, "input"), Parse<SignalOutput>(e, "output"), Parse<SignalDirection>(e, "direction"));
                    vc.ComplementName = e.GetAttribute("complement");
                    vc.CompositeDevice = e.GetAttribute("composite");
                    vc.BusID = InvariantCultureFormat.ParseInt(e.GetAttribute("bus"));
                    vc.PhysicalChannelIndex = InvariantCultureFormat.ParseInt(e.GetAttribute("index"));
                    ReadAttributes(e, vc.AttributeStore);
                    channels.Add(vc);
                }
                List<IChannel> groups = new List<IChannel>();
                foreach (XmlElement e in chainElement.SelectNodes("group"))
                {
                    // Only the text 1 counts as expanded; anything else, a missing attribute
                    // included, reads as collapsed.
                    VirtualChannelGroup group = new VirtualChannelGroup(e.GetAttribute("name"), e.GetAttribute("expanded") == "1");
                    foreach (XmlElement member in e.SelectNodes("member"))
                        group.Channels.Add((VirtualChannel)channels.First(vc => vc.Name == member.GetAttribute("name")));
                    ReadAttributes(e, group.AttributeStore);
                    groups.Add(group);
                }
                // The channel manager is initialised before crosspoints, presets and events are
                // read.
                chain.ChannelManager.Init(channels, groups, chain.Devices, chain);
                foreach (XmlElement e in chainElement.SelectNodes("crosspoint"))
                    ReadAttributes(e, chain.Matrix[e.GetAttribute("row"), e.GetAttribute("column")].AttributeStore);
                foreach (XmlElement e in chainElement.SelectNodes("preset"))
                    chain.Presets.SavePreset(e.GetAttribute("name"), Parse<PresetType>(e, "type"), e.GetAttribute("globalmute") == "1", e.InnerXml);
                foreach (XmlElement e in chainElement.SelectNodes("event"))
                    chain.Events.Add(new SerendipityEvent(e.GetAttribute("name"), (IEventSource)ReadPart(e["source"]), (IEventTrigger)ReadPart(e["trigger"]), (IEventAction)ReadPart(e["action"])));
            }
        }

        private static T Parse<T>(XmlElement e, string name)
        {
            // Enum.Parse is case-sensitive here and throws on an empty or unknown name, so every
            // enum attribute must be present.
            return (T)Enum.Parse(typeof(T), e.GetAttribute(name));
        }

        private static void ReadAttributes(XmlElement e, IAttributeStore store)
        {
            foreach (XmlElement att in e.SelectNodes("attribute"))
                store.SetDeviceValue(att.GetAttribute("name"), att.GetAttribute("value"));
        }

        private static object ReadPart(XmlElement e)
        {
            // A missing or empty indices attribute gives an empty list, because empty entries are
            // removed.
            List<int> indices = e.GetAttribute("indices").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(InvariantCultureFormat.ParseInt).ToList();
            switch (e.GetAttribute("type"))
            {
                case "DeviceParameterEventSourceAndSink":
                    return new DeviceParameterEventSourceAndSink(InvariantCultureFormat.ParseInt(e.GetAttribute("bus")), e.GetAttribute("parameter"), indices);
                case "ChannelParameterEventSourceAndSink":
                    ChannelParameterEventSourceAndSink channel = new ChannelParameterEventSourceAndSink(e.GetAttribute("channel"), e.GetAttribute("parameter"));
                    // The channel constructor takes no indices, so they are set afterwards.
                    channel.Indices = indices;
                    return channel;
                case "AlwaysEventTrigger":
                    // The shared instance is returned rather than a new trigger.
                    return AlwaysEventTrigger.Instance;
                case "EqualsEventTrigger":
                    return new EqualsEventTrigger(e.GetAttribute("value"));
                case "MapParameterEventAction":
                    // The mapped parameter is read recursively from the nested map element.
                    return new MapParameterEventAction((IParameterEventSourceOrMapping)ReadPart(e["map"]));
                case "RunPresetEventAction":
                    return new RunPresetEventAction(e.GetAttribute("preset"));
                // Any other type name, an unknown one included, is read as a command action.
                default:
                    return new ExecuteCommandEventAction(e.GetAttribute("command"));
            }
        }

        /// <summary>
        /// Writes a preset &lt;parameter&gt; from the values in the order of presetAttributes;
        /// empty fields are left out, but an empty value is written (a null value is no value).
        /// </summary>
        public static void WriteNodeAndAttributesFromArray(SerendipityCommandParameter param, string[] values, XmlTextWriter writer)
        {
            writer.WriteStartElement("parameter");
            writer.WriteAttributeString("name", param.Name);
            for (int i = 0; i < values.Length; i++)
            {
                // The name slot in presetAttributes is null, so values[1] is never written here;
                // the name comes from param instead. Empty fields are skipped except in the last
                // slot, so an empty value writes value="" while a null value writes no value
                // attribute.
                if (presetAttributes[i] != null && values[i] != null && (values[i] != string.Empty || i == values.Length - 1))
                    writer.WriteAttributeString(presetAttributes[i], values[i]);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a preset &lt;parameter&gt; from a command built in code (channels, indices, value
        /// token) or parsed from text (all arguments in tokens): the parameter's channel count
        /// and index count tell the arguments apart.
        /// </summary>
        public static void WritePartialPresetNodeAndAttributesFromCommand(SerendipityCommand command, XmlTextWriter writer)
        {
            SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(command.CommandName);
            // Commands built in code list channels, then indices, then tokens; parsed commands
            // carry everything in tokens, and both give the same argument order.
            List<string> args = new List<string>(command.Channels);
            args.AddRange(command.Indices.Select(InvariantCultureFormat.IntToString));
            args.AddRange(command.Tokens.Select(token => token.Value));
            int channelCount = param.ChannelCount;
            int indexCount = param.IndicesExtents == null ? 0 : param.IndicesExtents.Count;
            string[] values = new string[presetAttributes.Length];
            // For example, a parameter with one channel and one index and the arguments In1, 3, -6
            // gives channel1 In1, index1 3 and value -6, with channel2 and index2 empty.
            values[0] = command.Action.ToString().ToLowerInvariant();
            values[1] = command.CommandName;
            values[2] = command.Limit == SerendipityCommandLimit.None ? string.Empty : command.Limit.ToString().ToLowerInvariant();
            for (int i = 0; i < 2; i++)
            {
                // Channel and index slots beyond the parameter's counts, or beyond the arguments,
                // stay empty, so they are left out of the element.
                values[3 + i] = i < channelCount && i < args.Count ? args[i] : string.Empty;
                values[5 + i] = i < indexCount && channelCount + i < args.Count ? args[channelCount + i] : string.Empty;
            }
            // The value is the argument right after the channels and indices; when there is none,
            // the value stays null and no value attribute is written.
            values[7] = channelCount + indexCount < args.Count ? args[channelCount + indexCount] : null;
            WriteNodeAndAttributesFromArray(param, values, writer);
        }

        /// <summary>
        /// The Ethernet settings as text: mode='dhcp' or mode='static', then each address that
        /// is given, e.g. mode='static' ip='10.0.0.5' mask='255.0.0.0'.
        /// </summary>
        public static string SerializeEthernetSettings(string configMode, string ip, string mask, string gateway, string dns1, string dns2)
        {
            string[] values = { configMode, ip, mask, gateway, dns1, dns2 };
            // Mode is always written, even when empty; each address is written only when not
            // empty. For example, dhcp with no addresses gives mode='dhcp'.
            return string.Join(" ", Enumerable.Range(0, values.Length).Where(i => i == 0 || values[i] != string.Empty)
                .Select(i => string.Format("{0}='{1}'", ethernetKeys[i], values[i])));
        }

        /// <summary>
        /// Reads what SerializeEthernetSettings writes; what is missing comes out empty.
        /// </summary>
        public static void DeserializeEthernetSettings(string settings, out string configMode, out string ip, out string mask, out string gateway, out string dns1, out string dns2)
        {
            string[] values = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            // A null string reads as empty; values cannot contain an apostrophe, and a repeated
            // key keeps its last value.
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(settings ?? string.Empty, @"(\w+)='([^']*)'"))
            {
                // Keys not in ethernetKeys are ignored.
                int i = Array.IndexOf(ethernetKeys, m.Groups[1].Value);
                if (i >= 0)
                    values[i] = m.Groups[2].Value;
            }
            configMode = values[0];
            ip = values[1];
            mask = values[2];
            gateway = values[3];
            dns1 = values[4];
            dns2 = values[5];
        }

        /// <summary>
        /// The command lines of a preset's parameters (a missing action is set).
        /// </summary>
        public static List<string> CommandsFromPresetXml(string xml)
        {
            List<string> commands = new List<string>();
            XmlDocument doc = new XmlDocument();
            // Wrapping the fragment in one root lets several parameter elements load as a single
            // document.
            doc.LoadXml("<preset>" + xml + "</preset>");
            foreach (XmlElement e in doc.GetElementsByTagName("parameter"))
            {
                SerendipityCommand command = new SerendipityCommand();
                // An empty action means set; limits other than min and max mean none.
                command.Action = e.GetAttribute("action") == string.Empty ? SerendipityCommandAction.Set : SerendipityCommand.StringToAction(e.GetAttribute("action"));
                command.CommandName = e.GetAttribute("name");
                command.Limit = e.GetAttribute("limit") == "min" ? SerendipityCommandLimit.Min : e.GetAttribute("limit") == "max" ? SerendipityCommandLimit.Max : SerendipityCommandLimit.None;
                // Channels and indices are read from 1 upward and stop at the first missing
                // number, so channel2 without channel1 is ignored.
                for (int i = 1; e.HasAttribute("channel" + i); i++)
                    command.Channels.Add(e.GetAttribute("channel" + i));
                for (int i = 1; e.HasAttribute("index" + i); i++)
                    command.Indices.Add(InvariantCultureFormat.ParseInt(e.GetAttribute("index" + i)));
                SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(command.CommandName);
                if (e.HasAttribute("value"))
                    command.Tokens.Add(new SerendipityCommandToken(e.GetAttribute("value"), param == null ? SerendipityCommandArgumentType.String : param.ValueType));
                // Only elements with a value attribute get a token; the command text comes from
                // CommandString.
                commands.Add(command.CommandString);
            }
            return commands;
        }
    }
}
