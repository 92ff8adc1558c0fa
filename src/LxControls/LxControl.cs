using System;
using System.Drawing;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// A light-weight control without a window of its own. The host panel paints it with Paint
    /// and redraws what its Invalidated, LocationChanged, SizeChanged and VisibleChanged events
    /// report.
    /// </summary>
    public abstract class LxControl
    {
        private Rectangle bounds;
        private bool visible = true;
        private string text = String.Empty;

        public event LxControlInvalidated Invalidated;
        public event LxControlLocationChanged LocationChanged;
        public event LxControlSizeChanged SizeChanged;
        public event LxControlVisibleChanged VisibleChanged;
        public event TextChangedHandler TextChanged;

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        public Point Location
        {
            get { return bounds.Location; }
            set { SetBounds(new Rectangle(value, bounds.Size)); }
        }

        public Size Size
        {
            get { return bounds.Size; }
            set { SetBounds(new Rectangle(bounds.Location, value)); }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (value != visible)
                {
                    visible = value;
                    VisibleChanged?.Invoke(new LxControlVisibleChangedArgs(this));
                }
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                if (value != text)
                {
                    text = value;
                    TextChanged?.Invoke(this);
                    Invalidate();
                }
            }
        }

        private void SetBounds(Rectangle newBounds)
        {
            Rectangle oldBounds = bounds;
            bounds = newBounds;
            if (oldBounds.Location != bounds.Location)
            {
                LocationChanged?.Invoke(new LxControlLocationChangedArgs(this, oldBounds.Location));
            }
            if (oldBounds.Size != bounds.Size)
            {
                SizeChanged?.Invoke(new LxControlSizeChangedArgs(this, oldBounds.Size));
            }
        }

        /// <summary>
        /// Asks the host to repaint the control's bounds.
        /// </summary>
        public void Invalidate()
        {
            Invalidated?.Invoke(new LxControlInvalidatedArgs(this, bounds));
        }

        /// <summary>
        /// Draws the control at its Bounds, which are in the host's coordinates.
        /// </summary>
        public abstract void Paint(Graphics g);
    }
}
