namespace Dratavia.BRABEVIO.Devices
{
    /// <summary>
    /// A device in a chain: its type, its plug-in card and its bus ID.
    /// </summary>
    public class SerendipityDevice : IDevice
    {
        private string deviceType;
        private string pluginType;
        private int busID;

        public SerendipityDevice(string deviceType, string pluginType, int busID)
        {
            this.deviceType = deviceType;
            this.pluginType = pluginType ?? string.Empty;
            this.busID = busID;
        }

        public string DeviceType
        {
            get { return deviceType; }
        }

        public string PluginType
        {
            get { return pluginType; }
            set { pluginType = value ?? string.Empty; }
        }

        public int BusID
        {
            get { return busID; }
            set { busID = value; }
        }

        /// <summary>
        /// An unknown type or card offers nothing.
        /// </summary>
        public int Capacity(PhysicalChannelType pcType)
        {
            SerendipityDeviceDescription desc = SerendipityDeviceDescription.Find(deviceType);
            SerendipityPluginCardDescription card = SerendipityPluginCardDescription.Find(pluginType);
            return (desc == null ? 0 : desc.Capacity(pcType)) + (card == null ? 0 : card.Capacity(pcType));
        }
    }
}
