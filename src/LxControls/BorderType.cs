/*
 * Border styles for Lx controls; None is 0, so it is the default.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public enum BorderType
    {
        None,
        Line
    }
}
