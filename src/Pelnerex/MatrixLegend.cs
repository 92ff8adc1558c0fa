using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The key to the colours of the matrix cells. With HideMutedCrosspoints a muted crosspoint
    /// shows as an empty cell, as it does in the grid.
    /// </summary>
    public class MatrixLegend : UserControl
    {
        public static readonly Color UnmutedColor = Color.FromArgb(130, 200, 130);
        public static readonly Color MutedColor = Color.FromArgb(205, 205, 205);
        public static readonly Color ConferencingGateColor = Color.FromArgb(150, 185, 235);
        public static readonly Color SRGateColor = Color.FromArgb(235, 185, 120);
        public static readonly Color EmptyCellColor = Color.White;

        private bool hideMutedCrosspoints;

        public MatrixLegend()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public bool HideMutedCrosspoints
        {
            get { return hideMutedCrosspoints; }
            set { hideMutedCrosspoints = value; Invalidate(); }
        }

        /// <summary>
        /// Paints one cell as the grid and the legend show it: filled, framed and with its text centred.
        /// </summary>
        public static void DrawCell(Graphics g, Rectangle rect, Color backColor, string text, Font font)
        {
            using (Brush back = new SolidBrush(backColor))
                g.FillRectangle(back, rect);
            g.DrawRectangle(Pens.Gray, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            if (!string.IsNullOrEmpty(text))
                TextRenderer.DrawText(g, text, font, rect, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color[] colors = { UnmutedColor, hideMutedCrosspoints ? EmptyCellColor : MutedColor, ConferencingGateColor, SRGateColor, Application.HighlightedCrosspointColor };
            string[] names = { "Unmuted", hideMutedCrosspoints ? "Muted (hidden)" : "Muted", "Gated: conference", "Gated: SR", "Under the mouse" };
            for (int i = 0; i < colors.Length; i++)
            {
                Rectangle cell = new Rectangle(8, 8 + i * 22, 34, 18);
                DrawCell(e.Graphics, cell, colors[i], i == 1 && hideMutedCrosspoints ? null : "0.0", Font);
                TextRenderer.DrawText(e.Graphics, names[i], Font, new Point(cell.Right + 6, cell.Y + 3), ForeColor);
            }
        }
    }
}
