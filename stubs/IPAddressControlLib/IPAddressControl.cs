// Stand-in for the IPAddressControlLib library (an IP address box), which no package registry
// serves. It holds only the members NetworkSettings uses, written from those callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    /// <summary>
    /// An IPv4 address box: four fields of 0 to 255 parted by dots. Text is the fields joined by
    /// dots ("..." when all are empty). A field refuses what is no number up to 255; setting
    /// Text to such an address changes nothing. "." moves to the next field, as does a third digit.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] fields = new TextBox[4];
        private readonly Label[] dots = new Label[3];
        private readonly string[] accepted = { string.Empty, string.Empty, string.Empty, string.Empty };
        private bool settingText;
        private bool autoHeight;

        public IPAddressControl()
        {
            SuspendLayout();
            for (int i = 0; i < fields.Length; i++)
            {
                int index = i;
                fields[i] = new TextBox();
                fields[i].BorderStyle = BorderStyle.None;
                fields[i].MaxLength = 3;
                fields[i].TextAlign = HorizontalAlignment.Center;
                fields[i].KeyPress += delegate(object sender, KeyPressEventArgs e) { Field_KeyPress(index, e); };
                fields[i].TextChanged += delegate { Field_TextChanged(index); };
                Controls.Add(fields[i]);
                if (i < dots.Length)
                {
                    dots[i] = new Label();
                    dots[i].Text = ".";
                    dots[i].TextAlign = ContentAlignment.MiddleCenter;
                    Controls.Add(dots[i]);
                }
            }
            BackColor = SystemColors.Window;
            ResumeLayout();
        }

        public event EventHandler<FieldChangedEventArgs> FieldChangedEvent;

        /// <summary>
        /// Whether Tab moves from field to field inside the box, rather than to the next control.
        /// </summary>
        public bool AllowInternalTab
        {
            get { return fields[1].TabStop; }
            set
            {
                for (int i = 1; i < fields.Length; i++)
                    fields[i].TabStop = value;
            }
        }

        /// <summary>
        /// Whether the height follows the font.
        /// </summary>
        public bool AutoHeight
        {
            get { return autoHeight; }
            set
            {
                autoHeight = value;
                Height = Height;
            }
        }

        public bool ReadOnly
        {
            get { return fields[0].ReadOnly; }
            set
            {
                foreach (TextBox field in fields)
                    field.ReadOnly = value;
            }
        }

        public override string Text
        {
            get { return string.Join(".", accepted); }
            set
            {
                string[] parts = (value ?? string.Empty).Split('.');
                if (parts.Length > fields.Length || Array.Exists(parts, part => !IsFieldValue(part.Trim())))
                    return;
                settingText = true;
                for (int i = 0; i < fields.Length; i++)
                    fields[i].Text = i < parts.Length ? parts[i].Trim() : string.Empty;
                settingText = false;
            }
        }

        private static bool IsFieldValue(string text)
        {
            int value;
            return text == string.Empty || (text.Length <= 3 && int.TryParse(text, System.Globalization.NumberStyles.None, null, out value) && value <= 255);
        }

        private void Field_KeyPress(int index, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                e.Handled = true;
                if (fields[index].Text != string.Empty && index < fields.Length - 1)
                    fields[index + 1].Focus();
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void Field_TextChanged(int index)
        {
            TextBox field = fields[index];
            if (!IsFieldValue(field.Text))
            {
                field.Text = accepted[index];
                field.SelectionStart = field.Text.Length;
                return;
            }
            if (field.Text == accepted[index])
                return;
            accepted[index] = field.Text;
            if (settingText)
                return;
            if (FieldChangedEvent != null)
                FieldChangedEvent(this, new FieldChangedEventArgs(index, field.Text));
            if (field.Text.Length == 3 && index < fields.Length - 1 && field.Focused)
                fields[index + 1].Focus();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            foreach (TextBox field in fields)
                field.BackColor = BackColor;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (autoHeight && fields[0] != null)
                height = fields[0].PreferredHeight + Height - ClientSize.Height + 4;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int dotWidth = TextRenderer.MeasureText(".", Font).Width;
            int fieldWidth = Math.Max(1, (ClientSize.Width - dots.Length * dotWidth) / fields.Length);
            int top = (ClientSize.Height - fields[0].Height) / 2;
            for (int i = 0; i < fields.Length; i++)
            {
                int left = i * (fieldWidth + dotWidth);
                fields[i].SetBounds(left, top, fieldWidth, fields[i].Height);
                if (i < dots.Length)
                    dots[i].SetBounds(left + fieldWidth, 0, dotWidth, ClientSize.Height);
            }
        }
    }
}
