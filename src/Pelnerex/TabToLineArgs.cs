namespace Dratavia.BRABEVIO.Pelnerex
{
	//==========================================================================
	/// Generic class for packaging event args to return to the spreadsheet from an event
	/// that is fired from some method in a form. The primary use is for cell types like
	/// pop-up spinners that have a re-entrant method launch a form. The returned event
	/// args allow one to abort the navigation to another cell so as not to cause
	/// re-entrance while the first call (to the form) is still operating.
	//==========================================================================
	public class TabToLineArgs
	{
		/// <summary>
		/// Defaults to false, so navigation to the next cell proceeds unless a handler sets Cancel.
		/// </summary>
		private bool cancel = false;

		public TabToLineArgs()
		{
		}

		/// <summary>
		/// Set to true while a launched form is still running so the grid does not move and
		/// re-enter the same method.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

	}

}
