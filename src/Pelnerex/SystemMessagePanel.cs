/*
 * A status-bar panel that draws itself and shows the current system message. ShowMessage stores
 * the message, sets the tooltip and invalidates the area the panel last occupied. OnDraw paints a
 * gray border and the message text in the message's colour, and it records the bounds that OnClick
 * tests before opening the system messages view.
 */
using System;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Controls;
using System.Drawing;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class SystemMessagePanel : StatusBarPanel, IOwnerDrawStatusBarPanel
    {
        protected Rectangle panelRect;

        public SystemMessagePanel()
        {
            Style = StatusBarPanelStyle.OwnerDraw;
        }

        #region IOwnerDrawStatusBarPanel Members

        public bool OnDraw(StatusBarDrawItemEventArgs e)
        {
            bool drawn = false;

            SystemMessagePanel panel = e.Panel as SystemMessagePanel;

            if (panel == null)
                return false;

            // This is the only place in this class that sets panelRect, so Invalidate and OnClick
            // use the area from the latest draw; until the first draw the rectangle is empty.
            panelRect = e.Bounds;

            Pen p = new Pen(Color.DarkGray, 1);
            Rectangle r = e.Bounds;
            r.Inflate(-1, -1);
            r.Offset(0, -1);
            e.Graphics.DrawRectangle(p, r);
            p.Dispose();

            if (currentMessage != null)
            {
                RectangleF textRect = new RectangleF(e.Bounds.X + 4, e.Bounds.Y + 2, e.Bounds.Width, e.Bounds.Height);

                SolidBrush br = new SolidBrush(currentMessage.Color);

                e.Graphics.DrawString(currentMessage.Text, e.Font, br, textRect,
                            StringFormat.GenericTypographic);

                br.Dispose();

                drawn = true;
            }

            // The method returns true only when text was drawn. With no message, the border is
            // still painted but false is returned.
            return drawn;
        }

        public bool OnClick(StatusBarPanelClickEventArgs e)
        {
            bool clicked = false;

            SystemMessagePanel panel = e.StatusBarPanel as SystemMessagePanel;

            if (panel == null)
                return false;

            if (panelRect.Contains(e.X, e.Y))
            {
                clicked = true;
                DocViewFactory.Instance.ShowView("SystemMessagesView", AppView.Application);
            }

            return clicked;
        }

        public void Invalidate()
        {
            Parent.Invalidate(panelRect);
        }

		#endregion

        public void ShowMessage(SystemMessage message)
        {
            currentMessage = message;
            // A null message leaves nothing to draw on the next repaint, but the previous tooltip
            // text stays in place.
            if (currentMessage != null)
            {
                ToolTipText = currentMessage.Text;
            }
            Invalidate();
        }

        SystemMessage currentMessage;

    }
}
