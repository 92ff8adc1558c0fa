/*
 * Delegate type that reports a MatrixCaptionItem together with its new text.
 */
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void CaptionItemTextChangedEvent(MatrixCaptionItem item, string newText);
}
