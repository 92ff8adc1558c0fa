/*
 * Builds every meter through AddMeter and collects them in one list, exposed as LevelMeters for
 * the level-meter container interface. When there is at least one channel, the first entry is the
 * first channel's input meter, and Paint takes the dB range and bounds for its scale from that
 * meter. The expanded row joins the three display lists in order and repeats them once per
 * channel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The input level of a channel: a "level_pre" meter per channel of it (numbered "_1", "_2"
    /// for a stereo pair) beside a dB scale, and the mute button. Expanded, a row of meters below
    /// shows the meters the display lists name.
    /// </summary>
    public class LevelInSubPanel : ChannelSubPanel, ILevelMeterContainer
    {
        private const int MeterWidth = 8;
        private const int MeterHeight = 80;
        private const int ScaleWidth = 22;
        private List<LxLEDMeter> levelMeters = new List<LxLEDMeter>();

        public LevelInSubPanel(ChannelPanel panel, IAttributeStore attributeStore, int numberOfChannels, bool isGroup,
            List<string> crTriuneDisplayList, List<string> srTriuneDisplayList, List<string> srDelayDisplayList, PanelGrid panelGrid)
            : base(panel, panelGrid)
        {
            Caption = isGroup ? "Group" : "Input";
            // The minimum height covers the input meters with a 4-pixel margin. The mute button at
            // y = 86 and the expanded row at y = 106 lie below it.
            MinimumHeight = MeterHeight + 4;
            List<string> postMeters = new List<string>(crTriuneDisplayList);
            postMeters.AddRange(srTriuneDisplayList);
            postMeters.AddRange(srDelayDisplayList);
            for (int chan = 1; chan <= numberOfChannels; chan++)
            {
                // Input meters stand side by side after the scale, one 10-pixel column each:
                // channel 2 starts at x = 22 + 10 = 32.
                AddMeter(attributeStore, "level_pre", chan, numberOfChannels, new Rectangle(ScaleWidth + (chan - 1) * (MeterWidth + 2), 2, MeterWidth, MeterHeight), false);
                for (int i = 0; i < postMeters.Count; i++)
                {
                    // Expanded meters are grouped by channel. With 3 names, channel 2 takes
                    // columns 3, 4 and 5, so its meters start at x = 22 + 30 = 52. They sit 26
                    // pixels below the input meters and are half as tall.
                    int column = (chan - 1) * postMeters.Count + i;
                    AddMeter(attributeStore, postMeters[i], chan, numberOfChannels, new Rectangle(ScaleWidth + column * (MeterWidth + 2), MeterHeight + 26, MeterWidth, MeterHeight / 2), true);
                }
            }
            AddToggle("mute", "Mute", Application.MuteLEDColor, new Rectangle(2, MeterHeight + 6, panel.SubPanelWidth - 4, 18), false);
        }

        private void AddMeter(IAttributeStore attributeStore, string meterName, int chan, int numberOfChannels, Rectangle place, bool forExpandedOnly)
        {
            LxLEDMeter meter = AddControl(new LxLEDMeter(), place, forExpandedOnly);
            meter.AttributeStore = attributeStore;
            // A multichannel meter takes its name from AttributeNameFromCommand with the channel
            // number; a single channel keeps the plain name.
            meter.MeterName = numberOfChannels > 1 ? SerendipityCommand.AttributeNameFromCommand(meterName, SerendipityCommandLimit.None, new int[] { chan }) : meterName;
            levelMeters.Add(meter);
        }

        public List<LxLEDMeter> LevelMeters
        {
            get { return levelMeters; }
        }

        /// <summary>
        /// Marks the scale beside the input meters every 20 dB.
        /// </summary>
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            if (levelMeters.Count == 0 || panel.MeterScaleFont == null)
                return;
            LxLEDMeter meter = levelMeters[0];
            // Labels step down from Maximum by 20 dB while at or above Minimum. With 0 and -50
            // they read 0, -20 and -40, leaving the bottom unlabelled.
            for (float dB = meter.Maximum; dB >= meter.Minimum; dB -= 20)
            {
                // Maps dB linearly onto the meter's height. With Minimum -60, Maximum 0 and height
                // 80, -20 lands at Bottom - 53.
                int y = meter.Bounds.Bottom - (int)((dB - meter.Minimum) / (meter.Maximum - meter.Minimum) * meter.Bounds.Height);
                // Each label sits in a box 12 pixels high, centred on y and right-aligned against
                // the meters.
                TextRenderer.DrawText(g, dB.ToString(), panel.MeterScaleFont, new Rectangle(Bounds.X, y - 6, ScaleWidth - 2, 12), SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }
}
