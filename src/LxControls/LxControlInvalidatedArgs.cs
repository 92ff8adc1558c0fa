using System;
using System.Drawing;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// The control and the area of the host to repaint.
    /// </summary>
    public class LxControlInvalidatedArgs : EventArgs
    {
        public LxControlInvalidatedArgs(LxControl control, Rectangle invalidRectangle)
        {
            Control = control;
            InvalidRectangle = invalidRectangle;
        }

        public LxControl Control { get; }

        public Rectangle InvalidRectangle { get; }
    }
}
