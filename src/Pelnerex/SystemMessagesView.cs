/*
 * Shows the session's system messages in a two-column details list of time and text, each row
 * drawn in the message's color. On creation it loads the messages the document already holds. It
 * then appends each new one that arrives as a SystemMessage notification and scrolls it into view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Lists the system messages of this session, newest last.
    /// </summary>
    public class SystemMessagesView : ViewFormImpl
    {
        private ListView messageList;

        public SystemMessagesView()
        {
            this.messageList = new ListView();
            this.messageList.Dock = DockStyle.Fill;
            this.messageList.View = System.Windows.Forms.View.Details;
            this.messageList.FullRowSelect = true;
            this.messageList.Columns.Add("Time", 80);
            this.messageList.Columns.Add("Message", 480);
            this.ClientSize = new Size(580, 300);
            this.Controls.Add(this.messageList);
            this.Name = "SystemMessagesView";
            this.ShowInTaskbar = false;
            this.Text = "System Messages";
        }

        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);
            // The document has to be the Application, whose SystemMessages hold the messages
            // posted before this view existed.
            foreach (SystemMessage message in ((Application)document).SystemMessages)
                AddMessage(message);
        }

        public ListView MessageList
        {
            get { return messageList; }
        }

        protected override void OnNotify(INotification notification)
        {
            // Other notifications are ignored, and the first parameter carries the new message.
            if (notification.Message == NotificationMessage.SystemMessage)
                AddMessage((SystemMessage)notification.Parameters[0]);
        }

        private void AddMessage(SystemMessage message)
        {
            // The item's text fills the Time column and the subitem fills the Message column,
            // matching the column order set in the constructor.
            ListViewItem item = messageList.Items.Add(message.Time.ToLongTimeString());
            item.SubItems.Add(message.Text);
            item.ForeColor = message.Color;
            item.EnsureVisible();
        }
    }
}
