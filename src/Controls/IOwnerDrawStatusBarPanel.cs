using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
    // Defines the interface for the owner drawn status bar panel.
    public interface IOwnerDrawStatusBarPanel
    {
        /// <summary>
        /// Returns whether the panel did the drawing itself.
        /// </summary>
        bool OnDraw(StatusBarDrawItemEventArgs e);
        bool OnClick(StatusBarPanelClickEventArgs e);
        void Invalidate();
    }
}
