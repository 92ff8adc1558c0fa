/*
 * Exposes user minimum and maximum as objects; Copy returns an ISerendipityCommandUserLimits.
 */
namespace Dratavia.BRABEVIO.Commands
{
    public interface ISerendipityCommandUserLimits
    {
        object Minimum { get; }
        object Maximum { get; }

        ISerendipityCommandUserLimits Copy();
    }
}
