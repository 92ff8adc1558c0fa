/*
 * Works on the collections handed to Init and changes them in place. Every request either checks
 * its input and makes the change, or returns false and changes nothing. Changes are always
 * announced through the owner's notifications, but they are sent as text commands only when the
 * manager is live. Adding channels builds their names, checks microphone-array and per-kind
 * capacity, places each channel on a free physical channel, and then defines, announces and groups
 * the channels. Device operations keep bus IDs numbered 1 to n in list order. MapChannelsToDevices
 * and ChannelsNotFitting share the same packing in Places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The channels, groups and devices of a device chain with their rules: names are unique over
    /// channels, groups and events and never empty; a refused request changes nothing; channels
    /// fit the capacity of the devices (stereo takes two physical channels) and are mapped onto
    /// them in bus order. Changes are announced to the chain's views and sent to the devices.
    /// </summary>
    public class ChannelManager : IChannelManager
    {
        /// <summary>
        /// Indexed by the integer value of VirtualChannelType in DefineCommand, so this order must
        /// follow that enum's order.
        /// </summary>
        private static readonly string[] vcWords = { "mono", "stereo", "crossover", "stereo_crossover", "control", "control_array" };

        private DeviceChain owner;
        private bool live;
        private ICollection<IChannel> channels;
        private ICollection<IChannel> groups;
        private IList<SerendipityDevice> devices;
        private DeviceChain originalDeviceChain;
        private int microphoneArrayCount;

        public ChannelManager(DeviceChain owner)
            : this(owner, true)
        {
        }

        /// <summary>
        /// A manager that is not live neither maps channels as they are added nor sends to the
        /// devices.
        /// </summary>
        protected ChannelManager(DeviceChain owner, bool live)
        {
            this.owner = owner;
            this.live = live;
        }

        public void Init(ICollection<IChannel> channels, ICollection<IChannel> groups, IList<SerendipityDevice> devices, DeviceChain originalDeviceChain)
        {
            this.channels = channels;
            this.groups = groups;
            this.devices = devices;
            this.originalDeviceChain = originalDeviceChain;
            // Existing channels and groups are attached before the matrix is rebuilt, and only a
            // live manager clears and recreates the crosspoints.
            foreach (IChannel channel in channels.Concat(groups))
                Attach(channel, true);
            UpdateCLinkMicrophoneCounts();
            if (live)
            {
                owner.Matrix.Clear();
                owner.Matrix.CreateCrosspoints(this, false);
            }
        }

        /// <summary>
        /// The devices' capacity for a kind of channel, which adding channels is checked against.
        /// </summary>
        protected virtual int Capacity(PhysicalChannelType pcType)
        {
            return DeviceChannelCount(pcType);
        }

        /// <summary>
        /// The devices that ConferenceLink units (codecs, microphone arrays) are counted against.
        /// </summary>
        protected virtual int UnitCount
        {
            get { return devices.Count; }
        }

        private void Attach(IChannel channel, bool attach)
        {
            if (!live)
                return;
            // The handler is removed before it is added, so attaching a store that is already
            // attached leaves a single subscription.
            channel.AttributeStore.AttributeChanged -= owner.ChannelAttributeChanged;
            owner.PresetRecorder.UnregisterForUndo(channel.AttributeStore);
            if (attach)
            {
                channel.AttributeStore.AttributeChanged += owner.ChannelAttributeChanged;
                owner.PresetRecorder.RegisterForUndo(channel.AttributeStore);
            }
        }

        /// <summary>
        /// vcdef "name" vc_type pc_type bus_id index.
        /// </summary>
        internal static string DefineCommand(VirtualChannel vc)
        {
            // The physical type's enum name gets an underscore before each capital that follows a
            // lowercase letter and is then lowercased, so AnalogLocalPhoneCheck becomes
            // analog_local_phone_check.
            return string.Format("{0} {1} {2} {3} {4}", DeviceChain.CommandText("vcdef", vc.Name), vcWords[(int)vc.VirtualChannelType],
                Regex.Replace(vc.PhysicalChannelType.ToString(), "(?<=[a-z])([A-Z])", "_$1").ToLowerInvariant(), vc.BusID, vc.PhysicalChannelIndex);
        }

        private void Send(string command)
        {
            // When not live, commands are dropped, while notifications still go out through
            // Notify.
            if (live)
                owner.SendCommand(command);
        }

        private void Notify(NotificationMessage message, params object[] parameters)
        {
            owner.SendNotify(message, parameters);
        }

        private static IChannel Find(IEnumerable<IChannel> list, string name)
        {
            foreach (IChannel channel in list)
            {
                // Names are compared exactly and case-sensitively, and the first match wins.
                if (channel.Name == name)
                    return channel;
            }
            return null;
        }

        private static PhysicalChannelType SlotType(PhysicalChannelType pcType)
        {
            // Reserved channels are counted and placed as Analog, so they share the analog input
            // slots.
            return pcType == PhysicalChannelType.Reserved ? PhysicalChannelType.Analog : pcType;
        }

        private static bool IsEmpty(string name)
        {
            // A name made only of whitespace counts as empty.
            return name == null || name.Trim() == string.Empty;
        }

        public bool NameIsUnique(string name)
        {
            // One name space covers channels, groups and the owner's events.
            return !ChannelsContains(name) && !GroupsContains(name) && !EventsContains(name);
        }

        public bool ChannelsContains(string name)
        {
            return Find(channels, name) != null;
        }

        public bool ChannelsContains(IEnumerable<PhysicalChannelType> pcTypes, IEnumerable<VirtualChannelType> vcTypes)
        {
            // Every channel is cast to VirtualChannel, here and in the other queries over
            // channels.
            return channels.Cast<VirtualChannel>().Any(vc => pcTypes.Contains(vc.PhysicalChannelType) && vcTypes.Contains(vc.VirtualChannelType));
        }

        public bool GroupsContains(string name)
        {
            return Find(groups, name) != null;
        }

        public bool EventsContains(string name)
        {
            return owner.Events.Any(evt => evt.Name == name);
        }

        public bool EventsContainsMatch(SerendipityEvent evt)
        {
            return owner.Events.Any(other => other.Matches(evt));
        }

        /// <summary>
        /// A channel or a group.
        /// </summary>
        public IChannel LookupChannel(string name)
        {
            return Find(channels, name) ?? Find(groups, name);
        }

        public IChannel LookupChannelByPhysicalChannel(PhysicalChannelType pcType, int globalIndex)
        {
            return channels.Cast<VirtualChannel>().FirstOrDefault(vc => vc.PhysicalChannelType == pcType && vc.PhysicalChannelIndex == globalIndex);
        }

        public bool RequestAddChannel(VirtualChannelDefinition vcDef, int count)
        {
            return AddChannels(new VirtualChannelDefinition[] { vcDef }, count, null);
        }

        public bool RequestAddCompositeChannels(VirtualChannelDefinition[] vcDefs, int count, string compositeDeviceNameBase)
        {
            return AddChannels(vcDefs, count, compositeDeviceNameBase);
        }

        /// <summary>
        /// Each of count units gets the lowest number n that leaves all its names free: "Name n",
        /// then " Suffix", then " In" or " Out" for a definition with two physical kinds.
        /// </summary>
        private static string ChannelName(VirtualChannelDefinition def, int n, int side)
        {
            // Name "Mic" with no suffix and n=3 gives "Mic 3". Name "Codec" with suffix "A" and
            // two physical types gives "Codec 1 A In" and "Codec 1 A Out".
            string name = def.Name + " " + n + (def.Suffix == string.Empty ? string.Empty : " " + def.Suffix);
            return def.PhysicalChannelTypes.Length == 2 ? name + (side == 0 ? " In" : " Out") : name;
        }

        private static SignalDirection Direction(VirtualChannelDefinition def, int side)
        {
            // For a two-sided definition the side decides the direction: side 0 is input and side
            // 1 is output. Otherwise the physical type decides.
            PhysicalChannelType pcType = def.PhysicalChannelTypes[side];
            if (def.PhysicalChannelTypes.Length == 2)
                return side == 0 ? SignalDirection.Input : SignalDirection.Output;
            if (PhysicalChannel.IsSubmix(pcType))
                return SignalDirection.Submix;
            if (PhysicalChannel.IsOutput(pcType) || PhysicalChannel.IsLogicOutput(pcType))
                return SignalDirection.Output;
            return SignalDirection.Input;
        }

        private bool AddChannels(VirtualChannelDefinition[] defs, int count, string compositeBase)
        {
            List<VirtualChannel> added = new List<VirtualChannel>();
            List<VirtualChannelDefinition> addedDefs = new List<VirtualChannelDefinition>();
            for (int i = 0; i < count; i++)
            {
                int n = 1;
                // n grows until every name of every definition for this unit is free, both in the
                // manager and among channels already built in this call. With "Mic 1" and "Mic 3"
                // taken and count 2, the units get 2 and 4.
                while (defs.Any(def => Enumerable.Range(0, def.PhysicalChannelTypes.Length).Any(side =>
                    !NameIsUnique(ChannelName(def, n, side)) || added.Exists(vc => vc.Name == ChannelName(def, n, side)))))
                    n++;
                foreach (VirtualChannelDefinition def in defs)
                {
                    for (int side = 0; side < def.PhysicalChannelTypes.Length; side++)
                    {
                        VirtualChannel vc = new VirtualChannel(ChannelName(def, n, side), def.VirtualChannelType, def.PhysicalChannelTypes[side],
                            def.SignalClass, def.SignalInput, def.SignalOutput, Direction(def, side));
                        // All channels of one unit share the composite name base + n, which
                        // ArrayCount uses to count one array per unit.
                        vc.CompositeDevice = compositeBase == null ? string.Empty : compositeBase + " " + n;
                        if (def.PhysicalChannelTypes.Length == 2)
                            vc.ComplementName = ChannelName(def, n, 1 - side);
                        added.Add(vc);
                        addedDefs.Add(def);
                    }
                }
            }
            // These checks run before anything changes: a count of zero, or more microphone arrays
            // than MaxCLinkMics, refuses the whole batch.
            if (added.Count == 0 || MicrophoneArrayCount + ArrayCount(added) > MaxCLinkMics)
                return false;
            // For each slot kind, existing slots plus new slots must fit Capacity. With capacity
            // 12 and 10 slots used, one 2-slot stereo channel fits but two do not.
            foreach (IGrouping<PhysicalChannelType, VirtualChannel> kind in added.Where(vc => !vc.IsMicrophoneArray).GroupBy(vc => SlotType(vc.PhysicalChannelType)))
            {
                if (ChannelCount(kind.Key) + kind.Sum(vc => vc.Slots) > Capacity(kind.Key))
                    return false;
            }
            added.ForEach(channels.Add);
            // All stops at the first channel that cannot be placed. The batch is then removed
            // again, before anything is sent or announced.
            if (live && !added.Where(vc => !vc.IsMicrophoneArray).All(Place))
            {
                added.ForEach(vc => channels.Remove(vc));
                return false;
            }
            UpdateCLinkMicrophoneCounts();
            foreach (VirtualChannel vc in added)
            {
                Attach(vc, true);
                Send(DefineCommand(vc));
            }
            // Only the last ChannelAdded of the batch carries true, and only when live.
            for (int i = 0; i < added.Count; i++)
                Notify(NotificationMessage.ChannelAdded, added[i], live && i == added.Count - 1);
            for (int i = 0; i < added.Count; i++)
            {
                // Groups named by a definition are created when first needed, with no channels,
                // and then each channel of the batch is added to them.
                foreach (VirtualChannelGroupDefinition groupDef in addedDefs[i].ChannelGroups ?? new List<VirtualChannelGroupDefinition>())
                {
                    if (!GroupsContains(groupDef.Name))
                        RequestAddChannelGroup(groupDef.Name, groupDef.Expanded, null);
                    RequestAddChannelToGroup(groupDef.Name, added[i].Name, i == added.Count - 1);
                }
            }
            return true;
        }

        /// <summary>
        /// The channel is taken out of its groups too. ChannelRemoved carries the name, the
        /// channel, whether the live chain changed and, at [3], whether it is the wizard's change.
        /// </summary>
        public bool RequestRemoveChannel(string name)
        {
            VirtualChannel vc = Find(channels, name) as VirtualChannel;
            if (vc == null)
                return false;
            // The channel is removed from every group before it leaves the channel list.
            foreach (VirtualChannelGroup group in groups)
                group.Channels.Remove(vc);
            channels.Remove(vc);
            Attach(vc, false);
            UpdateCLinkMicrophoneCounts();
            Send(DeviceChain.CommandText("vcundef", name));
            // The parameters are the name, the channel, live and !live, the last being the flag
            // the summary places at [3].
            Notify(NotificationMessage.ChannelRemoved, name, vc, live, !live);
            return true;
        }

        public bool RequestRenameChannel(string oldName, string newName)
        {
            return Rename(channels, oldName, newName, NotificationMessage.ChannelRenamed, "vcrename");
        }

        public bool RequestRenameChannelGroup(string oldName, string newName)
        {
            return Rename(groups, oldName, newName, NotificationMessage.ChannelGroupRenamed, "vcgrename");
        }

        private bool Rename(IEnumerable<IChannel> list, string oldName, string newName, NotificationMessage message, string command)
        {
            IChannel channel = Find(list, oldName);
            if (channel == null || IsEmpty(newName) || !NameIsUnique(newName))
                return false;
            channel.Name = newName;
            // Channels whose complement had the old name are pointed at the new name, so in/out
            // pairs stay linked after a rename.
            foreach (VirtualChannel vc in channels)
            {
                if (vc.ComplementName == oldName)
                    vc.ComplementName = newName;
            }
            Send(DeviceChain.CommandText(command, oldName, newName));
            Notify(message, oldName, newName);
            return true;
        }

        public bool RequestAddChannelGroup(string name, bool expanded, List<string> channels)
        {
            if (IsEmpty(name) || !NameIsUnique(name))
                return false;
            VirtualChannelGroup group = new VirtualChannelGroup(name, expanded);
            groups.Add(group);
            Attach(group, true);
            Send(DeviceChain.CommandText("vcgdef", name));
            Notify(NotificationMessage.ChannelGroupAdded, name);
            // Initial channels are added one by one, and a refused channel does not stop the rest.
            for (int i = 0; channels != null && i < channels.Count; i++)
                RequestAddChannelToGroup(name, channels[i], i == channels.Count - 1);
            return true;
        }

        /// <summary>
        /// A group holds channels of one direction, either all audio or all control channels; a
        /// channel that does not fit is announced with ChannelGroupError (group, channel).
        /// </summary>
        public bool RequestAddChannelToGroup(string groupName, string channelName, bool lastChannel)
        {
            VirtualChannelGroup group = Find(groups, groupName) as VirtualChannelGroup;
            VirtualChannel vc = Find(channels, channelName) as VirtualChannel;
            if (group == null || vc == null || group.ContainsChannel(channelName))
                return false;
            VirtualChannel first = group.Channels.FirstOrDefault();
            // The first channel fixes the group's direction and its audio or control kind, and an
            // empty group accepts any channel.
            if (first != null && (first.SignalDirection != vc.SignalDirection || IsControl(first) != IsControl(vc)))
            {
                Notify(NotificationMessage.ChannelGroupError, groupName, channelName);
                return false;
            }
            group.Channels.Add(vc);
            Send(DeviceChain.CommandText("vcgadd", groupName, channelName));
            Notify(NotificationMessage.ChannelGroupAddedChannel, groupName, channelName, lastChannel);
            return true;
        }

        private static bool IsControl(VirtualChannel vc)
        {
            return vc.VirtualChannelType == VirtualChannelType.Control || vc.VirtualChannelType == VirtualChannelType.ControlArray;
        }

        public bool RequestRemoveChannelGroup(string name)
        {
            IChannel group = Find(groups, name);
            if (group == null)
                return false;
            groups.Remove(group);
            Attach(group, false);
            Send(DeviceChain.CommandText("vcgundef", name));
            Notify(NotificationMessage.ChannelGroupRemoved, name);
            return true;
        }

        public bool RequestRemoveChannelFromGroup(string groupName, string channelName, bool lastChannel)
        {
            VirtualChannelGroup group = Find(groups, groupName) as VirtualChannelGroup;
            if (group == null || !group.ContainsChannel(channelName))
                return false;
            // All entries with that name are removed from the group.
            group.Channels.RemoveAll(vc => vc.Name == channelName);
            Send(DeviceChain.CommandText("vcgremove", groupName, channelName));
            Notify(NotificationMessage.ChannelGroupRemovedChannel, groupName, channelName, lastChannel);
            return true;
        }

        /// <summary>
        /// Counts the microphone arrays: the units their channels were added as.
        /// </summary>
        public void UpdateCLinkMicrophoneCounts()
        {
            microphoneArrayCount = ArrayCount(channels.Cast<VirtualChannel>());
        }

        private static int ArrayCount(IEnumerable<VirtualChannel> list)
        {
            // An array without a composite device counts once per channel name. With one, all
            // channels of that unit count once, so a unit "Array 1" with three channels counts 1.
            return list.Where(vc => vc.IsMicrophoneArray).Select(vc => vc.CompositeDevice == string.Empty ? vc.Name : vc.CompositeDevice).Distinct().Count();
        }

        public ICollection<IChannel> Channels
        {
            get { return channels; }
        }

        public ICollection<IChannel> ChannelGroups
        {
            get { return groups; }
        }

        /// <summary>
        /// Chooses devices for the channels: per device the smallest type that takes the inputs
        /// and outputs still needed (else the largest), with a telephone or VoIP card while
        /// lines are still needed.
        /// </summary>
        public void AutoSelectDevices()
        {
            // The device list is rebuilt from nothing, and the need is summed in slots per slot
            // kind.
            devices.Clear();
            Dictionary<PhysicalChannelType, int> need = new Dictionary<PhysicalChannelType, int>();
            foreach (VirtualChannel vc in channels.Cast<VirtualChannel>().Where(vc => !vc.IsMicrophoneArray))
            {
                int used;
                need.TryGetValue(SlotType(vc.PhysicalChannelType), out used);
                need[SlotType(vc.PhysicalChannelType)] = used + vc.Slots;
            }
            int arrays = MicrophoneArrayCount;
            // The loop stops at MaxDevices even if some need remains, and also stops once nothing
            // is needed.
            while (devices.Count < MaxDevices && (arrays > 0 || need.Values.Any(n => n > 0)))
            {
                int inOut = Math.Max(Need(need, PhysicalChannelType.Analog), Need(need, PhysicalChannelType.AnalogOut));
                int phones = Need(need, PhysicalChannelType.AnalogLocalPhoneCheck);
                // The type is the first description whose analog capacity covers the larger of the
                // remaining input and output needs, or the last description when none does.
                SerendipityDevice device = (SerendipityDevice)AddDevice(SerendipityDeviceDescription.Descriptions.FirstOrDefault(desc => desc.Capacity(PhysicalChannelType.Analog) >= inOut)
                    ?? SerendipityDeviceDescription.Descriptions.Last());
                // Two or more phone lines get TEL2, one gets TEL1, and otherwise a SIP need gets
                // VOIP. This overrides the card AddDevice set.
                device.PluginType = phones > 1 ? "TEL2" : phones == 1 ? "TEL1" : Need(need, PhysicalChannelType.SipLocalCheck) > 0 ? "VOIP" : string.Empty;
                // Need is reduced by the new device's capacity for each kind and may go negative,
                // which Any(n > 0) treats as met.
                foreach (PhysicalChannelType pcType in need.Keys.ToList())
                    need[pcType] -= device.Capacity(pcType);
                arrays -= SerendipityDeviceDescription.MicrophoneArrays;
            }
        }

        private static int Need(Dictionary<PhysicalChannelType, int> need, PhysicalChannelType pcType)
        {
            int n;
            need.TryGetValue(pcType, out n);
            return n;
        }

        public List<IDevice> Devices
        {
            // A new list is returned each time, so adding to it does not change the chain,
            // although its devices are the same objects.
            get { return new List<IDevice>(devices); }
        }

        private SerendipityDevice FindDevice(IDevice device)
        {
            // Devices are matched by bus ID, not by reference.
            return devices.FirstOrDefault(d => d.BusID == device.BusID);
        }

        /// <summary>
        /// Adds a device of the given type (and card) at the end of the chain; null when the chain
        /// is full.
        /// </summary>
        public IDevice AddDevice(IDevice devDesc)
        {
            if (devices.Count >= MaxDevices)
                return null;
            // The bus ID is the count plus one, so a new device is always numbered last.
            SerendipityDevice device = new SerendipityDevice(devDesc.DeviceType, devDesc.PluginType, devices.Count + 1);
            devices.Add(device);
            return device;
        }

        public bool AddPlugin(IDevice devDesc, SerendipityPluginCardDescription pluginDesc)
        {
            SerendipityDevice device = FindDevice(devDesc);
            if (device == null || device.PluginType != string.Empty)
                return false;
            device.PluginType = pluginDesc.PluginType;
            return true;
        }

        /// <summary>
        /// Removes the device with the bus ID of the one given, renumbers the devices after it
        /// and returns it; null when there is none.
        /// </summary>
        public IDevice RemoveDevice(IDevice devDesc)
        {
            SerendipityDevice device = FindDevice(devDesc);
            if (device != null)
                devices.Remove(device);
            // Renumbering runs even when nothing was removed, keeping bus IDs 1 to n in list
            // order.
            for (int i = 0; i < devices.Count; i++)
                devices[i].BusID = i + 1;
            return device;
        }

        public bool RemovePlugin(IDevice devDesc)
        {
            SerendipityDevice device = FindDevice(devDesc);
            if (device == null || device.PluginType == string.Empty)
                return false;
            device.PluginType = string.Empty;
            return true;
        }

        public bool IsCompatibleWithDevices(PhysicalChannelType pcType)
        {
            return DeviceChannelCount(pcType) > 0;
        }

        public DeviceChain OriginalDeviceChain
        {
            get { return originalDeviceChain; }
        }

        /// <summary>
        /// Physical channels the design's channels of that kind take (Reserved counts as Analog);
        /// microphone arrays take none.
        /// </summary>
        public int ChannelCount(PhysicalChannelType pcType)
        {
            // Each channel counts its Slots, so a stereo channel adds its two physical channels.
            return channels.Cast<VirtualChannel>().Where(vc => !vc.IsMicrophoneArray && SlotType(vc.PhysicalChannelType) == SlotType(pcType)).Sum(vc => vc.Slots);
        }

        public int DeviceChannelCount(PhysicalChannelType pcType)
        {
            // The capacity is summed over all devices, with Reserved asked as Analog.
            return devices.Sum(d => d.Capacity(SlotType(pcType)));
        }

        public int MicrophoneArrayCount
        {
            get { return microphoneArrayCount; }
        }

        public int DeviceMicrophoneArrayCount
        {
            get { return devices.Count * SerendipityDeviceDescription.MicrophoneArrays; }
        }

        public int HDXCodecCount
        {
            get { return channels.Cast<VirtualChannel>().Count(vc => vc.SignalInput == SignalInput.HDXCodecIn); }
        }

        public int DeviceHDXCodecCount
        {
            get { return devices.Count; }
        }

        public bool HasConferencingChannel
        {
            get
            {
                return channels.Cast<VirtualChannel>().Any(vc => new SignalClass[] { SignalClass.Codec, SignalClass.CLinkCodec, SignalClass.AnalogTelephone,
                    SignalClass.VoIP, SignalClass.VTX1000, SignalClass.Headset }.Contains(vc.SignalClass));
            }
        }

        /// <summary>
        /// Gives each channel (but microphone arrays) its device and first physical channel: per
        /// kind, channels in order fill the devices in bus order, a stereo pair on one device.
        /// Mapped inputs become Analog. Changes nothing and returns false when a kind does not fit.
        /// </summary>
        public bool MapChannelsToDevices()
        {
            // Every place is computed first, so no channel is changed unless all of them fit.
            Dictionary<VirtualChannel, int[]> places = Places(null);
            if (places == null)
                return false;
            foreach (KeyValuePair<VirtualChannel, int[]> place in places)
            {
                place.Key.BusID = place.Value[0];
                place.Key.PhysicalChannelIndex = place.Value[1];
                // A mapped Reserved channel becomes Analog.
                place.Key.PhysicalChannelType = SlotType(place.Key.PhysicalChannelType);
            }
            return true;
        }

        /// <summary>
        /// Gives a channel added to the live chain the first place, in bus order, that no other
        /// channel of its kind holds, a stereo pair on one device; false when there is none.
        /// </summary>
        private bool Place(VirtualChannel vc)
        {
            PhysicalChannelType pcType = SlotType(vc.PhysicalChannelType);
            // Taken places are those of the other channels of the same kind that already have a
            // device (BusID not 0).
            List<VirtualChannel> taken = channels.Cast<VirtualChannel>().Where(other => other != vc && other.BusID != 0 && !other.IsMicrophoneArray && SlotType(other.PhysicalChannelType) == pcType).ToList();
            int before = 0;
            foreach (SerendipityDevice device in devices.OrderBy(d => d.BusID))
            {
                // Indices are global for the kind, with before counting the capacity of earlier
                // devices. With two devices of capacity 8, the second device's indices run 9 to
                // 16, and a 2-slot channel tries only 9 to 15, so a pair never crosses a device.
                for (int index = before + 1; index + vc.Slots <= before + device.Capacity(pcType) + 1; index++)
                {
                    // The candidate range [index, index+Slots) must not overlap any taken range.
                    if (!taken.Any(other => other.PhysicalChannelIndex < index + vc.Slots && index < other.PhysicalChannelIndex + other.Slots))
                    {
                        vc.BusID = device.BusID;
                        vc.PhysicalChannelIndex = index;
                        vc.PhysicalChannelType = pcType;
                        return true;
                    }
                }
                before += device.Capacity(pcType);
            }
            return false;
        }

        /// <summary>
        /// The channels the devices cannot hold once the ones before them are placed.
        /// </summary>
        public List<IChannel> ChannelsNotFitting()
        {
            List<IChannel> unplaced = new List<IChannel>();
            Places(unplaced);
            return unplaced;
        }

        /// <summary>
        /// Each channel's bus ID and physical channel number as MapChannelsToDevices gives them; a
        /// channel with no room makes it null, or is skipped into unplaced when that is given.
        /// </summary>
        private Dictionary<VirtualChannel, int[]> Places(List<IChannel> unplaced)
        {
            List<SerendipityDevice> ordered = devices.OrderBy(d => d.BusID).ToList();
            Dictionary<VirtualChannel, int[]> places = new Dictionary<VirtualChannel, int[]>();
            foreach (IGrouping<PhysicalChannelType, VirtualChannel> kind in channels.Cast<VirtualChannel>().Where(vc => !vc.IsMicrophoneArray).GroupBy(vc => SlotType(vc.PhysicalChannelType)))
            {
                // These are kept per kind: the current device position, the slots used on it, and
                // the capacity of the devices before it. Channels are taken in collection order.
                int device = 0, used = 0, before = 0;
                foreach (VirtualChannel vc in kind)
                {
                    int tryDevice = device, tryUsed = used, tryBefore = before;
                    // The search moves on to the next device when the channel does not fit the
                    // rest of this one, and never goes back. With capacity 8, 7 used and a stereo
                    // channel, the channel goes to device 2 at index 9.
                    while (tryDevice < ordered.Count && tryUsed + vc.Slots > ordered[tryDevice].Capacity(kind.Key))
                    {
                        tryBefore += ordered[tryDevice++].Capacity(kind.Key);
                        tryUsed = 0;
                    }
                    // Without a list, one channel that does not fit fails everything. With a list,
                    // that channel is skipped and the state stays unchanged, so later, smaller
                    // channels may still fit.
                    if (tryDevice == ordered.Count && unplaced == null)
                        return null;
                    if (tryDevice == ordered.Count)
                    {
                        unplaced.Add(vc);
                        continue;
                    }
                    // The global index is the capacity of earlier devices, plus the slots used on
                    // this device, plus one.
                    places[vc] = new int[] { ordered[tryDevice].BusID, tryBefore + tryUsed + 1 };
                    device = tryDevice;
                    before = tryBefore;
                    used = tryUsed + vc.Slots;
                }
            }
            return places;
        }

        public int MaxMics { get { return Capacity(PhysicalChannelType.Analog); } }
        public int MaxOuts { get { return Capacity(PhysicalChannelType.AnalogOut); } }
        public int MaxPhones { get { return Capacity(PhysicalChannelType.AnalogLocalPhoneCheck); } }
        public int MaxVoIP { get { return Capacity(PhysicalChannelType.SipLocalCheck); } }
        public int MaxCLink { get { return MaxCLinkMics + MaxCLinkCodecs; } }
        /// <summary>
        /// Microphone arrays are allowed per unit, and codecs one per unit.
        /// </summary>
        public int MaxCLinkMics { get { return UnitCount * SerendipityDeviceDescription.MicrophoneArrays; } }
        public int MaxCLinkCodecs { get { return UnitCount; } }
        public int MaxSubmixes { get { return Capacity(PhysicalChannelType.Submix); } }
        public int MaxSigGens { get { return Capacity(PhysicalChannelType.SignalGenerator); } }
        public int MaxIRRemotes { get { return Capacity(PhysicalChannelType.RemoteControl); } }
        public int MaxTouchControls { get { return Capacity(PhysicalChannelType.TouchControl); } }
        /// <summary>
        /// The chain holds at most eight devices, a limit that AddDevice and AutoSelectDevices both
        /// keep.
        /// </summary>
        public int MaxDevices { get { return 8; } }
        public int MaxDigitalLogicInputs { get { return Capacity(PhysicalChannelType.DigitalLogicInput); } }
        public int MaxDigitalLogicOutputs { get { return Capacity(PhysicalChannelType.DigitalLogicOutput); } }
        public int MaxAnalogLogicInputs { get { return Capacity(PhysicalChannelType.AnalogLogicInput); } }
    }
}
