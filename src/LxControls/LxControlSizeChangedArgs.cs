using System;
using System.Drawing;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// The control that was resized and its size before.
    /// </summary>
    public class LxControlSizeChangedArgs : EventArgs
    {
        public LxControlSizeChangedArgs(LxControl control, Size oldSize)
        {
            Control = control;
            OldSize = oldSize;
        }

        public LxControl Control { get; }

        public Size OldSize { get; }
    }
}
