/*
 * Value interpretations for Lx text controls; Text is 0 and the default.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public enum LxTextValueType
    {
        Text,
        Float,
        Int,
        Time
    }
}
