/*
 * Exposes meter scale, range, offset and default as untyped object values, which callers must
 * cast.
 */
namespace Dratavia.BRABEVIO.Commands
{
    public interface ISerendipityMeterParameters
    {
        object Scale { get; }
        object Maximum { get; }
        object Minimum { get; }
        object Offset { get; }
        object Default { get; }
    }
}
