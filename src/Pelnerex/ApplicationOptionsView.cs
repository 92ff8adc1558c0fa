/*
 * Builds a fixed-size dialog with one tab for each of seven option pages and makes itself the host
 * of every page, so pages read and write options through LoadOption and SaveOption against the
 * attribute store of the view's document. Create loads every page once the base view has been
 * created. OK runs SaveOptions on every page and then closes with an OK result. Cancel closes
 * without saving. Notifications the view receives are passed on to every page in array order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The Options dialog: one tab per options page. The pages read and write the options of the
    /// Application document; OK saves every page, Cancel saves nothing.
    /// </summary>
    public class ApplicationOptionsView : ViewFormImpl, IApplicationOptionsPageHost
    {
        private TabControl tabControl;
        private Button okButton;
        private Button cancelButton;
        private ApplicationOptionsPage[] pages;

        public ApplicationOptionsView()
        {
            // The order of this array is the tab order and also the order in which pages load,
            // save and receive notifications.
            pages = new ApplicationOptionsPage[] { new MatrixOptionsPage(), new MetersOptionsPage(), new TelephonyOptionsPage(),
                new WiringOptionsPage(), new ConnectOptionsPage(), new AddressBookOptionsPage(), new PresetRecorderOptionsPage() };
            tabControl = new TabControl();
            tabControl.SetBounds(8, 8, 524, 300);
            tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            foreach (ApplicationOptionsPage page in pages)
            {
                // Caption is read once, here in the constructor, so a page must set it in its own
                // constructor for its tab to show it.
                TabPage tab = new TabPage(page.Caption);
                page.Dock = DockStyle.Fill;
                // The host is set before any load, so LoadOptions can reach the document through
                // this view.
                page.PageHost = this;
                tab.Controls.Add(page);
                tabControl.TabPages.Add(tab);
            }
            okButton = new Button();
            okButton.Text = AppView.UIStringsResourceManager.GetString("OKButtonCaption");
            okButton.SetBounds(372, 316, 75, 23);
            okButton.Click += new EventHandler(okButton_Click);
            cancelButton = new Button();
            cancelButton.Text = AppView.UIStringsResourceManager.GetString("CancelButtonCaption");
            cancelButton.SetBounds(457, 316, 75, 23);
            cancelButton.Click += new EventHandler(cancelButton_Click);
            okButton.Anchor = cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ClientSize = new Size(540, 347);
            Controls.AddRange(new Control[] { tabControl, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            Text = AppView.UIStringsResourceManager.GetString("OptionsDlgCaption");
        }

        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            // Pages load only after base.Create has been given the document, because LoadOption
            // reads through Document.
            base.Create(document, template, factory, parent);
            foreach (ApplicationOptionsPage page in pages)
                page.LoadOptions();
        }

        public ApplicationOptionsPage[] Pages
        {
            get { return pages; }
        }

        public object LoadOption(string name)
        {
            // A page's option is simply the document attribute with the same name, so a page and
            // the document must agree on the names.
            return Document.AttributeStore.GetValue(name);
        }

        public void SaveOption(string name, object value)
        {
            Document.AttributeStore.SetValue(name, value);
        }

        protected override void OnNotify(INotification notification)
        {
            // Every page sees every notification, whether or not it concerns that page's options.
            foreach (ApplicationOptionsPage page in pages)
                page.OnNotify(notification);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // All pages write into the document's store before the result is set and the dialog
            // closes.
            foreach (ApplicationOptionsPage page in pages)
                page.SaveOptions();
            viewDialogResult = ViewDialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel calls no SaveOptions, so the pages' edits are not written to the document's
            // attribute store.
            viewDialogResult = ViewDialogResult.Cancel;
            Close();
        }
    }
}
