/*
 * Tracks keyboard focus and mouse capture for Lx controls. It offers begin, end and validate calls
 * for the focused object, and a call for a focused control that is being disposed.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public interface ILxControlFocusManager
    {
        LxKeyFocus KeyFocus { get; }
        LxMouseCapture MouseCapture { get; set; }
        void FocusedControlBeginValidation(object focus);
        void FocusedControlEndValidation(object focus);
        void FocusedControlValidate(object focus);
        void DisposingFocusedControl(LxControl control);
    }
}
