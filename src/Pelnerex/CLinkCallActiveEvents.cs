/*
 * Builds and recognizes the pair of logic presets that increment and decrement the local active
 * call count on every device in a chain, and the phone events that run them.
 * CreateLocalCallActivePresets writes one clink_local_call_active entry per device into each
 * preset's XML. IsLocalCallActivePreset parses a preset's XML back and accepts it only if every
 * entry is that increment or decrement with value 1 and the indexes cover each device.
 * CreateLocalCallActiveEvents ties a phone line's connect and disconnect to the two preset names
 * and returns only the events the chain does not already hold.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex {
    public class CLinkCallActiveEvents : EventGenerator {
        /// <summary>
        /// Default names for the two generated presets, carrying the system preset prefix; used
        /// whenever the caller passes empty names.
        /// </summary>
        public static readonly string PresetNameIncLocalCallActive = string.Format("{0}Increment Active Call Count", EventGenerator.SystemPresetNamePrefix);
        public static readonly string PresetNameDecLocalCallActive = string.Format("{0}Decrement Active Call Count", EventGenerator.SystemPresetNamePrefix);
        /// <summary>
        /// Shorthand that keeps both default names.
        /// </summary>
        public static Preset[] CreateLocalCallActivePresets(DeviceChain devChain) {
            return CreateLocalCallActivePresets(devChain, string.Empty, string.Empty);
        }
        /// <summary>
        /// Returns exactly two presets: index 0 increments and index 1 decrements, which is the
        /// order the caller pairs with Inc and Dec.
        /// </summary>
        public static Preset[] CreateLocalCallActivePresets(DeviceChain devChain, string incCallActivePresetName, string decCallActivePresetName) {
            string[] names = new string[] { PresetNameIncLocalCallActive, PresetNameDecLocalCallActive };
            // An empty name keeps the default in that slot; any other value replaces it.
            if (incCallActivePresetName != string.Empty) {
                names[0] = incCallActivePresetName;
            }
            if (decCallActivePresetName != string.Empty) {
                names[1] = decCallActivePresetName;
            }
             

            Preset[] incDec = new Preset[2];

            // parms[p][d] is the array for preset p (0 increment, 1 decrement) and device d, so
            // each preset gets one entry per device in chain order.
            string[][][] parms = new string[2][][];
            parms[0] = new string[devChain.Devices.Count][];
            parms[1] = new string[devChain.Devices.Count][];
            for (int i = 0; i < devChain.Devices.Count; ++i) {
                // The two arrays differ only in their first item, the action, and both end with
                // "1". The bus ID is formatted with the invariant culture so the XML does not
                // depend on the machine's locale. For a chain of two devices with bus IDs 3 and 4,
                // each preset gets two entries, one naming 3 and one naming 4.
                parms[0][i] = new string[] {
                    "inc",
                    ParamCLinkLocalCallActive,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    InvariantCultureFormat.IntToString(devChain.Devices[i].BusID),
                    string.Empty,
                    "1"
                };
                parms[1][i] = new string[] {
                    "dec",
                    ParamCLinkLocalCallActive,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    InvariantCultureFormat.IntToString(devChain.Devices[i].BusID),
                    string.Empty,
                    "1"
                };
            }
            // The parameter definition is looked up once and reused to serialize every device's
            // entry.
            SerendipityCommandParameter clinkLocalActiveCallParam = SerendipityCommandParameters.Instance.GetParameter(EventGenerator.ParamCLinkLocalCallActive);
            for (int i = 0; i < 2; ++i) {
                // Each preset's XML is built in memory as a single parameters element wrapping one
                // child per device.
                StringWriter stream = new StringWriter();
                XmlTextWriter xmlOut = new XmlTextWriter(stream);
                xmlOut.Formatting = Formatting.Indented;
                xmlOut.WriteStartElement("parameters");
                for (int j = 0; j < devChain.Devices.Count; ++j) {
                    ProjectSerializer.WriteNodeAndAttributesFromArray(clinkLocalActiveCallParam, parms[i][j], xmlOut);
                }
                xmlOut.WriteEndElement();
                // Closing the writer flushes the finished element into the StringWriter before its
                // text is read below.
                xmlOut.Close();
                // The requested name goes through GetFreePresetName on the chain's presets. The
                // preset is not added to the chain here; that is left to the caller.
                incDec[i] = new Preset(devChain.Presets.GetFreePresetName(names[i]), stream.ToString());
                // The Logic type matters because IsLocalCallActivePreset rejects any preset that
                // is not of type Logic.
                incDec[i].PresetType = PresetType.Logic;
                incDec[i].GlobalMute = false;
            }
            return incDec;
        }
        /// <summary>
        /// Builds the connect event, where phone_connect equal to 1 runs the increment preset, and
        /// the disconnect event, where equal to 0 runs the decrement preset, for one phone output
        /// channel. The event names carry the system event prefix and the channel name.
        /// </summary>
        public static SerendipityEvent[] CreateLocalCallActiveEvents(DeviceChain devChain,
            string phoneOutName, string incCallActivePresetName, string decCallActivePresetName) {
            List<SerendipityEvent> neededEvents = new List<SerendipityEvent>();
            SerendipityEvent call_connect = new SerendipityEvent(
                string.Format("{0}{1} Call Connect",
                    EventGenerator.SystemEventNamePrefix,
                    phoneOutName),
                new ChannelParameterEventSourceAndSink(phoneOutName, ParamPhoneConnect),
                new EqualsEventTrigger("1"),
                new RunPresetEventAction(incCallActivePresetName));
            SerendipityEvent call_disconnect = new SerendipityEvent(
                string.Format("{0}{1} Call Disconnect",
                    EventGenerator.SystemEventNamePrefix,
                    phoneOutName),
                new ChannelParameterEventSourceAndSink(phoneOutName, ParamPhoneConnect),
                new EqualsEventTrigger("0"),
                new RunPresetEventAction(decCallActivePresetName));
            // An existing event that matches the connect event is not also tested against the
            // disconnect one. The result holds zero, one or two events, in connect-then-disconnect
            // order.
            bool callConnectFound = false;
            bool callDisconnectFound = false;
            foreach (SerendipityEvent evt in devChain.Events) {
                if (evt.Matches(call_connect)) {
                    callConnectFound = true;
                } else if (evt.Matches(call_disconnect)) {
                    callDisconnectFound = true;
                }
            }
            if (!callConnectFound) {
                neededEvents.Add(call_connect);
            }
            if (!callDisconnectFound) {
                neededEvents.Add(call_disconnect);
            }
            return neededEvents.ToArray();
        }
        /// <summary>
        /// Returns true only when the preset is a Logic preset, testAction is Inc or Dec, and its
        /// XML holds nothing but clink_local_call_active entries with that action and value 1 whose
        /// first indexes cover 1 through deviceCount. Any other testAction, including Set, gives
        /// false.
        /// </summary>
        public static bool IsLocalCallActivePreset(int deviceCount, Preset preset,
            SerendipityCommandAction testAction) {
            bool isIncOrDecCallActive = false;
            if (preset.PresetType != PresetType.Logic) {
                // Bail.  It cannot be inc or dec local call active.
                return isIncOrDecCallActive;
            }
            // One flag per device; slot k records that index k+1 was seen.
            bool[] foundIndexes = new bool[deviceCount];
            if ((testAction == SerendipityCommandAction.Inc) ||
                (testAction == SerendipityCommandAction.Dec)) {
                // Comments and whitespace are skipped, so only element nodes steer the loop, and
                // CloseInput closes the StringReader together with the reader. Malformed XML makes
                // Read throw an XmlException, which is not caught here.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CloseInput = true;
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                XmlReader xr = XmlReader.Create(new StringReader(preset.Xml), settings);
                if (xr.IsEmptyElement) {
                    xr.Close();
                    return isIncOrDecCallActive;
                }
                // This is a potential match, assume the preset will match.
                isIncOrDecCallActive = true;
                string paramName, actionStr, valueStr, indexStr;
                List<string> indexes = new List<string>();
                SerendipityCommandParameter param;
                SerendipityCommandAction action = SerendipityCommandAction.Set;
                // The loop stops at the first failing element and leaves the rest of the XML
                // unread.
                while (isIncOrDecCallActive && xr.Read()) {
                    if (xr.NodeType == XmlNodeType.Element) {
                        // Element names are compared case-insensitively; any element other than
                        // parameters and parameter is passed over without effect.
                        switch (xr.Name.ToLowerInvariant()) {
                            case "parameters":
                                // An empty parameters element holds no entries, so it cannot
                                // match.
                                if (xr.IsEmptyElement) {
                                    isIncOrDecCallActive = false;
                                }
                                break;
                            case "parameter":
                                // Index attributes are collected afresh for each parameter
                                // element.
                                indexes.Clear();
                                paramName = xr.GetAttribute("name");
                                // A parameter name unknown to the parameter table rejects the
                                // whole preset.
                                param = SerendipityCommandParameters.Instance.GetParameter(paramName);
                                if (param == null) {
                                    isIncOrDecCallActive = false;
                                    break;
                                }

                                actionStr = xr.GetAttribute("action");
                                // A missing or empty action attribute counts as Set, which never
                                // equals Inc or Dec, so such an entry rejects the preset.
                                if ((actionStr == null) || (actionStr == string.Empty)) {
                                    action = SerendipityCommandAction.Set;
                                } else {
                                    action = SerendipityCommand.StringToAction(actionStr);
                                }
                                valueStr = xr.GetAttribute("value");

                                // We only want the index attributes.
                                int idx = 1;
                                // Reads index1, index2 and so on in order and stops at the first
                                // gap, so an index3 without an index2 is never seen.
                                while ((indexStr = xr.GetAttribute("index" + idx)) != null) {
                                    indexes.Add(indexStr);
                                    ++idx;
                                }

                                // Every entry must pass: one with another name, another action, no
                                // index or a value other than exactly "1" rejects the preset, and
                                // only the first index is checked. With deviceCount 2, index1
                                // values "1" and "2" mark both slots. Values "1" and "3" mark only
                                // slot 0, because 3 is ignored, so the final check fails. A value
                                // of "0" or "x" rejects at once.
                                if ((paramName == ParamCLinkLocalCallActive) &&
                                    (action == testAction) && (indexes.Count > 0) && 
                                    (valueStr == "1")) {
                                    // We only permit indexes that are within the device count
                                    int index = -1;
                                    // Indexes are treated as 1-based, and indexes above
                                    // deviceCount are ignored rather than rejected.
                                    if (InvariantCultureFormat.TryParseInt(indexes[0], out index) && (index > 0)) {
                                        if ((index-1) < foundIndexes.Length) {
                                            foundIndexes[(index-1)] = true;
                                        }
                                    } else {
                                        // Invalid index value
                                        isIncOrDecCallActive = false;
                                    }
                                } else {
                                    isIncOrDecCallActive = false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                xr.Close();
                if (isIncOrDecCallActive) {
                    // We need every index match
                    for (int i = 0; i < foundIndexes.Length; ++i) {
                        // With deviceCount 0 the array is empty, so any preset that got this far
                        // counts as a match.
                        isIncOrDecCallActive = isIncOrDecCallActive && foundIndexes[i];
                    }

                }


            }
            return isIncOrDecCallActive;
        }
    }
}
