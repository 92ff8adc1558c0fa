/*
 * Slider kinds, either standard or bitmap; Standard is 0 and the default.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public enum LxSliderType
    {
        Standard,
        Bitmap
    }
}
