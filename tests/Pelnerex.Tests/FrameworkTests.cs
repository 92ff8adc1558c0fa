/*
 * Tests framework pieces: panels of an owner-drawn status bar, the system message panel and its
 * list, notification routing between documents, and binding an attribute to a control in both
 * directions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Makes the protected panelRect readable, so the test can check the area each panel was
        /// drawn in.
        /// </summary>
        private class BoundsProgressPanel : ProgressPanel
        {
            public Rectangle Bounds { get { return panelRect; } }
        }

        [Fact]
        public void EachProgressPanelKeepsItsOwnBounds()
        {
            OwnerDrawStatusBar bar = new OwnerDrawStatusBar();
            bar.Size = new Size(400, 22);
            BoundsProgressPanel first = new BoundsProgressPanel(), second = new BoundsProgressPanel();
            bar.Panels.AddRange(new StatusBarPanel[] { first, second });
            using (Bitmap bmp = new Bitmap(400, 22))
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 22));
            // The first panel must have a width and end at or before the point where the second
            // begins.
            Assert.True(first.Bounds.Width > 0 && first.Bounds.Right <= second.Bounds.Left);
        }

        [Fact]
        public void StartShowsSystemMessagesAndTheirList()
        {
            AppView appView = Program.Start(new string[0]);
            try
            {
                DocViewFactory factory = DocViewFactory.Instance;
                Assert.Same(factory.Root, AppView.Application);
                // A child Application document sends the message, yet the AppView's panel shows
                // it.
                IDocument child = factory.CreateDocument("Application", factory.Root);
                child.SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage("Saved") });
                Assert.Equal("Saved", appView.SystemMessagePanel.ToolTipText);

                SystemMessagePanel panel = appView.SystemMessagePanel;
                using (Bitmap bmp = new Bitmap(200, 20))
                using (Graphics g = Graphics.FromImage(bmp))
                    panel.OnDraw(new StatusBarDrawItemEventArgs(g, appView.Font, new Rectangle(0, 0, 200, 20), 0, DrawItemState.None, panel));
                // A left click must be handled and must open a SystemMessagesView under the root;
                // its list shows the text in the second column.
                Assert.True(panel.OnClick(new StatusBarPanelClickEventArgs(panel, MouseButtons.Left, 1, 5, 5)));
                SystemMessagesView view = (SystemMessagesView)factory.FindView("SystemMessagesView", factory.Root);
                Assert.Equal("Saved", view.MessageList.Items[0].SubItems[1].Text);
            }
            finally
            {
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void NotificationsGoUpAndDownButNotToSiblings()
        {
            DocViewFactory factory = new DocViewFactory();
            factory.AddDocumentTemplate("Doc", typeof(DocumentImpl));
            IDocument root = factory.CreateDocument("Doc", null);
            IDocument sender = factory.CreateDocument("Doc", root);
            IDocument sibling = factory.CreateDocument("Doc", root);
            IDocument grandChild = factory.CreateDocument("Doc", sender);
            List<IDocument> reached = new List<IDocument>();
            foreach (IDocument doc in new IDocument[] { root, sender, sibling, grandChild })
            {
                IDocument d = doc;
                doc.Notify += delegate(INotification n) { Assert.Same(sender, n.Sender); reached.Add(d); };
            }
            sender.SendNotify(NotificationMessage.ChannelAdded, new object[] { "Mic 1" });
            // The sender is reached first, then its parent, then its child. The sibling is never
            // reached, and every handler sees the original sender.
            Assert.Equal(new IDocument[] { sender, root, grandChild }, reached);
            factory.Destroy();
        }

        [Fact]
        public void BindingShowsTheAttributeAndWritesTheControlBack()
        {
            AttributeStore store = new AttributeStore();
            store.AddAttribute("mute", false);
            List<bool> changes = new List<bool>();
            store.AttributeChanged += delegate(IAttributeStore s, IAttribute att, bool isDeviceUpdate) { changes.Add(isDeviceUpdate); };
            CheckBox box = new CheckBox();
            BindingCollection bc = new BindingCollection(store, box);
            bc.AddBinding(box, "Checked", "CheckedChanged", "mute");

            // A device update given as the string "1" checks the box, and unchecking writes false
            // back. The three writes raise just two AttributeChanged events: the device update
            // (flag true) and one with the flag false.
            store.SetDeviceValue("mute", "1");
            Assert.True(box.Checked);
            box.Checked = false;
            Assert.Equal(false, store.GetValue("mute"));
            store.SetValue("mute", false);
            Assert.Equal(new bool[] { true, false }, changes);

            // After RemoveAllBindings, changing the control no longer changes the store.
            bc.RemoveAllBindings();
            box.Checked = true;
            Assert.Equal(false, store.GetValue("mute"));
        }
    }
}
