/*
 * Carries a Cancel flag that a click handler sets to stop the action that raised the event.
 */
using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
	#region CancellableButtonClickedEventArgs

	public class CancellableButtonClickedEventArgs : EventArgs 
	{
		private bool cancel;
		
		public CancellableButtonClickedEventArgs()
		{
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

	}

	#endregion
}
