using System.Linq;
using Dratavia.BRABEVIO.Devices;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The Instant Designer's manager: the design is made before its devices are chosen, so
    /// channels are checked against the most a chain can hold (MaxDevices of the largest device
    /// with the largest card), mapped only when asked and sent nowhere.
    /// </summary>
    public class InstantDesignerChannelManager : ChannelManager
    {
        /// <summary>
        /// The gain in dB that lifts a microphone-level signal to line level.
        /// </summary>
        public const float MicLevelGain = 30f;

        public InstantDesignerChannelManager(DeviceChain owner)
            : base(owner, false)
        {
        }

        protected override int Capacity(PhysicalChannelType pcType)
        {
            return MaxDevices * (SerendipityDeviceDescription.Descriptions.Max(desc => desc.Capacity(pcType))
                + SerendipityPluginCardDescription.Descriptions.Max(card => card.Capacity(pcType)));
        }

        protected override int UnitCount
        {
            get { return MaxDevices; }
        }
    }
}
