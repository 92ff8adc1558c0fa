using System;

namespace Dratavia.BRABEVIO.Devices
{
    /// <summary>
    /// A plug-in card type: one or two analog telephone lines, or a VoIP interface.
    /// </summary>
    public class SerendipityPluginCardDescription
    {
        public static readonly SerendipityPluginCardDescription[] Descriptions = new SerendipityPluginCardDescription[]
        {
            new SerendipityPluginCardDescription("TEL1", 1, 0),
            new SerendipityPluginCardDescription("TEL2", 2, 0),
            new SerendipityPluginCardDescription("VOIP", 0, 1),
        };

        private string pluginType;
        private int phones;
        private int voip;

        public SerendipityPluginCardDescription(string pluginType, int phones, int voip)
        {
            this.pluginType = pluginType;
            this.phones = phones;
            this.voip = voip;
        }

        /// <summary>
        /// The description of a card name, or null for none or an unknown name.
        /// </summary>
        public static SerendipityPluginCardDescription Find(string pluginType)
        {
            return Array.Find(Descriptions, desc => desc.pluginType == pluginType);
        }

        public string PluginType
        {
            get { return pluginType; }
        }

        /// <summary>
        /// A telephone or VoIP line has an in and an out side, each a channel of its own kind.
        /// </summary>
        public int Capacity(PhysicalChannelType pcType)
        {
            if (pcType == PhysicalChannelType.AnalogLocalPhoneCheck || pcType == PhysicalChannelType.AnalogTelecomPhoneCheck)
                return phones;
            if (pcType == PhysicalChannelType.SipLocalCheck || pcType == PhysicalChannelType.SipTelecomCheck)
                return voip;
            return 0;
        }
    }
}
