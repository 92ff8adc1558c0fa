using System;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// A vertical column of LED segments lit up to Value, from Minimum to Maximum. With
    /// ShowPeakValue the segment of the falling peak stays lit. MeterName and AttributeStore say
    /// which meter of which channel it shows.
    /// </summary>
    public class LxLEDMeter : LxControl
    {
        private float value = -60f;
        private float peakValue = -60f;

        public float Minimum { get; set; } = -60f;

        public float Maximum { get; set; } = 20f;

        public int SegmentCount { get; set; } = 16;

        /// <summary>
        /// How far the peak falls with each new value.
        /// </summary>
        public float PeakDecay { get; set; } = 1f;

        public bool ShowPeakValue { get; set; }

        public Color LEDColor { get; set; } = Color.Lime;

        public string MeterName { get; set; }

        public IAttributeStore AttributeStore { get; set; }

        /// <summary>
        /// Setting it does not repaint; the host invalidates the meters after an update.
        /// </summary>
        public float Value
        {
            get { return value; }
            set
            {
                this.value = value;
                peakValue = Math.Max(value, peakValue - PeakDecay);
            }
        }

        public float PeakValue
        {
            get { return peakValue; }
        }

        public override void Paint(Graphics g)
        {
            Rectangle box = Bounds;
            g.FillRectangle(Brushes.Black, box);
            float step = (Maximum - Minimum) / SegmentCount;
            int height = (box.Height - 1) / SegmentCount;
            int peak = (int)Math.Ceiling((peakValue - Minimum) / step) - 1;
            for (int i = 0; i < SegmentCount; i++)
            {
                bool lit = value >= Minimum + (i + 1) * step || (ShowPeakValue && i == peak);
                Color color = SegmentCount == 1 || i < SegmentCount * 3 / 4 ? LEDColor : (i < SegmentCount - 2 ? Color.Yellow : Color.Red);
                using (Brush brush = new SolidBrush(lit ? color : ControlPaint.Dark(color, 0.5f)))
                {
                    g.FillRectangle(brush, box.X + 1, box.Bottom - (i + 1) * height, box.Width - 2, height - 1);
                }
            }
        }
    }
}
