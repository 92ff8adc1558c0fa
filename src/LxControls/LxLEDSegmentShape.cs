/*
 * Shapes for LED segments; Rectangle is 0 and the default.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public enum LxLEDSegmentShape
    {
        Rectangle,
        Ellipse,
        Bar
    }
}
