namespace Dratavia.BRABEVIO.LxControls
{
    /// <summary>
    /// The light-weight control that has the keyboard focus, or null.
    /// </summary>
    public class LxKeyFocus
    {
        public LxControl FocusedControl { get; set; }
    }
}
