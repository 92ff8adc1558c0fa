using System.Drawing;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The automixer part of a strip: the gate LED ("am_gate" meter, not for groups) and, as
    /// chosen, the fader, the automixer enable and the automixer group number.
    /// </summary>
    public class AMSubPanel : ChannelSubPanel
    {
        public AMSubPanel(ChannelPanel panel, IAttributeStore attributeStore, bool isGroup, PanelGrid panelGrid, bool showFader, bool showEnable, bool showGroup)
            : base(panel, panelGrid)
        {
            Caption = "Automixer";
            int width = panel.SubPanelWidth - 4;
            if (!isGroup)
            {
                LxLEDMeter gate = AddControl(new LxLEDMeter(), new Rectangle(2, 4, 12, 12), false);
                gate.Text = "Gate";
                gate.AttributeStore = attributeStore;
                gate.MeterName = "am_gate";
                gate.Minimum = 0;
                gate.Maximum = 1;
                gate.SegmentCount = 1;
            }
            if (showFader)
                AddNumber("fader", new Rectangle(18, 2, width - 16, 18), false);
            if (showEnable)
                AddToggle("am_en", "On", Color.LimeGreen, new Rectangle(2, 22, width, 18), false);
            if (showGroup)
                AddNumber("am_group", new Rectangle(2, 42, width, 18), false);
        }
    }
}
