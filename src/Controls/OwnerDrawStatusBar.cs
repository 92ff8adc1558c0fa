/*
 * Extends StatusBar so that panels implementing IOwnerDrawStatusBarPanel can draw themselves and
 * handle their own clicks. Panels are asked in collection order, and the first one that returns
 * true stops the search.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
	public class OwnerDrawStatusBar : StatusBar
	{
		public OwnerDrawStatusBar()
		{
			ShowPanels = true;

			// Double buffering is left off in remote sessions.
			if ( !SystemInformation.TerminalServerSession )
			{
				DoubleBuffered = true;
			}
		}

		protected override void OnDrawItem ( StatusBarDrawItemEventArgs e )
		{
			base.OnDrawItem( e );

			foreach ( StatusBarPanel panel in Panels )
			{
				IOwnerDrawStatusBarPanel ownerDrawPanel = panel as IOwnerDrawStatusBarPanel;

				if ( ownerDrawPanel != null )
				{
					// A panel returning true means it took this draw request, so later panels are
					// not asked.
					if ( ownerDrawPanel.OnDraw( e ) )
					{
						break;
					}
				}
			}
		}

		protected override void OnPanelClick ( StatusBarPanelClickEventArgs e )
		{
			bool handled = false;

			foreach ( StatusBarPanel panel in Panels )
			{
				IOwnerDrawStatusBarPanel ownerDrawPanel = panel as IOwnerDrawStatusBarPanel;
	
				if ( ownerDrawPanel != null )
				{
					// The assignment records whether this panel claimed the click. The base
					// handler, and with it the PanelClick event, runs only when no panel did.
					if ( handled = ownerDrawPanel.OnClick( e ) )
					{
						break;
					}
				}
			}

			if ( !handled )
			{
				base.OnPanelClick( e );
			}
		}
	}
}
