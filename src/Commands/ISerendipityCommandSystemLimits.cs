/*
 * Exposes a command's system resolution and range bounds as untyped objects, plus its maximum
 * string length.
 */
namespace Dratavia.BRABEVIO.Commands
{
    public interface ISerendipityCommandSystemLimits
    {
        object Resolution { get; }
        object Maximum { get; }
        object Minimum { get; }

        int MaxStringLength { get; }
    }
}
