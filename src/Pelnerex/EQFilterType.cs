/*
 * EQ filter kinds; None is 0 and therefore the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum EQFilterType
    {
        None,
        LowPass,
        LowShelf,
        HighPass,
        HighShelf,
        Graphic,
        Parametric,
    }
}
