/*
 * Delegate type that reports a text click on a MatrixCaption item by its index.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void CaptionItemTextClickedEvent(MatrixCaption sender, int index);
}
