/*
 * Delegate type that carries LxControlLocationChangedArgs when an Lx control moves.
 */
namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void LxControlLocationChanged(LxControlLocationChangedArgs e);
}
