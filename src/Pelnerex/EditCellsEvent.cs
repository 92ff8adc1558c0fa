/*
 * Delegate type that hands a SourceGrid3 Selection of cells to the handler.
 */
using SourceGrid3;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void EditCellsEvent(Selection cellSelection);
}
