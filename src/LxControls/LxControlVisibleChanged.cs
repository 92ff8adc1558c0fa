/*
 * Delegate type that carries LxControlVisibleChangedArgs when an Lx control's visibility changes.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void LxControlVisibleChanged(LxControlVisibleChangedArgs e);
}
