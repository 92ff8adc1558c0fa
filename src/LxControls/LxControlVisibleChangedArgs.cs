using System;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// The control that was shown or hidden; its Visible holds the new state.
    /// </summary>
    public class LxControlVisibleChangedArgs : EventArgs
    {
        public LxControlVisibleChangedArgs(LxControl control)
        {
            Control = control;
        }

        public LxControl Control { get; }
    }
}
