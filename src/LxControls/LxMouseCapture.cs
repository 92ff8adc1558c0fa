using System.Drawing;

namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// The light-weight control that holds the mouse during a drag, and where in it the mouse
    /// took hold (Offset).
    /// </summary>
    public class LxMouseCapture
    {
        public LxControl CapturedControl { get; set; }

        public bool InCapture { get; set; }

        public Point Offset { get; set; }
    }
}
