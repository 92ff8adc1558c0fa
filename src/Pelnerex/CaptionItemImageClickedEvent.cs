/*
 * Delegate type that reports an image click on a MatrixCaption item by its index.
 */
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void CaptionItemImageClickedEvent(MatrixCaption sender, int index);
}
