using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
    /// <summary>
    /// A ComboBox that draws its items: indented by IndentDepth pixels per level named by the
    /// item's IndentMember property, after the ImageList image keyed by its ImageKeyMember
    /// property. With AutoDropDownWidthGrow the drop-down widens to fit the longest item.
    /// </summary>
    public class CustomComboBox : ComboBox
    {
        public CustomComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public bool AutoDropDownWidthGrow { get; set; }

        public string ImageKeyMember { get; set; } = String.Empty;

        public ImageList ImageList { get; set; }

        public int IndentDepth { get; set; } = 16;

        public string IndentMember { get; set; } = String.Empty;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                object item = Items[e.Index];
                int x = e.Bounds.X;
                // The edit part of the box shows the item without its indent.
                if (IndentMember != String.Empty && (e.State & DrawItemState.ComboBoxEdit) == 0)
                {
                    x += IndentDepth * Convert.ToInt32(FilterItemOnProperty(item, IndentMember));
                }
                if (ImageList != null && ImageKeyMember != String.Empty)
                {
                    Image image = ImageList.Images[Convert.ToString(FilterItemOnProperty(item, ImageKeyMember))];
                    if (image != null)
                    {
                        e.Graphics.DrawImage(image, x, e.Bounds.Y);
                    }
                    x += ImageList.ImageSize.Width;
                }
                Rectangle textBounds = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, GetItemText(item), e.Font, textBounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (AutoDropDownWidthGrow)
            {
                foreach (object item in Items)
                {
                    DropDownWidth = Math.Max(DropDownWidth, TextRenderer.MeasureText(GetItemText(item), Font).Width + SystemInformation.VerticalScrollBarWidth);
                }
            }
            base.OnDropDown(e);
        }
    }
}
