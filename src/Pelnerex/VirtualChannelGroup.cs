using System.Collections.Generic;
using Dratavia.BRABEVIO.Devices;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A named group of channels, itself addressed like a mono input channel.
    /// </summary>
    public class VirtualChannelGroup : ChannelBase
    {
        private List<VirtualChannel> channels = new List<VirtualChannel>();
        private bool expanded;

        public VirtualChannelGroup(string name, bool expanded)
            : base(name)
        {
            this.expanded = expanded;
            AddChannelParameters(VirtualChannelType.Mono, PhysicalChannelType.Reserved);
        }

        public List<VirtualChannel> Channels
        {
            get { return channels; }
        }

        /// <summary>
        /// Whether views show the member channels under the group.
        /// </summary>
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public bool ContainsInputs
        {
            get { return channels.Exists(delegate(VirtualChannel vc) { return vc.SignalDirection == SignalDirection.Input; }); }
        }

        public bool ContainsChannel(string name)
        {
            return channels.Exists(delegate(VirtualChannel vc) { return vc.Name == name; });
        }
    }
}
