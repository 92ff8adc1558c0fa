using System.Collections.Generic;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A named group of channels, itself addressed like a mono input channel.
    /// </summary>
    public class VirtualChannelGroup : ChannelBase
    {
        private List<VirtualChannel> channels = new List<VirtualChannel>();

        public VirtualChannelGroup(string name, bool expanded)
            : base(name)
        {
            AddChannelParameters(VirtualChannelType.Mono, PhysicalChannelType.Reserved);
            AttributeStore.AddAttribute("Expanded", expanded, AttributeFlag.DoNotSerialize | AttributeFlag.DoNotSend);
        }

        public List<VirtualChannel> Channels
        {
            get { return channels; }
        }

        /// <summary>
        /// Whether views show the member channels under the group: the store's "Expanded", which group panels follow.
        /// </summary>
        public bool Expanded
        {
            get { return (bool)AttributeStore.GetValue("Expanded"); }
            set { AttributeStore.SetValue("Expanded", value); }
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
