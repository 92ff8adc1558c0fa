using System;
using System.Drawing;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// The control that moved and where it was before.
    /// </summary>
    public class LxControlLocationChangedArgs : EventArgs
    {
        public LxControlLocationChangedArgs(LxControl control, Point oldLocation)
        {
            Control = control;
            OldLocation = oldLocation;
        }

        public LxControl Control { get; }

        public Point OldLocation { get; }
    }
}
