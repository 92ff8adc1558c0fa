/*
 * Delegate type that receives the LxControl whose text changed.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void TextChangedHandler(LxControl sender);
}
