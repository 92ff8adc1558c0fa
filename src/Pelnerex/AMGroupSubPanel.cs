using System.Drawing;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Settings of one automixer group held by the chain: gain sharing
    /// ("am_gain_sharing_" + group number).
    /// </summary>
    public class AMGroupSubPanel : ChannelSubPanel
    {
        public AMGroupSubPanel(ChannelPanel panel, IAttributeStore attributeStore, int amGroup, PanelGrid panelGrid)
            : base(panel, panelGrid)
        {
            Caption = "Automixer Group " + amGroup;
            MinimumHeight = 22;
            string gainSharing = SerendipityCommand.AttributeNameFromCommand("am_gain_sharing", SerendipityCommandLimit.None, new int[] { amGroup });
            AddToggle(gainSharing, "Gain Sharing", Color.LimeGreen, new Rectangle(2, 2, 120, 18), false);
        }
    }
}
