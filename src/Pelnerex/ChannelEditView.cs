/*
 * Hosts a ChannelEditPage inside the designer-built panel, set up for inputs, outputs,
 * bidirectionals, submixes and the signal generator of the document's channel manager. Create
 * builds and shows the page, notifications reach the page before the base handler, and Destroy
 * hides it only when the view closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Pelnerex.InstantDesigner;

namespace Dratavia.BRABEVIO.Pelnerex {
    public partial class ChannelEditView : ViewFormImpl {
        
        /// <summary>
        /// Null until Create runs, and Destroy and OnNotify use it, so they depend on Create having
        /// been called first.
        /// </summary>
        ChannelEditPage page;
        
        public ChannelEditView() {
            InitializeComponent();
        }
        
        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent) {
            base.Create(document, template, factory, parent);
            // The page edits the chain's ChannelManager, so the document must be a DeviceChain.
            DeviceChain chain = document as DeviceChain;
            page = new ChannelEditPage(SignalsPageInitFlags.Inputs | SignalsPageInitFlags.Outputs | SignalsPageInitFlags.Bidirectionals
                | SignalsPageInitFlags.Submixes | SignalsPageInitFlags.SignalGenerator, "Channels", "Channel", chain.ChannelManager);
            this.pagePanel.Controls.Add(this.page);
            this.page.Location = new System.Drawing.Point(0, 0);
            // Matching the panel's size before anchoring on all four sides keeps the page filling
            // the panel as the form resizes.
            this.page.Size = this.pagePanel.Size;
            this.page.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.page.ShowPage();
        }
        
        public override void Destroy(bool closeView) {
            if (closeView) {
                page.HidePage();
            }
            base.Destroy(closeView);
        }

        protected override void OnNotify(INotification notification) {
            page.OnNotify(notification);
            base.OnNotify(notification);
        }

        private void closeButton_Click(object sender, EventArgs e) {
            Close();
        }
    }
}
