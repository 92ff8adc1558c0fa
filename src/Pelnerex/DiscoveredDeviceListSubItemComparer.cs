using System.Collections;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Util;
using DotNetLib.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex
{
	/// <summary>
	/// Sorts sub-items of the discovered device tree. Items two levels deep compare by bus ID and
	/// ignore the column, column 2 compares as hexadecimal text, and all other columns use logical
	/// string order.
	/// </summary>
	public class DiscoveredDeviceListSubItemComparer : IComparer 
	{
		int col;
		private bool ascending = true;
		public DiscoveredDeviceListSubItemComparer(int col, bool ascending)
		{
			this.col = col;
			this.ascending = ascending;
		}

		public int Compare(object x, object y)
		{
			ContainerListViewSubItem lviX = x as ContainerListViewSubItem;
			ContainerListViewSubItem lviY = y as ContainerListViewSubItem;

			// if this is a bus, then sort on the bus ID not the device name from the BusName property
			// exploit the fact that discovereddevice that are parent-less are Busses
			if(lviX.Item.ParentItem != null && lviX.Item.ParentItem.ParentItem != null &&
				lviY.Item.ParentItem != null && lviY.Item.ParentItem.ParentItem != null) {
				DiscoveredDevice lhs = lviX.Item.Tag as DiscoveredDevice;
				DiscoveredDevice rhs = lviY.Item.Tag as DiscoveredDevice;

				// Subtraction gives the sign of the order. It assumes the two IDs are far enough
				// apart not to overflow an int.
				if(ascending)
					return lhs.BusID - rhs.BusID;
				else
					return rhs.BusID - lhs.BusID;
			}
			else if(col == 2) {
				// Column 2 holds hexadecimal text, so "0A" must sort after "09" rather than by
				// plain character order.
				return StringComparison.HexadecimalStringCompare( lviX.Text, lviY.Text );
			}
			else {
				return StringComparison.LogicalStringCompare( lviX.Text, lviY.Text );
			}
		}

		public int Column
		{
			get { return col; }
			set { col = value; }
		}

		public bool Ascending
		{
			get { return ascending; }
			set { ascending = value; }
		}
	}
}
