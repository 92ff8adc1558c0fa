/*
 * Shows a wizard's pages one at a time. The pages are Controls added to panelPage, and the chosen
 * sequence lists the order they appear in. sequenceIndex picks one of the page sequences, and
 * pageIndex is the current position within it; together they resolve the shown page through
 * CurrentPage. OnLoad shows the first selected page. After that, each move hides the old page,
 * changes pageIndex, shows the new page and refreshes the buttons. Finish lets FinishClicked
 * handlers veto closing; Cancel closes with a Cancel result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    /// <summary>
    /// A wizard: pages shown one at a time in panelPage, in the order of the chosen page
    /// sequence, with Back, Next, Finish and Cancel. Next leaves a page only when the page can
    /// continue; Finish raises FinishClicked and closes unless a handler cancels.
    /// </summary>
    public class WizardView : ViewFormImpl
    {
        protected List<IWizardPage> pages = new List<IWizardPage>();
        /// <summary>
        /// Each sequence holds indexes into pages; for example, {0, 2, 3} shows pages 0, 2 and 3
        /// and skips page 1.
        /// </summary>
        protected List<int[]> pageSequences = new List<int[]>();
        /// <summary>
        /// A position within the current sequence, not an index into pages.
        /// </summary>
        protected int pageIndex;
        protected int sequenceIndex;

        protected Button bnBack;
        protected Button bnNext;
        protected Button bnFinish;
        protected Button bnCancel;
        protected Panel panelPage;
        protected Panel panelHeader;

        private string windowCaptionBase = string.Empty;

        public event CancellableButtonClickedEvent FinishClicked;

        public WizardView()
        {
            InitializeComponent();
            // Closing by the window's X counts as Cancel.
            viewDialogResult = ViewDialogResult.Cancel;
        }

        public string WindowCaptionBase
        {
            get { return windowCaptionBase; }
            set { windowCaptionBase = value; }
        }

        /// <summary>
        /// OnLoad shows the page that PageIndex and SequenceIndex select, so both must be in range
        /// by then.
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; }
        }

        public int SequenceIndex
        {
            get { return sequenceIndex; }
            set { sequenceIndex = value; }
        }

        /// <summary>
        /// Whether Finish may be pressed on the last page.
        /// </summary>
        public virtual bool EnableFinishButton
        {
            get { return true; }
        }

        /// <summary>
        /// Adds a page (a control implementing IWizardPage); pages are numbered in the order added.
        /// </summary>
        public void AddPage(IWizardPage page)
        {
            Control control = (Control)page;
            control.Visible = false;
            control.Dock = DockStyle.Fill;
            panelPage.Controls.Add(control);
            pages.Add(page);
        }

        public void AddPageSequence(int[] sequence)
        {
            pageSequences.Add(sequence);
        }

        private IWizardPage CurrentPage
        {
            // Throws if sequenceIndex, pageIndex or the stored page number is out of range.
            get { return pages[pageSequences[sequenceIndex][pageIndex]]; }
        }

        /// <summary>
        /// Back on all but the first page, Next on all but the last, Finish on the last; the
        /// caption names the step.
        /// </summary>
        public void UpdateNavigationButtons()
        {
            // With a three-page sequence at pageIndex 2, Back is enabled, Next is hidden, Finish
            // is shown and the caption reads "base - Step: 3 of 3".
            int count = pageSequences[sequenceIndex].Length;
            bnBack.Enabled = pageIndex > 0;
            bnNext.Visible = pageIndex < count - 1;
            bnFinish.Visible = !bnNext.Visible;
            bnFinish.Enabled = EnableFinishButton;
            Text = string.Format("{0} - Step: {1} of {2}", windowCaptionBase, pageIndex + 1, count);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CurrentPage.ShowPage();
            UpdateNavigationButtons();
        }

        private void MoveTo(int index)
        {
            // The old page must be hidden before pageIndex changes, because CurrentPage reads
            // pageIndex.
            CurrentPage.HidePage();
            pageIndex = index;
            CurrentPage.ShowPage();
            UpdateNavigationButtons();
        }

        private void bnBack_Click(object sender, EventArgs e)
        {
            MoveTo(pageIndex - 1);
        }

        private void bnNext_Click(object sender, EventArgs e)
        {
            // The page can refuse to advance; Back has no such check.
            if (CurrentPage.CanContinue())
                MoveTo(pageIndex + 1);
        }

        private void bnFinish_Click(object sender, EventArgs e)
        {
            CancellableButtonClickedEventArgs args = new CancellableButtonClickedEventArgs();
            // A handler keeps the wizard open by setting args.Cancel.
            if (FinishClicked != null)
                FinishClicked(this, args);
            if (args.Cancel)
                return;
            viewDialogResult = ViewDialogResult.OK;
            isClosing = true;
            Close();
        }

        private void bnCancel_Click(object sender, EventArgs e)
        {
            // The wizard closes without asking the current page.
            viewDialogResult = ViewDialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.bnBack = new Button();
            this.bnNext = new Button();
            this.bnFinish = new Button();
            this.bnCancel = new Button();
            this.panelPage = new Panel();
            this.panelHeader = new Panel();
            this.SuspendLayout();
            Button[] buttons = { this.bnBack, this.bnNext, this.bnFinish, this.bnCancel };
            string[] texts = { "< &Back", "&Next >", "&Finish", "Cancel" };
            EventHandler[] clicks = { this.bnBack_Click, this.bnNext_Click, this.bnFinish_Click, this.bnCancel_Click };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                buttons[i].Size = new Size(75, 23);
                buttons[i].Text = texts[i];
                buttons[i].Click += clicks[i];
            }
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Height = 50;
            this.panelHeader.BackColor = SystemColors.Window;
            this.panelPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.AddRange(new Control[] { this.panelPage, this.panelHeader, this.bnBack, this.bnNext, this.bnFinish, this.bnCancel });
            this.CancelButton = this.bnCancel;
            this.ResumeLayout(false);
        }
    }
}
