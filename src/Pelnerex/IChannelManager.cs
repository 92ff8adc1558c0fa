/*
 * Defines the contract for managing a configuration's channels, channel groups, events and
 * devices. Lookups and existence checks work by name or by physical channel type. Changes to
 * channels and groups go through Request methods that report the outcome as a bool, while device
 * and plugin methods edit the device list. Count properties pair a configured figure with a device
 * figure, and the Max properties give capacity limits as read-only ints.
 */
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IChannelManager
    {
        /// <summary>
        /// Takes the same collection types that Channels and ChannelGroups expose, but devices
        /// arrive as an IList of SerendipityDevice while the Devices property exposes a List of
        /// IDevice.
        /// </summary>
        void Init(ICollection<IChannel> channels, ICollection<IChannel> groups, IList<Dratavia.BRABEVIO.Devices.SerendipityDevice> devices, DeviceChain originalDeviceChain);
        bool NameIsUnique(string name);
        bool ChannelsContains(string name);
        bool ChannelsContains(IEnumerable<Dratavia.BRABEVIO.Devices.PhysicalChannelType> pcTypes, IEnumerable<VirtualChannelType> vcTypes);
        bool GroupsContains(string name);
        bool EventsContains(string name);
        bool EventsContainsMatch(SerendipityEvent evt);
        IChannel LookupChannel(string name);
        IChannel LookupChannelByPhysicalChannel(Dratavia.BRABEVIO.Devices.PhysicalChannelType pcType, int globalIndex);

        /// <summary>
        /// All nine Request methods return bool, so callers have to check it to learn whether the
        /// change took; count is passed with the definition, so one call can ask for several
        /// channels of that definition.
        /// </summary>
        bool RequestAddChannel(VirtualChannelDefinition vcDef, int count);
        bool RequestAddCompositeChannels(VirtualChannelDefinition[] vcDefs, int count, string compositeDeviceNameBase);
        bool RequestRemoveChannel(string name);
        bool RequestRenameChannel(string oldName, string newName);
        bool RequestAddChannelGroup(string name, bool expanded, List<string> channels);
        bool RequestAddChannelToGroup(string groupName, string channelName, bool lastChannel);
        bool RequestRemoveChannelGroup(string name);
        bool RequestRemoveChannelFromGroup(string groupName, string channelName, bool lastChannel);
        bool RequestRenameChannelGroup(string oldName, string newName);

        void UpdateCLinkMicrophoneCounts();

        ICollection<IChannel> Channels { get; }
        ICollection<IChannel> ChannelGroups { get; }

        void AutoSelectDevices();
        List<Dratavia.BRABEVIO.Devices.IDevice> Devices { get; }
        /// <summary>
        /// AddDevice and RemoveDevice hand back an IDevice, while AddPlugin and RemovePlugin report
        /// only a bool.
        /// </summary>
        Dratavia.BRABEVIO.Devices.IDevice AddDevice(Dratavia.BRABEVIO.Devices.IDevice devDesc);
        bool AddPlugin(Dratavia.BRABEVIO.Devices.IDevice devDesc, Dratavia.BRABEVIO.Devices.SerendipityPluginCardDescription pluginDesc);
        Dratavia.BRABEVIO.Devices.IDevice RemoveDevice(Dratavia.BRABEVIO.Devices.IDevice devDesc);
        bool RemovePlugin(Dratavia.BRABEVIO.Devices.IDevice devDesc);
        bool IsCompatibleWithDevices(Dratavia.BRABEVIO.Devices.PhysicalChannelType pcType);

        DeviceChain OriginalDeviceChain { get; }

        /// <summary>
        /// Counts come in pairs, one plain and one with the Device prefix, for the same channel
        /// type or item.
        /// </summary>
        int ChannelCount(Dratavia.BRABEVIO.Devices.PhysicalChannelType pcType);
        int DeviceChannelCount(Dratavia.BRABEVIO.Devices.PhysicalChannelType pcType);
        int MicrophoneArrayCount { get; }
        int DeviceMicrophoneArrayCount { get; }
        int HDXCodecCount { get; }
        int DeviceHDXCodecCount { get; }
        bool HasConferencingChannel { get; }

        bool MapChannelsToDevices();

        /// <summary>
        /// Fifteen read-only int limits follow; none has a setter.
        /// </summary>
        int MaxMics { get; }
        int MaxOuts { get; }
        int MaxPhones { get; }
        int MaxVoIP { get; }
        int MaxCLink { get; }
        int MaxCLinkMics { get; }
        int MaxCLinkCodecs { get; }
        int MaxSubmixes { get; }
        int MaxSigGens { get; }
        int MaxIRRemotes { get; }
        int MaxTouchControls { get; }
        int MaxDevices { get; }
        int MaxDigitalLogicInputs { get; }
        int MaxDigitalLogicOutputs { get; }
        int MaxAnalogLogicInputs { get; }
    }
}
