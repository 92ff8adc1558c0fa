/*
 * A button that paints an LED indicator on top of its normal face, as an outlined rectangle or
 * ellipse filled with the enabled or disabled color, and by default flips that state on each
 * click. Two separate WinForms timers can flash it: one toggles LEDEnable, the other blanks and
 * restores the button image. The new ImageKey and ImageIndex properties record every image set
 * from outside as the one to restore, so the image timer writes through base to leave that record
 * alone.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dratavia.BRABEVIO.Controls
{
	internal class LEDButton : Button
	{
		public enum LEDShapeType
		{
			Rectangle, Ellipse
		}

		public LEDButton() {}

		#region Display Members
		
		private Point ledLocation;
		private bool ledEnable;
		private LEDButton.LEDShapeType ledShape;
		private Size ledSize;
		private Color ledEnabledColor;
		private Color ledDisabledColor;

		protected override void OnPaint(PaintEventArgs e)
		{
			// Base painting runs first so the LED is drawn over the button's own face and text.
			base.OnPaint (e);
			if(this.Visible == false) return;
				
			if(LEDShape == LEDButton.LEDShapeType.Rectangle) {

				// Draw the black rectangle
				e.Graphics.DrawRectangle(Pens.White, ledLocation.X, ledLocation.Y, ledSize.Width, ledSize.Height); 
				// A white outline one pixel larger is drawn first, then a black one inset by one,
				// and the fill sits inside both; a 10x8 LED at (2,2) is filled 8x6 from (3,3).
				e.Graphics.DrawRectangle(Pens.Black, ledLocation.X, ledLocation.Y, ledSize.Width-1, ledSize.Height-1); 

				// Draw the LED
				using(SolidBrush ledBrush = new SolidBrush(LEDEnable ? LEDEnabledColor : LEDDisabledColor)) {
					e.Graphics.FillRectangle(ledBrush, ledLocation.X+1, ledLocation.Y+1, ledSize.Width-2, ledSize.Height-2); 
				}
			}
			else if(LEDShape == LEDButton.LEDShapeType.Ellipse) {

				// The smoothing and pixel offset changes are saved and restored so they do not
				// carry over to later drawing on the same Graphics.
				GraphicsState state = e.Graphics.Save();
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
				
				// Draw the black ellipse
				e.Graphics.FillEllipse(Brushes.Black, ledLocation.X, ledLocation.Y, ledSize.Width, ledSize.Height); 

				// Draw the LED
				using(SolidBrush ledBrush = new SolidBrush(LEDEnable ? LEDEnabledColor : LEDDisabledColor)) {
					// The fill is inset by half a pixel over the black ellipse, leaving a thin
					// black rim around the antialiased LED.
					e.Graphics.FillEllipse(ledBrush, ledLocation.X+.5F, ledLocation.Y+.5F, ledSize.Width-1F, ledSize.Height-1F); 
				}
				e.Graphics.Restore(state);
			}
		}

		private bool ledEnableToggle = true;
		protected override void OnClick(EventArgs e)
		{
			// With toggling on, the LED flips before base.OnClick raises Click, so Click handlers
			// already see the new state.
			if(LEDEnableToggle == true) {
				LEDEnable = !LEDEnable;
			}

			base.OnClick (e);
		}
		
		public bool LEDEnable
		{
			get { return ledEnable;}
			set { ledEnable = value; Invalidate(); }
		}

		public Size LEDSize
		{
			get { return ledSize; }
			set { ledSize = value; Invalidate(); }
		}
		
		public Point LEDLocation
		{
			get { return ledLocation; }
			set { ledLocation = value; Invalidate(); }
		}

		public Color LEDEnabledColor
		{
			get { return ledEnabledColor; }
			set { ledEnabledColor = value; Invalidate(); }
		}

		public Color LEDDisabledColor
		{
			get { return ledDisabledColor; }
			set { ledDisabledColor = value; Invalidate(); }
		}

		public LEDButton.LEDShapeType LEDShape
		{
			get { return ledShape; }
			set { ledShape = value; Invalidate(); }
		}

		public bool LEDEnableToggle
		{
			get { return ledEnableToggle; }
			set { ledEnableToggle = value; }
		}
		#endregion

		#region Flasher Members
		bool ledEnableFlash = false;
		System.Windows.Forms.Timer ledFlashTimer;
		int ledFlashInterval = 500;
		public bool LEDEnableFlash
		{
			get { return ledEnableFlash; }
			set 
			{
				// Was: privLEDEnableFlash, now: value or
				// was: false, now: true
				if(value == ledEnableFlash) {
					return;
				}

				// Was: true, now: false
				if(value == false && ledFlashTimer != null) {
					ledFlashTimer.Stop();
					ledFlashTimer = null;
				}

				ledEnableFlash = value;

				// Was: false, now: true
				if(ledEnableFlash == true) {
					ledFlashTimer = new System.Windows.Forms.Timer();
					ledFlashTimer.Tick += new EventHandler(ledFlashTimer_Tick);
					// The interval is read only when the timer starts; later LEDFlashInterval
					// changes are pushed to the running timer by that setter.
					ledFlashTimer.Interval = this.LEDFlashInterval;
					ledFlashTimer.Start();
				}
			}
		}

		private void ledFlashTimer_Tick(object sender, System.EventArgs e)
		{
			// Each tick flips the LED, so one on-off cycle takes two intervals; the default of 500
			// ms gives one blink per second.
			LEDEnable = !LEDEnable;
		}

		public int LEDFlashInterval
		{
			get { return ledFlashInterval; }
			set 
			{ 
				ledFlashInterval = value;
				if(LEDEnableFlash == true && ledFlashTimer != null) {
					ledFlashTimer.Interval = ledFlashInterval;
				}
			}
		}
		#endregion

		#region Image Flasher Members

		private string				imageFlashOriginalImageKey = string.Empty;
		private int					imageFlashOriginalImageIndex = -1;
		private bool				imageEnableFlash = false;
		private Timer				imageFlashTimer;
		private int					imageFlashInterval = 500;

		public bool ImageEnableFlash
		{
			get { return imageEnableFlash; }
			set 
			{
				// Was: privLEDEnableFlash, now: value or
				// was: false, now: true
				if(value == imageEnableFlash) {
					return;
				}

				// Was: true, now: false
				if(value == false && imageFlashTimer != null) {
					imageFlashTimer.Stop();
					imageFlashTimer = null;
					// When flashing stops, the saved key and index are put back, since the last
					// tick may have left the image blanked.
					ImageKey = imageFlashOriginalImageKey;
					ImageIndex = imageFlashOriginalImageIndex;
				}

				imageEnableFlash = value;

				// Was: false, now: true
				if(imageEnableFlash == true) {
					// The current image is saved as flashing starts; the hidden phase uses an
					// empty key and index -1.
					imageFlashOriginalImageKey = ImageKey;
					imageFlashOriginalImageIndex = ImageIndex;

					imageFlashTimer = new System.Windows.Forms.Timer();
					imageFlashTimer.Tick += new EventHandler(imageFlashTimer_Tick);
					imageFlashTimer.Interval = ImageFlashInterval;
					imageFlashTimer.Start();
				}
			}
		}

		/// <summary>
		/// Writes through base so the saved originals are not overwritten. An empty key with no index
		/// is taken to mean the image is in its hidden phase.
		/// </summary>
		private void imageFlashTimer_Tick(object sender, EventArgs e)
		{
			if(this.ImageKey == string.Empty && this.ImageIndex == -1) {
				base.ImageKey = imageFlashOriginalImageKey;
				base.ImageIndex = imageFlashOriginalImageIndex;
			}
			else {
				base.ImageKey = string.Empty;
				base.ImageIndex = -1;
			}
		}

		public int ImageFlashInterval
		{
			get { return imageFlashInterval; }
			set 
			{ 
				imageFlashInterval = value;
				if(ImageEnableFlash == true && imageFlashTimer != null) {
					imageFlashTimer.Interval = imageFlashInterval;
				}
			}
		}

		public new string ImageKey
		{
			get { return base.ImageKey; }
			set 
			{
				// Setting the image from outside also replaces the saved original, so the next
				// tick or the end of flashing shows the new image.
				imageFlashOriginalImageKey = value;
				base.ImageKey = value;
			}
		}

		public new int ImageIndex
		{
			get { return base.ImageIndex; }
			set 
			{
				imageFlashOriginalImageIndex = value;
				base.ImageIndex = value;
			}
		}

		#endregion

	}
}
