/*
 * Paints a panel as a filled rounded rectangle in PanelColor, outlined in ForeColor when a border
 * style is set, using rounded-rectangle drawing methods on Graphics. Double buffering and a
 * repaint on every resize keep the corners drawn to the current size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dratavia.BRABEVIO.Util;
namespace Dratavia.BRABEVIO.Controls
{
	public class RoundedPanel : Panel
	{
		private BorderStyle roundedBorderStyle;
		private Color panelColor = Color.Gray;
		private float cornerRadius = 6.0f;


		public RoundedPanel()
		{
			this.DoubleBuffered = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			GraphicsState state = g.Save();

			// Clearing to BackColor first leaves the area outside the rounded corners in the
			// control's background color.
			g.Clear(this.BackColor);
			g.SmoothingMode = SmoothingMode.HighQuality;

			using (SolidBrush brush = new SolidBrush(PanelColor))
			{
				g.FillRoundRectangle(brush,this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width, this.ClientRectangle.Height, cornerRadius);
			}

			switch (roundedBorderStyle)
			{
				case BorderStyle.FixedSingle:
				case BorderStyle.Fixed3D:
					using (Pen p = new Pen(this.ForeColor))
					{
						// Width and Height are reduced by one so that the outline's right and
						// bottom edges stay inside the client area.
						g.DrawRoundRectangle(p, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1, cornerRadius);
					}
					break;
			}

			g.Restore(state);
		}

		protected override void OnResize(EventArgs eventargs) 
		{
			base.OnResize(eventargs);
			this.Invalidate();
		}

		#region Properties
		public float CornerRadius
		{
			set { cornerRadius = value; }
			get { return cornerRadius; }
		}

		public Color PanelColor
		{
			set { panelColor = value; }
			get { return panelColor; }
		}

		public BorderStyle BorderStyle
		{
			get { return roundedBorderStyle; }
			set 
			{
				// Fixed3D is stored as FixedSingle, so both styles draw the same single outline.
				if (value == BorderStyle.Fixed3D)
				{
					roundedBorderStyle = BorderStyle.FixedSingle;
				}
				else
				{
					roundedBorderStyle = value;
				}
			}
		}
		#endregion
	}
}
