using System.Collections.Generic;
using Dratavia.BRABEVIO.Devices;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// What a channel to add is: its base name, the suffix a unit of several channels gives it,
    /// its kinds (two physical kinds make an In and an Out channel), its signal and its groups.
    /// </summary>
    public class VirtualChannelDefinition
    {
        public readonly string Name;
        public readonly string Suffix;
        public readonly VirtualChannelType VirtualChannelType;
        public readonly PhysicalChannelType[] PhysicalChannelTypes;
        public readonly SignalClass SignalClass;
        public readonly SignalInput SignalInput;
        public readonly SignalOutput SignalOutput;
        /// <summary>
        /// The gain in dB the input wants and the level in dB of the output.
        /// </summary>
        public readonly float InputGain;
        public readonly float OutputGain;
        public readonly List<VirtualChannelGroupDefinition> ChannelGroups;
        public string Description = string.Empty;

        public VirtualChannelDefinition(string name, string suffix, VirtualChannelType vcType, PhysicalChannelType[] pcTypes, SignalClass signalClass,
            SignalInput signalInput, SignalOutput signalOutput, float inputGain, float outputGain, List<VirtualChannelGroupDefinition> channelGroups)
        {
            Name = name;
            Suffix = suffix;
            VirtualChannelType = vcType;
            PhysicalChannelTypes = pcTypes;
            SignalClass = signalClass;
            SignalInput = signalInput;
            SignalOutput = signalOutput;
            InputGain = inputGain;
            OutputGain = outputGain;
            ChannelGroups = channelGroups;
        }

        public VirtualChannelDefinition(string name, VirtualChannelType vcType, PhysicalChannelType[] pcTypes, SignalClass signalClass,
            SignalInput signalInput, SignalOutput signalOutput, float inputGain, float outputGain, List<VirtualChannelGroupDefinition> channelGroups)
            : this(name, string.Empty, vcType, pcTypes, signalClass, signalInput, signalOutput, inputGain, outputGain, channelGroups)
        {
        }

        /// <summary>
        /// For control channels, which have no gain.
        /// </summary>
        public VirtualChannelDefinition(string name, VirtualChannelType vcType, PhysicalChannelType[] pcTypes, SignalClass signalClass,
            SignalInput signalInput, SignalOutput signalOutput, List<VirtualChannelGroupDefinition> channelGroups)
            : this(name, string.Empty, vcType, pcTypes, signalClass, signalInput, signalOutput, 0f, 0f, channelGroups)
        {
        }
    }
}
