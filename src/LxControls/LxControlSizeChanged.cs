/*
 * Delegate type that carries LxControlSizeChangedArgs when an Lx control is resized.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void LxControlSizeChanged(LxControlSizeChangedArgs e);
}
