using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A chain of devices and its design: channels and groups (through ChannelManager; the
    /// Instant Designer works on InstantDesignerChannelManager), presets and events. Its own
    /// attributes are the global and device parameters. A changed attribute is sent to the
    /// devices as its command; a changed "name" renames the channel or group.
    /// </summary>
    public class DeviceChain : DocumentImpl
    {
        private static readonly ChannelDisplayFlags[] sections = { ChannelDisplayFlags.Inputs, ChannelDisplayFlags.Outputs, ChannelDisplayFlags.Submix,
            ChannelDisplayFlags.LogicInputs, ChannelDisplayFlags.LogicOutputs, ChannelDisplayFlags.RemoteControls, ChannelDisplayFlags.TouchControls };
        private static readonly string[] sectionNames = { "Inputs", "Outputs", "Submixes", "Logic Inputs", "Logic Outputs", "Remote Controls", "Touch Controls" };

        /// <summary>
        /// Which parts of the design the views show; all at first.
        /// </summary>
        public ChannelDisplayFlags ChannelDisplayFlags = ChannelDisplayFlags.Groups | ChannelDisplayFlags.Inputs | ChannelDisplayFlags.Outputs | ChannelDisplayFlags.Submix
            | ChannelDisplayFlags.LogicInputs | ChannelDisplayFlags.LogicOutputs | ChannelDisplayFlags.RemoteControls | ChannelDisplayFlags.TouchControls;

        private ChannelManager channelManager;
        private InstantDesignerChannelManager instantDesignerChannelManager;
        private List<SerendipityDevice> devices = new List<SerendipityDevice>();
        private PresetCollection presets = new PresetCollection();
        private EventCollection events = new EventCollection();
        private List<IChannel> channelDisplayList = new List<IChannel>();
        private CommPortImpl commPort;
        private SerendipityCommandParser parser = new SerendipityCommandParser();
        private ViewMeterRegistry viewMeterRegistry = new ViewMeterRegistry();
        private System.Windows.Forms.Timer meterTimer = new System.Windows.Forms.Timer();
        private List<(IAttributeStore Channel, string Meter)>[] metersAsked = new List<(IAttributeStore Channel, string Meter)>[256];
        private int meterRequest;
        private MatrixDataSource matrix = new MatrixDataSource();
        private PresetRecorder presetRecorder = new PresetRecorder();

        public DeviceChain()
        {
            presetRecorder.DeviceChain = this;
            presetRecorder.RegisterForUndo(AttributeStore);
            foreach (SerendipityCommandParameter scp in SerendipityCommandParameters.Instance)
            {
                if (scp.ChannelType == SerendipityCommandChannelType.Global || scp.ChannelType == SerendipityCommandChannelType.Device)
                    ChannelBase.AddParameterAttributes(AttributeStore, scp, null);
            }
            AttributeStore.AttributeChanged += ChannelAttributeChanged;
            matrix.CrosspointAttributeChanged += ChannelAttributeChanged;
            matrix.CrosspointAttributeChanged += presetRecorder.UndoUpdate;
            matrix.CrosspointAttributeChanged += delegate { SendNotify(NotificationMessage.MatrixInvalidate, DocViewNotification.EmptyParameters); };
            DisplayName = "Device Chain";
            channelManager = new ChannelManager(this);
            channelManager.Init(new List<IChannel>(), new List<IChannel>(), devices, this);
            instantDesignerChannelManager = new InstantDesignerChannelManager(this);
            instantDesignerChannelManager.Init(new List<IChannel>(), new List<IChannel>(), new List<SerendipityDevice>(), this);
            meterTimer.Tick += delegate { RequestMeters(); };
        }

        /// <summary>
        /// The meters the chain's views show, which the chain asks the devices for while online.
        /// </summary>
        public ViewMeterRegistry ViewMeterRegistry
        {
            get { return viewMeterRegistry; }
        }

        /// <summary>
        /// The recorder starts with the current PresetRecorderStoreOnlyFinalParameterValues option.
        /// </summary>
        public override void Create(DocumentTemplate template, IDocument parent, DocViewFactory factory)
        {
            base.Create(template, parent, factory);
            presetRecorder.StoreOnlyFinalParameterValues = (bool)factory.Root.AttributeStore.GetValue("PresetRecorderStoreOnlyFinalParameterValues");
        }

        /// <summary>
        /// Every notification reaching the chain goes to its preset recorder.
        /// </summary>
        public PresetRecorder PresetRecorder
        {
            get { return presetRecorder; }
        }

        public ChannelManager ChannelManager
        {
            get { return channelManager; }
        }

        public InstantDesignerChannelManager InstantDesignerChannelManager
        {
            get { return instantDesignerChannelManager; }
        }

        public List<SerendipityDevice> Devices
        {
            get { return devices; }
        }

        /// <summary>
        /// The crosspoints of the live design's channels and groups.
        /// </summary>
        public MatrixDataSource Matrix
        {
            get { return matrix; }
        }

        public PresetCollection Presets
        {
            get { return presets; }
        }

        public EventCollection Events
        {
            get { return events; }
        }

        /// <summary>
        /// What RebuildChannelDisplayList last made.
        /// </summary>
        public List<IChannel> ChannelDisplayList
        {
            get { return channelDisplayList; }
        }

        /// <summary>
        /// Lists, as the display flags ask: each group followed by its channels, then for each
        /// part (inputs, outputs, submixes, logic inputs, logic outputs, remote and touch
        /// controls) a NullChannelGroup heading followed by its channels that are in no listed
        /// group, in the order they were added.
        /// </summary>
        public void RebuildChannelDisplayList()
        {
            channelDisplayList.Clear();
            bool showGroups = IsChannelDisplayFlagSet(ChannelDisplayFlags, ChannelDisplayFlags.Groups);
            List<VirtualChannel> grouped = new List<VirtualChannel>();
            foreach (VirtualChannelGroup group in (showGroups ? channelManager.ChannelGroups : new List<IChannel>()))
            {
                channelDisplayList.Add(group);
                channelDisplayList.AddRange(group.Channels.Cast<IChannel>());
                grouped.AddRange(group.Channels);
            }
            for (int i = 0; i < sections.Length; i++)
            {
                if (!IsChannelDisplayFlagSet(ChannelDisplayFlags, sections[i]))
                    continue;
                channelDisplayList.Add(new NullChannelGroup(sectionNames[i]));
                channelDisplayList.AddRange(channelManager.Channels.Cast<VirtualChannel>().Where(vc => Section(vc) == sections[i] && !grouped.Contains(vc)).Cast<IChannel>());
            }
        }

        private static ChannelDisplayFlags Section(VirtualChannel vc)
        {
            if (PhysicalChannel.IsLogicInput(vc.PhysicalChannelType))
                return ChannelDisplayFlags.LogicInputs;
            if (PhysicalChannel.IsLogicOutput(vc.PhysicalChannelType))
                return ChannelDisplayFlags.LogicOutputs;
            if (PhysicalChannel.IsRemoteControl(vc.PhysicalChannelType))
                return ChannelDisplayFlags.RemoteControls;
            if (PhysicalChannel.IsTouchControl(vc.PhysicalChannelType))
                return ChannelDisplayFlags.TouchControls;
            if (vc.SignalDirection == SignalDirection.Submix)
                return ChannelDisplayFlags.Submix;
            return vc.SignalDirection == SignalDirection.Output ? ChannelDisplayFlags.Outputs : ChannelDisplayFlags.Inputs;
        }

        public static bool IsChannelDisplayFlagSet(ChannelDisplayFlags flags, ChannelDisplayFlags flag)
        {
            return (flags & flag) == flag;
        }

        public static void SetChannelDisplayFlag(ref ChannelDisplayFlags flags, ChannelDisplayFlags flag, bool set)
        {
            flags = set ? flags | flag : flags & ~flag;
        }

        /// <summary>
        /// The link to the devices, a child document; null until the chain is connected.
        /// </summary>
        public CommPortImpl CommPort
        {
            get { return commPort; }
        }

        /// <summary>
        /// Links the chain to its devices over a serial port or, for an address, the network, in
        /// place of any earlier link, and opens it.
        /// </summary>
        public void Connect(CommandLineConnectParser connect)
        {
            CloseLink();
            commPort = (CommPortImpl)factory.CreateDocument(connect.IsSerial ? "RS232CommPort" : "NetworkCommPort", this);
            if (connect.IsSerial)
            {
                commPort.AttributeStore.SetValue("PortName", connect.SerialPort);
                commPort.AttributeStore.SetValue("BaudRate", connect.BaudRate);
                commPort.AttributeStore.SetValue("FlowControl", connect.FlowControl);
                ((RS232CommPort)commPort).SetFlushDataOnNextConnect();
            }
            else
            {
                commPort.AttributeStore.SetValue("Address", connect.Address);
            }
            commPort.ApplySettings();
            commPort.ReceivedCommand += delegate(ICommPort sender, string command, CommPortControl control)
            {
                factory.InvokeTarget.BeginInvoke(new Action<string>(ApplyDeviceCommand), command);
            };
            commPort.AttributeStore.AttributeChanged += delegate(IAttributeStore store, IAttribute att, bool isDeviceUpdate)
            {
                if (att.Name == "Online")
                    factory.InvokeTarget.BeginInvoke(new Action<bool, string>(OnlineChanged), (bool)att.Value.PrimitiveValue, (string)store.GetValue("SettingsText"));
            };
            commPort.ReceivedMeterData += delegate(ICommPort sender, byte[] data, int length) { ApplyMeterData(data); };
            meterTimer.Interval = commPort.MeterPeriod;
            StartTransports(true);
        }

        /// <summary>
        /// Closes the chain's comm port, if it has one, and drops it.
        /// </summary>
        private void CloseLink()
        {
            if (commPort != null)
            {
                commPort.StartTransport(false);
                factory.DestroyDocument(commPort);
                commPort = null;
            }
        }

        /// <summary>
        /// Opens or closes the chain's comm port, if it has one.
        /// </summary>
        public void StartTransports(bool start)
        {
            if (commPort != null)
                commPort.StartTransport(start);
        }

        /// <summary>
        /// On going online the design is sent to the devices; both changes are announced with the
        /// settings of the port that changed.
        /// </summary>
        private void OnlineChanged(bool online, string settings)
        {
            meterTimer.Enabled = online;
            if (online)
                SendDesign();
            SendNotify(NotificationMessage.DeviceChainOnlineStatus, new object[] { this, online });
            SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage(
                (online ? "Online: " : "Offline: ") + settings) });
        }

        /// <summary>
        /// Sends the whole design: the channels and groups, every value that is not read-only or
        /// write-only, the presets and events.
        /// </summary>
        public void SendDesign()
        {
            foreach (VirtualChannel vc in channelManager.Channels)
                SendCommand(ChannelManager.DefineCommand(vc));
            foreach (VirtualChannelGroup group in channelManager.ChannelGroups)
            {
                SendCommand(CommandText("vcgdef", group.Name));
                foreach (VirtualChannel vc in group.Channels)
                    SendCommand(CommandText("vcgadd", group.Name, vc.Name));
            }
            foreach (IAttributeStore store in DeviceStores)
            {
                foreach (string name in store)
                {
                    IAttribute att = store[name];
                    if (att.DeviceCommand != null && !att.IsFlagSet(AttributeFlag.DoNotSend) && !att.ReadOnly && !att.WriteOnly)
                        SendCommand(att.GenerateDeviceCommandString());
                }
            }
            SendAllPresets();
            foreach (SerendipityEvent evt in events)
                SendCommand(evt.CommandString);
        }

        /// <summary>
        /// Takes a value the devices report (a val line) into the chain, channel or group
        /// attribute it names; other lines are left to the console.
        /// </summary>
        internal void ApplyDeviceCommand(string line)
        {
            SerendipityCommand command = new SerendipityCommand();
            if (parser.Parse(line, null, command) != ParseResult.Success || command.Action != SerendipityCommandAction.Val)
                return;
            SerendipityCommandParameter scp = SerendipityCommandParameters.Instance.GetParameter(command.CommandName);
            int channelCount = scp.ChannelCount;
            List<int> indices = new List<int>();
            for (int i = channelCount; i < command.Tokens.Count - 1; i++)
                indices.Add(InvariantCultureFormat.ParseInt(command.Tokens[i].Value));
            IAttributeStore store = DeviceStore(command.Tokens.Take(channelCount).Select(token => token.Value).ToList());
            if (store != null)
                store.SetDeviceValue(SerendipityCommand.AttributeNameFromCommand(command.CommandName, command.Limit, indices), command.Tokens[command.Tokens.Count - 1].Value);
        }

        /// <summary>
        /// With meters enabled, asks the devices for the meters the views show, as request n (0..255):
        /// mtrreq n "channel" "meter" "channel" "meter" ... (not shown in the console).
        /// </summary>
        private void RequestMeters()
        {
            List<(IAttributeStore Channel, string Meter)> meters = viewMeterRegistry.MeterSet;
            if (meters.Count == 0 || !(bool)AppView.Application.AttributeStore.GetValue("EnableMeters"))
                return;
            meterRequest = (meterRequest + 1) % metersAsked.Length;
            metersAsked[meterRequest] = meters;
            byte[] line = Encoding.UTF8.GetBytes(CommandText("mtrreq", new object[] { meterRequest }.Concat(meters.SelectMany(m => new object[] { m.Channel.GetValue("name"), m.Meter })).ToArray()) + "\r");
            commPort.SendData(line, 0, line.Length);
        }

        /// <summary>
        /// Meter data (mtr): the request number, then one signed byte in dB per meter asked, in order.
        /// </summary>
        private void ApplyMeterData(byte[] data)
        {
            List<(IAttributeStore Channel, string Meter)> meters = data.Length > 0 ? metersAsked[data[0]] : null;
            if (meters == null || meters.Count != data.Length - 1)
                return;
            for (int i = 0; i < meters.Count; i++)
                viewMeterRegistry.SetMeterValue(meters[i].Channel, meters[i].Meter, (sbyte)data[i + 1]);
            viewMeterRegistry.MetersReceived();
        }

        /// <summary>
        /// The store the named channels address: the chain's own for none, a channel's or group's
        /// for one, a crosspoint's for two.
        /// </summary>
        private IAttributeStore DeviceStore(List<string> channelNames)
        {
            if (channelNames.Count == 0)
                return AttributeStore;
            if (channelNames.Count == 2)
            {
                MatrixCrosspoint crosspoint = matrix[channelNames[0], channelNames[1]];
                return crosspoint == null ? null : crosspoint.AttributeStore;
            }
            IChannel channel = channelManager.LookupChannel(channelNames[0]);
            return channel == null ? null : channel.AttributeStore;
        }

        /// <summary>
        /// The stores whose attributes are device parameters.
        /// </summary>
        private IEnumerable<IAttributeStore> DeviceStores
        {
            get { return new IAttributeStore[] { AttributeStore }.Concat(AllChannels.Select(ch => ch.AttributeStore)).Concat(matrix.Crosspoints.Select(mp => mp.AttributeStore)); }
        }

        /// <summary>
        /// Sends one command line to the devices through the comm port (offline it only reaches
        /// the console); the preset recorder sees each one.
        /// </summary>
        protected internal virtual void SendCommand(string command)
        {
            presetRecorder.RecordCommand(command);
            if (commPort != null)
                commPort.SendCommand(command);
        }

        /// <summary>
        /// A command line: the name (which may hold more bare words), then each argument, text
        /// double quoted and numbers bare.
        /// </summary>
        internal static string CommandText(string name, params object[] args)
        {
            SerendipityCommand command = new SerendipityCommand();
            command.CommandName = name;
            foreach (object arg in args)
            {
                command.Tokens.Add(new SerendipityCommandToken(Convert.ToString(arg, CultureInfo.InvariantCulture),
                    arg is string ? SerendipityCommandArgumentType.UserString : SerendipityCommandArgumentType.Integer));
            }
            return command.CommandString;
        }

        public void SendCommands(string[] commands)
        {
            foreach (string command in commands)
                SendCommand(command);
        }

        /// <summary>
        /// Keeps the matrix's crosspoints with the live design's channels and groups.
        /// </summary>
        protected override void OnNotify(INotification notification)
        {
            presetRecorder.OnNotify(notification);
            object[] p = notification.Parameters;
            switch (notification.Message)
            {
                case NotificationMessage.ChannelAdded:
                case NotificationMessage.ChannelGroupAddedChannel:
                    matrix.CreateCrosspoints(channelManager, true);
                    break;
                case NotificationMessage.ChannelRemoved:
                case NotificationMessage.ChannelGroupRemoved:
                case NotificationMessage.ChannelGroupRemovedChannel:
                    matrix.RemoveCrosspoints(channelManager);
                    break;
                case NotificationMessage.ChannelRenamed:
                case NotificationMessage.ChannelGroupRenamed:
                    if (channelManager.LookupChannel((string)p[0]) == null && channelManager.LookupChannel((string)p[1]) != null)
                        matrix.RenameChannel((string)p[0], (string)p[1]);
                    break;
            }
        }

        private IEnumerable<IChannel> AllChannels
        {
            get { return channelManager.Channels.Concat(channelManager.ChannelGroups); }
        }

        /// <summary>
        /// Sends a changed attribute as its command, unless the change came from the device or
        /// the attribute is not sent. A changed "name" of a channel or group asks the manager to
        /// rename it, and is put back when that is refused. Any change of a channel or group
        /// repaints the matrix, which shows their faders and mutes.
        /// </summary>
        internal void ChannelAttributeChanged(IAttributeStore store, IAttribute att, bool isDeviceUpdate)
        {
            IChannel changed = store == AttributeStore ? null : AllChannels.FirstOrDefault(ch => ch.AttributeStore == store);
            if (changed != null)
                SendNotify(NotificationMessage.MatrixInvalidate, DocViewNotification.EmptyParameters);
            if (isDeviceUpdate || att.IsFlagSet(AttributeFlag.DoNotSend))
                return;
            IChannel channel = att.Name == "name" ? changed : null;
            if (channel == null)
            {
                string command = att.GenerateDeviceCommandString();
                if (command != null)
                    SendCommand(command);
            }
            else if (channel.Name != (string)att.Value.PrimitiveValue && !(channel is VirtualChannelGroup
                ? channelManager.RequestRenameChannelGroup(channel.Name, (string)att.Value.PrimitiveValue)
                : channelManager.RequestRenameChannel(channel.Name, (string)att.Value.PrimitiveValue)))
                store.SetDeviceValue("name", channel.Name);
        }

        /// <summary>
        /// Saves the preset-stored values of the chain, its channels, groups and crosspoints as a full preset
        /// and sends the presets.
        /// </summary>
        public void SaveFullPreset(string presetName)
        {
            StringWriter text = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(text);
            writer.WriteStartElement("parameters");
            foreach (IAttributeStore store in DeviceStores)
            {
                foreach (string name in store)
                {
                    IAttribute att = store[name];
                    SerendipityCommandParameter scp = att.DeviceCommand == null ? null : SerendipityCommandParameters.Instance.GetParameter(att.DeviceCommand.CommandName);
                    if (scp == null || scp.StorageType != SerendipityCommandParameterStorageType.Preset || att.IsFlagSet(AttributeFlag.DoNotSend))
                        continue;
                    SerendipityCommand command = new SerendipityCommand();
                    command.Copy(att.DeviceCommand);
                    command.Tokens.Add(new SerendipityCommandToken(att.Value.ToInvariantString(), scp.ValueType));
                    ProjectSerializer.WritePartialPresetNodeAndAttributesFromCommand(command, writer);
                }
            }
            writer.WriteEndElement();
            writer.Close();
            presets.SavePreset(presetName, PresetType.Full, false, text.ToString());
            SendAllPresets();
        }

        /// <summary>
        /// Sends each preset as presetdef "name" "command;command;...".
        /// </summary>
        public void SendAllPresets()
        {
            foreach (Preset preset in presets)
                SendCommand(CommandText("presetdef", preset.Name, string.Join(";", ProjectSerializer.CommandsFromPresetXml(preset.Xml))));
        }

        /// <summary>
        /// Sets and sends the fader limits of a channel.
        /// </summary>
        public void SendFaderLimits(string channelName, float min, float max)
        {
            IChannel channel = channelManager.LookupChannel(channelName);
            foreach (KeyValuePair<SerendipityCommandLimit, float> limit in new Dictionary<SerendipityCommandLimit, float> { { SerendipityCommandLimit.Min, min }, { SerendipityCommandLimit.Max, max } })
            {
                IAttribute att = channel == null ? null : channel.AttributeStore[SerendipityCommand.AttributeNameFromCommand("fader", limit.Key, null)];
                if (att == null)
                    continue;
                channel.AttributeStore.SetDeviceValue(att.Name, limit.Value);
                SendCommand(att.GenerateDeviceCommandString());
            }
        }

        public void SendRemoveEvent(string eventName)
        {
            events.RemoveEvent(eventName);
            SendCommand(CommandText("evtundef", eventName));
        }

        /// <summary>
        /// Online, has the devices drop the design (groups, channels, events), then closes and drops
        /// the link once they have answered what was sent.
        /// </summary>
        public void UndefineDesign()
        {
            if (commPort == null || !commPort.Online)
                return;
            SendCommands(channelManager.ChannelGroups.Select(group => CommandText("vcgundef", group.Name)).Concat(channelManager.Channels.Select(vc => CommandText("vcundef", vc.Name)))
                .Concat(events.Select(evt => CommandText("evtundef", evt.Name))).ToArray());
            commPort.WaitForAnswers();
            CloseLink();
        }

        /// <summary>
        /// The connect argument (an address or a serial port) of the device the chain was connected
        /// to or the Instant Designer sends its design to; null to work offline.
        /// </summary>
        public string DesignDevice;

        /// <summary>
        /// Makes a wizard's design this chain's: its devices, channels and groups, mapped to the
        /// devices, with their system events; the discarded channels are removed. The channels are
        /// announced as added; with a device chosen the chain connects, and going online sends the design.
        /// With a device chosen, the devices first drop the old design (UndefineDesign), so the
        /// changes made here reach them only as the new design.
        /// </summary>
        public void FinalizeConfiguration(IChannelManager design, List<IChannel> discarded)
        {
            if (DesignDevice != null)
                UndefineDesign();
            List<SerendipityDevice> chosen = design.Devices.Cast<SerendipityDevice>().ToList();
            devices.Clear();
            devices.AddRange(chosen);
            channelManager.Init(design.Channels, design.ChannelGroups, devices, this);
            discarded.ForEach(channel => channelManager.RequestRemoveChannel(channel.Name));
            channelManager.MapChannelsToDevices();
            IChannel last = design.Channels.LastOrDefault();
            foreach (IChannel channel in design.Channels)
                SendNotify(NotificationMessage.ChannelAdded, new object[] { channel, channel == last });
            EventGenerator.GenerateSystemEvents(this);
            if (DesignDevice != null)
                Connect(new CommandLineConnectParser(DesignDevice));
        }
    }
}
