/*
 * Draws a two-row pin header of 25 pins, 13 on top and 12 below, numbers each enabled pin from
 * DeviceId and PortIndex, and lets the user select pins with the mouse. CreatePins builds the pins
 * once. UpdatePinRectangles lays them out whenever the control is resized or ShowPinLEDs changes.
 * OnPaint then draws the outline, pins, numbers, red selection frames and optional LED strips. A
 * pin's LEDActive setter raises an event that repaints only that pin's LED. Holding Ctrl, tracked
 * through key events, makes clicks add to the selection instead of replacing it.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Dratavia.BRABEVIO.Controls;
    using Dratavia.BRABEVIO.DocView;
    using Dratavia.BRABEVIO.Util;

    public class LogicPinSelecter : UserControl
    {
        /// <summary>
        /// The row sizes fix the 25-pin total used by the loops, and the top count divides the
        /// width in UpdatePinRectangles.
        /// </summary>
        private const int numFirstRowPins = 13;
        private const int numSecondRowPins = 12;

        private Rectangle outlineRect;
        private bool showPinLEDs;
        private IContainer components;
        /// <summary>
        /// Indices 0 to 12 are the top row and 13 to 24 the bottom row. selectedPins holds a subset
        /// with no duplicates.
        /// </summary>
        private List<LogicPin> pins = new List<LogicPin>();
        private List<LogicPin> selectedPins = new List<LogicPin>();
        private int portIndex = 1;
        private int deviceId = 1;
        /// <summary>
        /// Set on a key down with Ctrl held and cleared on a key up once Ctrl is no longer held.
        /// </summary>
        private bool controlKeyPressed;

        public LogicPinSelecter()
        {
            // Pins must exist first, because the Size set in InitializeComponent raises OnResize,
            // which indexes into pins.
            this.CreatePins();
            this.InitializeComponent();
        }

        protected void CreatePins()
        {
            for (int i = 0; i < 25; ++i)
            {
                LogicPin pin = new LogicPin(new Rectangle());
                // The end pins are drawn dark gray without a number, can't be selected, and get no
                // LED.
                if ((i == 0) || (i == 24))
                    pin.Enabled = false;

                pin.LEDPinActive += new LEDPinActiveEvent(pin_LEDPinActive);
                pins.Add(pin);
            }

            UpdateGlobalIndices();
        }

        /// <summary>
        /// Pins 1 to 11 and 13 to 24 count from 1 within their row, plus 22 per device step and 11
        /// per port step. Pin 12 instead adds 2 per device and 1 per port. With DeviceId 1 and
        /// PortIndex 2, pin 1 is 1+0+11=12, pin 13 is (13-12)+0+11=12, and pin 12 is 1+0+1=2. Pin 0
        /// keeps its default 0.
        /// </summary>
        private void UpdateGlobalIndices()
        {
            for (int i = 0; i < 25; ++i)
            {
                if (i > 0 && i < numSecondRowPins)
                {
                    this.pins[i].GlobalIndex = i + ((this.DeviceId - 1) * 22) + ((this.PortIndex - 1) * 11);
                }
                else if (i == numSecondRowPins)
                {
                    this.pins[i].GlobalIndex = (i - 11) + ((this.DeviceId - 1) * 2) + (this.PortIndex - 1);
                }
                else if (i > numSecondRowPins)
                {
                    this.pins[i].GlobalIndex = (i - numSecondRowPins) + ((this.DeviceId - 1) * 22) + ((this.PortIndex - 1) * 11);
                }
            }
        }

        /// <param name="pin"></param>
        private void pin_LEDPinActive(LogicPin pin)
        {
            // Repaints only the LED strip, so an LED change doesn't redraw the whole control.
            this.Invalidate(pin.LEDRectangle);
        }

        protected void UpdatePinRectangles()
        {
            outlineRect = this.ClientRectangle;
            outlineRect.Inflate(-2, -2);

            // For a 244x56 control with LEDs, the outline is 240x52. pinWidth is 236/13-2=16 and
            // pinHeight is 48/2-4-5=15, so pins step 18 px across the row.
            int pinWidth = (outlineRect.Width - 4) / numFirstRowPins - 2;
            int pinHeight = (outlineRect.Height - 4) / 2 - 4 - (this.showPinLEDs ? 5 : 0);

            int i, j;
            // j = 12 - i places pin 0 at the right end and pin 12 at the left. Each LED strip sits
            // 5 px above its pin.
            for (i = numSecondRowPins; i >= 0; --i)
            {
                j = numSecondRowPins - i;
                pins[j].Rectangle = new Rectangle(outlineRect.Left + 4 + i * (pinWidth + 2), outlineRect.Top + 4 + (this.showPinLEDs ? 4 : 0), pinWidth, pinHeight);
                if (this.showPinLEDs)
                    pins[j].LEDRectangle = new Rectangle(pins[j].Rectangle.Left + 2, pins[j].Rectangle.Top - 5, pins[j].Rectangle.Width - 3, 3);
            }

            // j = 24 - i places pin 13 at the right and pin 24 at the left. The row is shifted
            // right by half a pin width, and its LED strips sit 3 px below the pins.
            for (i = 11; i >= 0; --i)
            {
                j = 24 - i;
                pins[j].Rectangle = new Rectangle(outlineRect.Left + 5 + pinWidth / 2 + i * (pinWidth + 2), outlineRect.Top + 8 + (this.showPinLEDs ? 5 : 0) + pinHeight, pinWidth, pinHeight);
                if (this.showPinLEDs)
                    pins[j].LEDRectangle = new Rectangle(pins[j].Rectangle.Left + 2, pins[j].Rectangle.Top + pins[j].Rectangle.Height + 3, pins[j].Rectangle.Width - 3, 3);
            }
        }

        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Rectangles are recomputed before the base class raises Resize.
            UpdatePinRectangles();
            base.OnResize(e);
        }

        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush b = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(b, this.ClientRectangle);

            base.OnPaintBackground(e);
        }

        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Save and Restore keep anti-aliasing to the rounded outline, so the pin boxes are
            // drawn with the previous smoothing mode.
            GraphicsState savedState = e.Graphics.Save();
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            GraphicsUtil.FillRoundRectangle(e.Graphics, Brushes.LightGray, outlineRect, 4);
            GraphicsUtil.DrawRoundRectangle(e.Graphics, Pens.Black, outlineRect, 4);
            e.Graphics.Restore(savedState);

            // The pen is created only when something is selected and is disposed after the loop.
            Pen selectionPen = null;
            if (this.selectedPins.Count > 0)
            {
                selectionPen = new Pen(Color.Red);
                selectionPen.Width = 2;
            }

            int i;
            for (i = 0; i < this.pins.Count; ++i)
            {
                e.Graphics.FillRectangle(this.pins[i].Enabled ? Brushes.LightGray : Brushes.DarkGray, this.pins[i].Rectangle);
                e.Graphics.DrawRectangle(Pens.Black, this.pins[i].Rectangle);
                if (this.pins[i].Enabled)
                {
                    Rectangle r = this.pins[i].Rectangle;
                    r.Offset(1, 0);
                    TextRenderer.DrawText(e.Graphics, this.pins[i].GlobalIndex.ToString(), this.Font, r, Color.Black,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }

                if (this.selectedPins.Contains(this.pins[i]))
                    e.Graphics.DrawRectangle(selectionPen, this.pins[i].Rectangle);
            }

            if (this.showPinLEDs)
            {
                // Only pins 1 to 23 draw an LED. The disabled end pins have no LED rectangle set.
                for (i = 1; i < this.pins.Count - 1; ++i)
                {
                    e.Graphics.FillRectangle(this.pins[i].LEDActive ? Brushes.LimeGreen : Brushes.Black, this.pins[i].LEDRectangle);
                }
            }

            if (selectionPen != null)
                selectionPen.Dispose();

            base.OnPaint(e);
        }

        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control)
                controlKeyPressed = true;
            base.OnKeyDown(e);
        }

        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!e.Control)
                controlKeyPressed = false;
            base.OnKeyUp(e);
        }

        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Without Ctrl, each click replaces the selection, and a click outside all pins clears
            // it. With Ctrl, clicking an already selected pin keeps it selected.
            if (!controlKeyPressed)
                selectedPins.Clear();

            for (int i = 0; i < this.pins.Count; ++i)
            {
                // The assignment records on every pin whether this click hit it. Only enabled hits
                // are added, and the Contains check prevents duplicates.
                if ((this.pins[i].MouseDown = this.pins[i].Rectangle.Contains(e.Location) && this.pins[i].Enabled) && !selectedPins.Contains(this.pins[i]))
                    selectedPins.Add(this.pins[i]);
            }

            this.Invalidate();
            base.OnMouseDown(e);
        }

        public bool ShowPinLEDs
        {
            get { return showPinLEDs; }
            set
            {
                // LED space changes pin height and vertical offsets, so the layout is rebuilt.
                this.showPinLEDs = value;
                this.UpdatePinRectangles();
                this.Invalidate();
            }
        }

        public int DeviceId
        {
            get { return deviceId; }
            set
            {
                // Renumbers all pins from the new value.
                this.deviceId = value;
                this.UpdateGlobalIndices();
            }
        }

        public int PortIndex
        {
            get { return portIndex; }
            set
            {
                this.portIndex = value;
                this.UpdateGlobalIndices();
            }
        }

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LogicPinSelecter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "LogicPinSelecter";
            this.Size = new Size(282, 69);
            this.ResumeLayout(false);
        }

        #region LogicPin class

        /// <summary>
        /// Holds one pin's hit rectangle, LED rectangle, flags and displayed number. The owning
        /// control sets the rectangles and number.
        /// </summary>
        private class LogicPin
        {
            private LEDPinActiveEvent m_LEDPinActive;
            private Rectangle rect;
            private Rectangle ledRect;
            private bool mouseDown, ledActive;
            private bool enabled = true;
            private int globalIndex;

            /// <param name="rect"></param>
            public LogicPin(Rectangle rect)
            {
                this.rect = rect;
            }

            public Rectangle Rectangle
            {
                get { return this.rect; }
                set { this.rect = value; }
            }
            
            public Rectangle LEDRectangle
            {
                get { return this.ledRect; }
                set { this.ledRect = value; }
            }

            public bool MouseDown
            {
                get { return this.mouseDown; }
                set { this.mouseDown = value; }
            }

            public bool LEDActive
            {
                get { return this.ledActive; }
                set
                {
                    // Raises LEDPinActive on every set, even when the value is unchanged.
                    this.ledActive = value;
                    if (this.m_LEDPinActive != null)
                        this.m_LEDPinActive(this);
                }
            }

            public bool Enabled
            {
                get { return this.enabled; }
                set { this.enabled = value; }
            }

            public int GlobalIndex
            {
                get { return this.globalIndex; }
                set { this.globalIndex = value; }
            }

            public event LEDPinActiveEvent LEDPinActive
            {
                // Explicit accessors store subscribers in m_LEDPinActive, which the LEDActive
                // setter invokes.
                add { this.m_LEDPinActive = (LEDPinActiveEvent)Delegate.Combine(this.m_LEDPinActive, value); }
                remove { this.m_LEDPinActive = (LEDPinActiveEvent)Delegate.Remove(this.m_LEDPinActive, value); }
            }
        }

        #endregion

        private delegate void LEDPinActiveEvent(LogicPin pin);
    }
}
