/*
 * Shows a float in a list view sub-item, rounded to a fixed number of decimal places with the
 * midpoint rule chosen at construction.
 */
using System;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
    public class RoundedFloatListViewSubItem: ListViewItem.ListViewSubItem
    {
        private float floatVal;
        private int decimalPlaces;
        private MidpointRounding rounding;

        public RoundedFloatListViewSubItem(int decimalPlaces, MidpointRounding rounding)
        {
            this.decimalPlaces = decimalPlaces;
            this.rounding = rounding;
        }

        public float FloatValue
        {
            get { return floatVal; }
            set
            {
                floatVal = value;
                // Text is refreshed only by this setter; e.g. 1.25 with one place shows 1.2 under
                // ToEven and 1.3 under AwayFromZero.
                Text = Math.Round(floatVal, decimalPlaces, rounding).ToString();
            }
        }
    }
}
