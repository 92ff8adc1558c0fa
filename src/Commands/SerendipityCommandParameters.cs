/*
 * Loads the command parameter definitions once from an XML file into a process-wide instance. The
 * instance is keyed by parameter name and serves lookups and enumeration. The private constructor
 * opens the file named by Application.CommandDefinitionFilename; if opening it throws an
 * IOException, nothing is loaded and no derived parameters are added. Otherwise ReadFromXml walks
 * each group under the parameters root, and ReadParameter turns each parameter element into a
 * SerendipityCommandParameter, filling in a default value and a storage type. The static Read
 * helpers map attribute strings to enum values and fall back when an attribute is absent or
 * unknown. ReadLinkedParameters then adds parameters derived from ones already loaded. Saving is
 * not supported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.Pelnerex;
using Dratavia.BRABEVIO.Util;
using Dratavia.BRABEVIO.Xml;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Reads and holds the command parameter definitions.
    /// </summary>
    public class SerendipityCommandParameters : IXmlSerialization, IEnumerable<SerendipityCommandParameter>
    {
        /// <summary>
        /// Created during type initialization, so the file is read at most once, on first use of
        /// the class.
        /// </summary>
        public static readonly SerendipityCommandParameters Instance = new SerendipityCommandParameters();

        /// <summary>
        /// Keys are exact, case-sensitive parameter names. A second definition with an existing
        /// name makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, SerendipityCommandParameter> commandParameters = new Dictionary<string, SerendipityCommandParameter>();

        #region Creation Helpers

        private SerendipityCommandParameters()
        {
            // First read the command definitions from the xml file on the system.
            // Then, read and add the "non-implicit" channel parameters to
            // the parameter set.
            if (ReadParameters())
            {
                // Runs only after a successful read, because each derived parameter copies its
                // channel data from a parameter loaded from the file.
                ReadLinkedParameters();
            }
        }

        #endregion

        #region Public members

        /// <summary>
        /// Determines if a specific parameter is a channel definition command or not.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <returns></returns>
        public static bool IsChannelDefinitionCommand(string name)
        {
            // Matches exact, case-sensitive names. A null or unknown name falls to the default
            // case and returns false.
            switch (name)
            {
                case "vcdef":
                    return true;

                case "vcundef":
                    return true;

                case "vcrename":
                    return true;

                case "vcgdef":
                    return true;

                case "vcgundef":
                    return true;

                case "vcgrename":
                    return true;

                case "vcgadd":
                    return true;

                case "vcgremove":
                    return true;

                case "vcglist":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for the exact name "evtenable".
        /// </summary>
        public static bool IsEventEnableCommand(string name)
        {
            switch (name)
            {
                case "evtenable":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the command parameter.
        /// </summary>
        /// <param name="name">The name identifying the parameter.</param>
        /// <returns></returns>
        public SerendipityCommandParameter GetParameter(string name)
        {
            // Returns null for unknown names, so callers must check the result. A null name makes
            // ContainsKey throw ArgumentNullException.
            if (commandParameters.ContainsKey(name))
                return commandParameters[name];
            return null;
        }

        #endregion

        #region File Read methods

        /// <summary>
        /// Reads the command parameters from the xml file.
        /// </summary>
        protected bool ReadParameters()
        {
            FileStream fstream = null;
            try
            {
                // A missing file or directory raises a subclass of IOException, so that case
                // returns false and leaves the set empty.
                fstream = File.OpenRead(Application.CommandDefinitionFilename);
            }
            catch (IOException)
            {
                return false;
            }
            if (fstream == null)
                return false;

            XmlStreamReader streamReader = new XmlStreamReader(fstream);
            try
            {
                // The work-event argument is null here because ReadFromXml does not use it.
                ReadFromXml(streamReader, null);
            }
            finally
            {
                // Closing in finally releases the file even when parsing throws. The exception
                // still propagates out of the constructor.
                fstream.Close();
            }
            return true;
        }

        /// <summary>
        /// Adds parameters derived from "delay", "am_gain_sharing" and "matrix_gate", which it
        /// expects to have been loaded from the file. Each derived parameter copies the source's
        /// channel type, channel-type list references and event-source flag. Each one gets Pelnerex
        /// visibility, storage None and no power-on reset.
        /// </summary>
        protected void ReadLinkedParameters()
        {
            // Read all the parameters that we need to link.

            // Build: "delay_in_msec" parameter based on "delay"
            SerendipityCommandParameter delay = GetParameter("delay");
            // Float in milliseconds from 0 to 1000 with a step of 0.01, so for example 12.34 is
            // representable. The default is 0.0f, and there are no list values, indices or user
            // limits.
            SerendipityCommandParameter delay_in_msec = new SerendipityCommandParameter(
                "delay_in_msec",
                delay.ChannelType,
                SerendipityCommandArgumentType.Float,
                SerendipityCommandReadWriteMode.ReadWrite,
                delay.rowPCTypes, delay.colPCTypes,
                delay.rowVCTypes, delay.colVCTypes,
                null, null, new SerendipityCommandFloatSystemLimits(0.01f, 0.0f, 1000.0f), null,
                (float)0.0, SerendipityCommandVisibility.Pelnerex, false, SerendipityCommandParameterStorageType.None, false, delay.EventSource);
            // Throws if the file itself already defined a parameter with this name.
            commandParameters.Add(delay_in_msec.Name, delay_in_msec);

            // Build "am_type" parameter based on "am_gain_sharing".
            SerendipityCommandParameter am_gain_sharing = GetParameter("am_gain_sharing");
            // Two choices. The default is the Value of the first entry, "gating".
            List<SerendipityCommandListValue> am_type_list = new List<SerendipityCommandListValue>(2);
            am_type_list.Add(new SerendipityCommandListValue("gating", "Gating"));
            am_type_list.Add(new SerendipityCommandListValue("gain_sharing", "Gain Sharing"));
            // A single index dimension with the listed extent.
            List<int> am_type_indices = new List<int>(1);
            am_type_indices.Add(63);

            SerendipityCommandParameter am_type_param = new SerendipityCommandParameter(
                "am_type", am_gain_sharing.ChannelType, SerendipityCommandArgumentType.List, SerendipityCommandReadWriteMode.ReadWrite,
                am_gain_sharing.rowPCTypes, am_gain_sharing.colPCTypes, am_gain_sharing.rowVCTypes, am_gain_sharing.colVCTypes,
                am_type_list, am_type_indices, null, null, am_type_list[0].Value, SerendipityCommandVisibility.Pelnerex, false, SerendipityCommandParameterStorageType.None, false, am_gain_sharing.EventSource);
            commandParameters.Add(am_type_param.Name, am_type_param);

            // Fetches the same object again. The new indices list keeps am_type and am_gating from
            // sharing one list instance.
            am_gain_sharing = GetParameter("am_gain_sharing");
            am_type_indices = new List<int>(1);
            am_type_indices.Add(63);
            // Boolean counterpart of am_type, with the same channel data and index extent, that
            // defaults to true.
            SerendipityCommandParameter am_gating_param = new SerendipityCommandParameter(
                "am_gating", am_gain_sharing.ChannelType, SerendipityCommandArgumentType.Boolean, SerendipityCommandReadWriteMode.ReadWrite,
                am_gain_sharing.rowPCTypes, am_gain_sharing.colPCTypes, am_gain_sharing.rowVCTypes, am_gain_sharing.colVCTypes,
                null, am_type_indices, null, null, true, SerendipityCommandVisibility.Pelnerex, false, SerendipityCommandParameterStorageType.None, false, am_gain_sharing.EventSource);
            commandParameters.Add(am_gating_param.Name, am_gating_param);


            // Build matrix_triune_type based on matrix_gate
            SerendipityCommandParameter matrix_gate = GetParameter("matrix_gate");
            // Three choices. The default "none" matches the Value of the first entry.
            List<SerendipityCommandListValue> matrix_triune_list = new List<SerendipityCommandListValue>(
                new SerendipityCommandListValue[] {
                    new SerendipityCommandListValue ("none", "None"),
                    new SerendipityCommandListValue ("cr_gating", "Conferencing"),
                    new SerendipityCommandListValue ("sr_gating", "Snd Reinforcement")} );
            SerendipityCommandParameter matrix_triune_type = new SerendipityCommandParameter(
                "matrix_triune_type", matrix_gate.ChannelType, SerendipityCommandArgumentType.List, SerendipityCommandReadWriteMode.ReadWrite,
                matrix_gate.rowPCTypes, matrix_gate.colPCTypes, matrix_gate.rowVCTypes, matrix_gate.colVCTypes,
                matrix_triune_list, null, null, null, "none", SerendipityCommandVisibility.Pelnerex, false, SerendipityCommandParameterStorageType.None, false, matrix_gate.EventSource);
            commandParameters.Add(matrix_triune_type.Name, matrix_triune_type);

        }

        // Start the class-specific reading of Data

        #region IXmlSerialization Members

        public void ReadFromXml(IXmlStreamReader streamReader, DoWorkEventArgs args)
        {
            // MoveToContent skips the declaration, comments and whitespace to reach the root. If
            // the root is not a parameters element, nothing is read and no error is raised. The
            // args parameter is ignored.
            XmlReader reader = streamReader.XmlReader;
            // Move to the <parameters> node, read all the groups found in it.
            reader.MoveToContent();
            if (reader.IsStartElement("parameters"))
            {
                ReadGroups(reader);
            }
        }

        public void SaveToXml(IXmlStreamWriter streamWriter, string elementName, DoWorkEventArgs args)
        {
            // Always throws, because the definitions are read-only.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Counts both the parameters read from the file and the linked parameters added
        /// afterwards.
        /// </summary>
        public long ElementCount
        {
            get { return commandParameters.Count; }
        }

        #endregion

        // *** All of the following are protected methods used to read 
        // non-implicit SerendipityCommandParameter from the file.
        protected void ReadGroups(XmlReader reader)
        {
            // ReadToFollowing finds the next group element anywhere after the current position.
            // ReadToDescendant moves to the first parameter child of that group, and a group with
            // none is skipped. ReadParameter leaves the reader on the parameter element or on its
            // end tag, so ReadToNextSibling continues with the following sibling parameter.
            while (reader.ReadToFollowing("group"))
            {
                if (reader.ReadToDescendant("parameter"))
                {
                    do
                    {
                        ReadParameter(reader);
                    } while (reader.ReadToNextSibling("parameter"));
                }
            }
        }

        /// <summary>
        /// Reads all attributes first while the reader is still on the parameter element, because
        /// the Read calls below move it onto child nodes. It then processes the child elements,
        /// derives a default value and a storage type, and adds the result to the dictionary.
        /// </summary>
        protected void ReadParameter(XmlReader reader)
        {
            List<VirtualChannelType> colVCTypes = null;
            List<VirtualChannelType> rowVCTypes = null;
            List<PhysicalChannelType> colPCTypes = null;
            List<PhysicalChannelType> rowPCTypes = null;
            List<int> indices = null;
            List<SerendipityCommandListValue> listValues = null;
            ISerendipityCommandSystemLimits sysLimits = null;
            ISerendipityCommandUserLimits userLimits = null;
            object defaultValue = null;
            // Receives the list default from ReadListValues. That default is an empty string, not
            // null, when no list entry is flagged as the default.
            string readListDefaultValue = string.Empty;

            // Read our fixed elements and attributes
            string name = reader.GetAttribute("name");
            SerendipityCommandChannelType channelType = ReadChannelType(reader);
            SerendipityCommandReadWriteMode rwMode = ReadReadWriteMode(reader);
            SerendipityCommandArgumentType valueType = ReadValueType(reader);
            SerendipityCommandVisibility visibility = ReadVisibility(reader);
            bool devDebug = ReadDevDebug(reader);
            bool powerOnToDefault = ReadPowerOnToDefault(reader);
            bool eventSource = ReadEventSource(reader);

            SerendipityCommandParameterStorageType paramStorageType;
            // True only when a recognised storage_type attribute was present. Such a value
            // replaces the storage type derived below.
            bool storageTypeRead = ReadStorageType(reader, out paramStorageType);

            // Read the variable sub-elements and attributes 
            if (!reader.IsEmptyElement)
            while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Name == "parameter"))
            {
                // The loop runs only for non-empty elements, because a self-closing parameter
                // element has no end tag and Read would walk into the nodes that follow. Only
                // element nodes are examined, and unrecognised element names are ignored.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "row_pchans":
                            rowPCTypes = ReadPChans(reader);
                            break;
                        case "col_pchans":
                            colPCTypes = ReadPChans(reader);
                            break;
                        case "row_vchans":
                            rowVCTypes = ReadVChans(reader);
                            break;
                        case "col_vchans":
                            colVCTypes = ReadVChans(reader);
                            break;
                        case "indices":
                            indices = ReadIndices(reader);
                            break;
                        case "sys_limits":
                            sysLimits = ReadSystemLimits(reader, valueType);
                            break;
                        case "user_limits":
                            userLimits = ReadUserLimits(reader, valueType);
                            break;
                        case "list_values":
                            // This also sets the default value, so a default element that comes
                            // later in the file replaces it, and one that comes earlier is
                            // replaced by it.
                            listValues = ReadListValues(reader, out readListDefaultValue);
                            defaultValue = readListDefaultValue;
                            break;
                        case "default":
                            defaultValue = ReadDefaultValue(reader, valueType);
                            break;
                    }
                }
            }
            // detect "list" type with no <list_values> clause that are
            // actually reporting values
            if (rwMode == SerendipityCommandReadWriteMode.ReadOnly && valueType == SerendipityCommandArgumentType.List)
            {
                // Read-only list parameters with these names take their default from a fixed
                // position in their list values: index 0 for the first two names and index 1 for
                // voip_status.
                switch (name)
                { // if this is an "embedded lit type", drop in the list value for members
                    case "voip_call_appearance_state": defaultValue = listValues[0].Value; break;
                    case "voip_line_state": defaultValue = listValues[0].Value; break;
                    case "voip_status": defaultValue = listValues[1].Value; break;
                }
            }
            if (rwMode == SerendipityCommandReadWriteMode.ReadOnly && valueType == SerendipityCommandArgumentType.Integer)
            {
                switch (name)
                { // if this is an "embedded lit type", drop in the list value for members
                    // Uses the boxed int minimum of the system limits as the default for this
                    // read-only integer.
                    case "voip_call_appearance_line": defaultValue = sysLimits.Minimum; break;
                }
            }


            // if there is no default value read from the XML file
            // or a read/write parameter with no hard coded default
            if (defaultValue == null)
            {
                // Supplies a zero-like default for each type. For example, a float with no default
                // element gets 0.0f. Void has no case and keeps a null default, and a list with
                // list_values already holds a string here.
                switch (valueType)
                {
                    case SerendipityCommandArgumentType.Boolean:
                        defaultValue = false;
                        break;
                    case SerendipityCommandArgumentType.Float:
                        defaultValue = (float)0.0;
                        break;
                    case SerendipityCommandArgumentType.Integer:
                    case SerendipityCommandArgumentType.Sequence:
                        defaultValue = 0;
                        break;
                    case SerendipityCommandArgumentType.String:
                    case SerendipityCommandArgumentType.List:
                    case SerendipityCommandArgumentType.UserString:
                        defaultValue = string.Empty;
                        break;
                }
            }

            //CS02680 - storage type determination should be based on the type of command, 
            //unless overridden by the xml parsing code
            SerendipityCommandParameterStorageType storageType = SerendipityCommandParameterStorageType.Preset;

            // void and read only a easy:
            if (valueType == SerendipityCommandArgumentType.Void || rwMode == SerendipityCommandReadWriteMode.ReadOnly || rwMode == SerendipityCommandReadWriteMode.WriteOnly)
            {
                // A parameter with no stored value gets None. For example, any read_only or
                // write_only parameter, or one of type void.
                storageType = SerendipityCommandParameterStorageType.None;
            }
            else
            {
                // Otherwise the choice follows the channel type: virt_chan or matrix gives Preset,
                // and dev_spec_sys or global_sys gives Global.
                switch (channelType)
                {
                    case SerendipityCommandChannelType.VChannel:
                    case SerendipityCommandChannelType.Matrix:
                        storageType = SerendipityCommandParameterStorageType.Preset;
                        break;
                    case SerendipityCommandChannelType.Device:
                    case SerendipityCommandChannelType.Global:
                        storageType = SerendipityCommandParameterStorageType.Global;
                        break;
                }
            }

            // An explicit attribute overrides everything above. For example, a read_only parameter
            // with storage_type="preset" ends up with Preset.
            if (storageTypeRead)
            {
                storageType = paramStorageType;
            }

            // Add the newly constructed parameter into our collection.
            commandParameters.Add(name, new SerendipityCommandParameter(
                name, channelType, valueType, rwMode,
                rowPCTypes, colPCTypes, rowVCTypes, colVCTypes,
                listValues, indices, sysLimits, userLimits, defaultValue,
                visibility, devDebug, storageType, powerOnToDefault, eventSource));
        }

        /// <summary>
        /// GetAttribute returns null when the attribute is absent. That case and any unknown value
        /// both fall to Global.
        /// </summary>
        protected static SerendipityCommandChannelType ReadChannelType(XmlReader reader)
        {
            switch (reader.GetAttribute("chan_type"))
            {
                case "virt_chan": return SerendipityCommandChannelType.VChannel;
                case "matrix": return SerendipityCommandChannelType.Matrix;
                case "dev_spec_sys": return SerendipityCommandChannelType.Device;
                case "global_sys": return SerendipityCommandChannelType.Global;
                default: return SerendipityCommandChannelType.Global;
            }
        }
        /// <summary>
        /// "string" maps to UserString, so this method never returns String. A missing or unknown
        /// value_type gives Float.
        /// </summary>
        protected static SerendipityCommandArgumentType ReadValueType(XmlReader reader)
        {
            switch (reader.GetAttribute("value_type"))
            {
                case "int": return SerendipityCommandArgumentType.Integer;
                case "sequence": return SerendipityCommandArgumentType.Sequence;
                case "float": return SerendipityCommandArgumentType.Float;
                case "string": return SerendipityCommandArgumentType.UserString;
                case "bool": return SerendipityCommandArgumentType.Boolean;
                case "list": return SerendipityCommandArgumentType.List;
                case "void": return SerendipityCommandArgumentType.Void;
                default: return SerendipityCommandArgumentType.Float;
            }
        }
        /// <summary>
        /// Only the exact value "1" makes a parameter Internal, and anything else, including
        /// absence, gives External.
        /// </summary>
        protected static SerendipityCommandVisibility ReadVisibility(XmlReader reader)
        {
            switch (reader.GetAttribute("internal"))
            {
                case "1": return SerendipityCommandVisibility.Internal;
                default: return SerendipityCommandVisibility.External;
            }
        }

        protected static bool ReadDevDebug(XmlReader reader)
        {
            switch (reader.GetAttribute("devdebug"))
            {
                case "1": return true;
                default: return false;
            }
        }

        /// <summary>
        /// Always assigns the out value. It is None when the attribute is missing or unrecognised,
        /// and the return value tells the caller whether that None came from the file.
        /// </summary>
        protected static bool ReadStorageType(XmlReader reader, out SerendipityCommandParameterStorageType storageType)
        {
            bool storageTypeRead = false;

            switch (reader.GetAttribute("storage_type"))
            {
                case "current_settings": storageTypeRead = true; storageType = SerendipityCommandParameterStorageType.CurrentSettings; break;
                case "preset": storageTypeRead = true; storageType = SerendipityCommandParameterStorageType.Preset; break;
                case "global": storageTypeRead = true; storageType = SerendipityCommandParameterStorageType.Global; break;
                case "none": storageTypeRead = true; storageType = SerendipityCommandParameterStorageType.None; break;
                default: storageTypeRead = false; storageType = SerendipityCommandParameterStorageType.None; break;
            }

            return storageTypeRead;
        }

        /// <summary>
        /// Only "1" counts as true, so "true" or "yes" read as false.
        /// </summary>
        protected static bool ReadPowerOnToDefault(XmlReader reader)
        {
            switch (reader.GetAttribute("power_on_to_default"))
            {
                case "1": return true;
                default: return false;
            }
        }

        protected static bool ReadEventSource(XmlReader reader)
        {
            switch (reader.GetAttribute("event_source"))
            {
                case "1": return true;
                default: return false;
            }
        }

        /// <summary>
        /// A missing or unknown rw_mode is treated as read_write.
        /// </summary>
        protected static SerendipityCommandReadWriteMode ReadReadWriteMode(XmlReader reader)
        {
            switch (reader.GetAttribute("rw_mode"))
            {
                case "read_write": return SerendipityCommandReadWriteMode.ReadWrite;
                case "read_only": return SerendipityCommandReadWriteMode.ReadOnly;
                case "write_only": return SerendipityCommandReadWriteMode.WriteOnly;
                default: return SerendipityCommandReadWriteMode.ReadWrite;
            }
        }
        /// <summary>
        /// The attributes used depend on the value type read earlier. Float reads resolution, min
        /// and max; Integer and Sequence read min and max; the string types read max_string_length.
        /// Boolean, List and Void get no system limits.
        /// </summary>
        protected ISerendipityCommandSystemLimits ReadSystemLimits(XmlReader reader, SerendipityCommandArgumentType valueType)
        {
            switch (valueType)
            {
                case SerendipityCommandArgumentType.Float:
                    return new SerendipityCommandFloatSystemLimits(
                        InvariantCultureFormat.ParseFloat(reader.GetAttribute("resolution")),
                        InvariantCultureFormat.ParseFloat(reader.GetAttribute("min")),
                        InvariantCultureFormat.ParseFloat(reader.GetAttribute("max")));
                case SerendipityCommandArgumentType.Integer:
                case SerendipityCommandArgumentType.Sequence:
                    return new SerendipityCommandIntSystemLimits(
                        InvariantCultureFormat.ParseInt(reader.GetAttribute("min")),
                        InvariantCultureFormat.ParseInt(reader.GetAttribute("max")));
                case SerendipityCommandArgumentType.String:
                case SerendipityCommandArgumentType.UserString:
                    return new SerendipityCommandStringSystemLimits(InvariantCultureFormat.ParseInt(reader.GetAttribute("max_string_length")));
                default:
                    // Boolean, list, or Void
                    return null;
            }
        }

        /// <summary>
        /// The min_umax attribute goes to the constructor's first argument and max_umin to its
        /// second. Unlike system limits, Sequence and the string types get no user limits here.
        /// </summary>
        protected ISerendipityCommandUserLimits ReadUserLimits(XmlReader reader, SerendipityCommandArgumentType valueType)
        {
            switch (valueType)
            {
                case SerendipityCommandArgumentType.Float:
                    return new SerendipityCommandFloatUserLimits(
                        InvariantCultureFormat.ParseFloat(reader.GetAttribute("min_umax")),
                        InvariantCultureFormat.ParseFloat(reader.GetAttribute("max_umin")));
                case SerendipityCommandArgumentType.Integer:
                    return new SerendipityCommandIntUserLimits(
                        InvariantCultureFormat.ParseInt(reader.GetAttribute("min_umax")),
                        InvariantCultureFormat.ParseInt(reader.GetAttribute("max_umin")));
                default:
                    // Boolean, list, Sequence, String, or Void
                    return null;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no pchan children. Each type string is
        /// converted by PhysicalChannel.PCTypeFromString.
        /// </summary>
        protected List<PhysicalChannelType> ReadPChans(XmlReader reader)
        {
            List<PhysicalChannelType> pTypes = null;
            if (reader.ReadToDescendant("pchan"))
            {
                pTypes = new List<PhysicalChannelType>();
                do
                {
                    pTypes.Add(PhysicalChannel.PCTypeFromString(reader.GetAttribute("type")));
                } while (reader.ReadToNextSibling("pchan"));
            }
            return pTypes;
        }
        /// <summary>
        /// Same pattern as ReadPChans for vchan children, converting each type through
        /// VCTypeFromString.
        /// </summary>
        protected List<VirtualChannelType> ReadVChans(XmlReader reader)
        {
            List<VirtualChannelType> vTypes = null;
            if (reader.ReadToDescendant("vchan"))
            {
                vTypes = new List<VirtualChannelType>();
                do
                {
                    vTypes.Add(VCTypeFromString(reader.GetAttribute("type")));
                } while (reader.ReadToNextSibling("vchan"));
            }
            return vTypes;
        }

        /// <summary>
        /// Public so that other code can convert type strings the same way. A null or unknown
        /// string maps to Mono.
        /// </summary>
        public static VirtualChannelType VCTypeFromString(string vcTypeString)
        {
            switch (vcTypeString)
            {
                case "mono": return VirtualChannelType.Mono;
                case "stereo": return VirtualChannelType.Stereo;
                case "crossover": return VirtualChannelType.Crossover;
                case "stereo_crossover": return VirtualChannelType.StereoCrossover;
                case "control": return VirtualChannelType.Control;
                case "control_array": return VirtualChannelType.ControlArray;
                default: return VirtualChannelType.Mono;
            }
        }

        /// <summary>
        /// Index elements whose extent does not parse are skipped. For example, extents "4" and "x"
        /// give the list [4]. The list is null only when there are no index elements at all.
        /// </summary>
        protected List<int> ReadIndices(XmlReader reader)
        {
            List<int> xIndices = null;
            if (reader.ReadToDescendant("index"))
            {
                xIndices = new List<int>();
                int extent;
                do
                {
                    if (InvariantCultureFormat.TryParseInt(reader.GetAttribute("extent"), out extent))
                        xIndices.Add(extent);
                } while (reader.ReadToNextSibling("index"));
            }
            return xIndices;
        }

        /// <summary>
        /// Always returns a list, which is empty when there are no list_value children. When
        /// several entries are flagged default="1", the last one wins, and when none are flagged,
        /// the default is the empty string.
        /// </summary>
        protected List<SerendipityCommandListValue> ReadListValues(XmlReader reader, out string defaultValue)
        {
            List<SerendipityCommandListValue> listValues = new List<SerendipityCommandListValue>();
            defaultValue = "";
            if (reader.ReadToDescendant("list_value"))
            {
                do
                {
                    listValues.Add(new SerendipityCommandListValue(reader.GetAttribute("value"), reader.GetAttribute("desc")));
                    // No need to convert since we know it was read as a string...
                    if (reader.GetAttribute("default") == "1")
                        defaultValue = reader.GetAttribute("value");

                } while (reader.ReadToNextSibling("list_value"));
            }
            return listValues;
        }
        /// <summary>
        /// Parses the value attribute according to the type. Any other type, including List,
        /// returns the raw attribute string, which is null when the attribute is missing.
        /// </summary>
        protected object ReadDefaultValue(XmlReader reader, SerendipityCommandArgumentType valueType)
        {
            string strval = reader.GetAttribute("value");
            switch (valueType)
            {
                case SerendipityCommandArgumentType.Boolean:
                    return MiscUtil.BoolFromString(strval);
                case SerendipityCommandArgumentType.Float:
                    return InvariantCultureFormat.ParseFloat(strval);
                case SerendipityCommandArgumentType.Integer:
                case SerendipityCommandArgumentType.Sequence:
                    return InvariantCultureFormat.ParseInt(strval);
                default: // String, UserString
                    return strval;
            }
        }

        #region IEnumerable<SerendipityCommandParameter> Members

        /// <summary>
        /// Enumerates the stored parameters, including linked ones. Dictionary does not guarantee
        /// any order.
        /// </summary>
        public IEnumerator<SerendipityCommandParameter> GetEnumerator()
        {
            return commandParameters.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator yields the same values as the generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return commandParameters.Values.GetEnumerator();
        }

        #endregion

        #endregion
    }
}
