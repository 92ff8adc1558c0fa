/*
 * Draws a status bar panel as a horizontal progress bar with optional centered text. OnDraw stores
 * the drawing bounds in panelRect, then draws a border and a gradient fill sized by Value. Setting
 * a new Value calls Invalidate, which repaints just that stored rectangle of the parent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dratavia.BRABEVIO.Controls
{
	public class ProgressPanel : System.Windows.Forms.StatusBarPanel, IOwnerDrawStatusBarPanel
	{
		int val;
		int minimum = 1;
		int maximum = 100;
		Color color;
		protected Rectangle panelRect;

		public ProgressPanel()
		{
			//Set style
			this.Style = StatusBarPanelStyle.OwnerDraw;
			// Sets the fill's start color, since the backing color field starts out empty.
			this.ForeColor = Color.DarkBlue;
		}


		#region IOwnerDrawStatusBarPanel
		public bool OnDraw(StatusBarDrawItemEventArgs e)
		{
			bool result = false;

			ProgressPanel pp = e.Panel as ProgressPanel;

			if (pp == null) return false;

			//Get graphics reference
			Graphics g = e.Graphics;

			pp.panelRect = e.Bounds;

			//Draw border
			Rectangle borderRect = new Rectangle (e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height - 2);
			g.DrawRectangle (Pens.DarkGray, borderRect);

			// An out-of-range Value draws only the border, and OnDraw returns false.
			if (pp.Value >= pp.Minimum && pp.Value<=pp.Maximum)
			{
				// The fill scales Value by Maximum, not by the span from Minimum, against the
				// panel's Width; e.g. Value 50, Maximum 100 and Width 200 give 100, then 90 after
				// the 10-pixel trim.
				int fillWidth = (int)((double)pp.Value / pp.Maximum * pp.Width);
				fillWidth -= 10;
				// A fill that is trimmed to zero or below is clamped to one pixel, so the
				// rectangle can still be drawn.
				if (fillWidth <=0)
				{
					fillWidth = 1;
				}
                Rectangle rec = new Rectangle (e.Bounds.Left + 2, e.Bounds.Top + 2, fillWidth, e.Bounds.Height - 5);
				LinearGradientBrush b = new LinearGradientBrush (rec, pp.ForeColor, e.BackColor,LinearGradientMode.Horizontal);
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.FillRectangle (b, rec);
				b.Dispose();

				if (!pp.Text.Equals(string.Empty))
				{
					RectangleF rect = new RectangleF( e.Bounds.Left, (e.Bounds.Top +1), e.Bounds.Width, e.Bounds.Height);
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					g.DrawString(pp.Text, e.Font, Brushes.Black, rect, format);
					format.Dispose();
				}
				result = true;
			}

			return result;
		}

		public bool OnClick(StatusBarPanelClickEventArgs e)
		{
			return false;
		}
		#endregion

		public void Invalidate()
		{
			if (Parent != null)
			{
				Parent.Invalidate(panelRect);
			}
		}

		#region Properties
		public int Minimum
		{
			get
			{
				return minimum;
			}
			set
			{
				minimum = value;
			}
		}

		public int Maximum
		{
			get
			{
				return maximum;
			}
			set
			{
				maximum = value;
			}
		}

		public int Value
		{
			get
			{
				return val;
			}
			set
			{
				if (val != value)
				{
					val = value;
					Invalidate();
				}
			}
		}

		public Color ForeColor
		{
			get
			{
				return color;
			}
			set
			{
                color = value;
			}
		}
		#endregion
	}
}
