/*
 * Keeps a decimal value and its text in step, and paints the text box with a stacked pair of
 * scroll buttons at its right edge.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// Shows its value as text with up and down buttons; for editing, the host lays the shared
    /// NumericUpDown of its ILxControlNumericUpDownProvider over it.
    /// </summary>
    public class LxNumericUpDown : LxTextBox
    {
        private decimal value;

        public event ValueChangedEventHandler ValueChanged;

        public decimal Minimum { get; set; } = decimal.MinValue;

        public decimal Maximum { get; set; } = decimal.MaxValue;

        public decimal Increment { get; set; } = 1;

        public int DecimalPlaces { get; set; }

        public decimal Value
        {
            get { return value; }
            // The text is rewritten on every set, even with an equal value, so a changed
            // DecimalPlaces shows after the next set; ValueChanged fires only when the value
            // differs. Example: DecimalPlaces 2 and a value of 1.5 give the text "1.50".
            set
            {
                Text = value.ToString("F" + DecimalPlaces, CultureInfo.InvariantCulture);
                if (value != this.value)
                {
                    this.value = value;
                    ValueChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }

        public override void Paint(Graphics g)
        {
            base.Paint(g);
            Rectangle up = ButtonBounds;
            // Splits the button area in two: a box 22 high gives an area 20 high, so the up button
            // takes the top 10 rows and the down button the next 10.
            up.Height /= 2;
            ControlPaint.DrawScrollButton(g, up, ScrollButton.Up, ButtonState.Normal);
            up.Y += up.Height;
            ControlPaint.DrawScrollButton(g, up, ScrollButton.Down, ButtonState.Normal);
        }
    }
}
