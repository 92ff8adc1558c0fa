/*
 * Read-only access to an EQ filter's type, plotting engine and info.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IEQFilter
    {
        EQFilterType FilterType { get; }
        EQPlottingEngine PlottingEngine { get; }
        EQFilterInfo FilterInfo { get; }
    }
}
