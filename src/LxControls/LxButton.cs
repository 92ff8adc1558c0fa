using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// A push button, or with ButtonStyle.Toggle a button that stays in (Checked) until clicked
    /// again. Images, when given, are drawn in the order unpressed untoggled, unpressed toggled,
    /// pressed untoggled, pressed toggled; else the text, on CheckedColor while checked.
    /// </summary>
    public class LxButton : LxControl
    {
        private bool isChecked;
        private bool pressed;

        public event EventHandler Click;

        public ButtonStyle Style { get; set; }

        public Image[] Images { get; set; }

        public Color CheckedColor { get; set; } = Color.Red;

        public Font Font { get; set; } = Control.DefaultFont;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (value != isChecked)
                {
                    isChecked = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// True while the mouse holds the button down.
        /// </summary>
        public bool Pressed
        {
            get { return pressed; }
            set
            {
                pressed = value;
                Invalidate();
            }
        }

        /// <summary>
        /// A toggle button changes Checked first; then Click is raised.
        /// </summary>
        public void PerformClick()
        {
            if ((Style & ButtonStyle.Toggle) != 0)
            {
                Checked = !Checked;
            }
            Click?.Invoke(this, EventArgs.Empty);
        }

        public override void Paint(Graphics g)
        {
            Rectangle box = Bounds;
            Image image = Images == null ? null : Images[(pressed ? 2 : 0) + (isChecked ? 1 : 0)];
            if (image != null)
            {
                g.DrawImage(image, box.X + (box.Width - image.Width) / 2, box.Y + (box.Height - image.Height) / 2, image.Width, image.Height);
                return;
            }
            if ((Style & ButtonStyle.NoFrame) == 0)
            {
                ControlPaint.DrawButton(g, box, pressed || isChecked ? ButtonState.Pushed : ButtonState.Normal);
            }
            if (isChecked)
            {
                using (Brush brush = new SolidBrush(CheckedColor))
                {
                    g.FillRectangle(brush, box.X + 3, box.Y + 3, box.Width - 6, box.Height - 6);
                }
            }
            TextRenderer.DrawText(g, Text, Font, box, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
