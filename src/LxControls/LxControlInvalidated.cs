/*
 * Delegate type that carries LxControlInvalidatedArgs when an Lx control is invalidated.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void LxControlInvalidated(LxControlInvalidatedArgs e);
}
