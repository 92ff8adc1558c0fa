/*
 * Shows a bound string in a status label. The string is passed through a format string when one is
 * set, or replaced by substitute text when the bound string is empty. Setting FormatString or
 * EmptyTextSubsitution reassigns BoundText to itself, so Text is rebuilt at once.
 */
using System;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
	public class FormattedToolStripStatusLabel : ToolStripStatusLabel
	{
		private string	emptyTextSubstitution = string.Empty;
		private string	formatString = String.Empty;
		private string	boundText = String.Empty;

		public FormattedToolStripStatusLabel() : base()
		{
		}

		public string BoundText
		{
			get { return boundText; }
			set 
			{
				boundText = value;

				// perform the format and assign it to this controls text property
				if(formatString == String.Empty) {
					Text = boundText;
				}
				else if(boundText == string.Empty && EmptyTextSubsitution != string.Empty) {
					Text = EmptyTextSubsitution;
				}
				else {
                    Text = string.Format(FormatString, boundText);
				}
			}
		}

		public string FormatString
		{
			get { return formatString; }
			set 
			{ 
				formatString = value; 
				BoundText = boundText;
			}
		}

		public string EmptyTextSubsitution
		{
			get { return emptyTextSubstitution; }
			set 
			{
				emptyTextSubstitution = value;
				BoundText = boundText;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
