using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The main window: the menus, the document tree on the left, the open sub view on the right
    /// and the status bar with the last system message and the progress of a transfer.
    /// </summary>
    public class AppView : ViewFormImpl
    {
        public static readonly Font SubPanelCaptionFont = new Font("Tahoma", 7.5f);
        public static readonly Font MeterScaleFont = new Font("Tahoma", 6.5f);
        /// <summary>
        /// The meters an expanded level subpanel shows below the input meters.
        /// </summary>
        public static readonly List<string> CRTriuneDisplayList = new List<string> { "level_triune_cr_post" };
        public static readonly List<string> SRTriuneDisplayList = new List<string> { "level_triune_raw_post" };
        public static readonly List<string> SRDelayDisplayList = new List<string> { "level_post" };

        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem viewMenu;
        private ToolStripMenuItem toolsMenu;
        private SplitContainer splitContainer;
        private TreeView documentTree;
        private OwnerDrawStatusBar statusBar;
        private SystemMessagePanel systemMessagePanel;
        private ProgressPanel progressPanel;

        public AppView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The root document of the program.
        /// </summary>
        public static Application Application
        {
            get { return DocViewFactory.Instance.Root as Application; }
        }

        public static ResourceManager UIStringsResourceManager
        {
            get { return UIStrings.ResourceManager; }
        }

        /// <summary>
        /// The width of the document tree, which the sub views sit beside.
        /// </summary>
        public int SplitterPosition
        {
            get { return splitContainer.SplitterDistance; }
            set { splitContainer.SplitterDistance = value; }
        }

        public SystemMessagePanel SystemMessagePanel
        {
            get { return systemMessagePanel; }
        }

        public ProgressPanel ProgressPanel
        {
            get { return progressPanel; }
        }

        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);
            factory.DocumentCreated += new DocumentCreatedEvent(delegate { RebuildTree(); });
            factory.DocumentDestroyed += new DocumentDestroyedEvent(delegate { RebuildTree(); });
            RebuildTree();
        }

        /// <summary>
        /// Embeds a sub view in the right side of the window, in front of the others.
        /// </summary>
        public void ShowSubView(ViewFormImpl view)
        {
            if (view.Parent != splitContainer.Panel2)
            {
                view.TopLevel = false;
                view.FormBorderStyle = FormBorderStyle.None;
                view.Dock = DockStyle.Fill;
                splitContainer.Panel2.Controls.Add(view);
            }
            view.Show();
            view.BringToFront();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            splitContainer.SplitterDistance = 200;
        }

        protected override void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.SystemMessage:
                    systemMessagePanel.ShowMessage((SystemMessage)notification.Parameters[0]);
                    break;
                case NotificationMessage.FileSendProgress:
                    progressPanel.Text = notification.Parameters[0] + "%";
                    progressPanel.Value = (int)notification.Parameters[0];
                    break;
                case NotificationMessage.FileSendDone:
                case NotificationMessage.FileSendAbort:
                    progressPanel.Text = string.Empty;
                    progressPanel.Value = 0;
                    bool done = notification.Message == NotificationMessage.FileSendDone;
                    Application.SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage(done ? "Firmware update done" : "Firmware update aborted", done ? Color.Black : Color.Red) });
                    break;
            }
        }

        /// <summary>
        /// Lists the documents under the root, each node holding its document.
        /// </summary>
        private void RebuildTree()
        {
            documentTree.BeginUpdate();
            documentTree.Nodes.Clear();
            if (Document != null)
                AddNodes(documentTree.Nodes, Document);
            documentTree.ExpandAll();
            documentTree.EndUpdate();
        }

        private static void AddNodes(TreeNodeCollection nodes, IDocument document)
        {
            foreach (IDocument child in document.Children.Values)
            {
                TreeNode node = nodes.Add(child.DisplayName == string.Empty ? child.DocumentName : child.DisplayName);
                node.Tag = child;
                AddNodes(node.Nodes, child);
            }
        }

        private void documentTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            IDocument document = e.Node.Tag as IDocument;
            if (document != null && document.Template.DefaultViewTemplate != null)
                factory.ShowView(document.Template.DefaultViewTemplate.ViewClassName, document);
        }

        private void systemMessagesMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("SystemMessagesView", Document);
        }

        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            IView view = factory.ShowView("ApplicationOptionsView", Document, ShowViewMode.Modal);
            factory.DestroyView(view.ViewName);
        }

        private void connectMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("ConnectView", Document);
        }

        /// <summary>
        /// Sends a firmware file picked by the user to the unit on the first online comm port.
        /// </summary>
        private void firmwareMenuItem_Click(object sender, EventArgs e)
        {
            CommPortImpl port = ConnectedPort(Document);
            if (port == null)
            {
                Application.SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage("Firmware update: no device is connected", Color.Red) });
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    port.SendFirmware(File.OpenRead(dialog.FileName), 1);
            }
        }

        private static CommPortImpl ConnectedPort(IDocument document)
        {
            foreach (IDocument child in document.Children.Values)
            {
                CommPortImpl port = child as CommPortImpl ?? ConnectedPort(child);
                if (port != null && port.Online)
                    return port;
            }
            return null;
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.fileMenu = new ToolStripMenuItem("&File");
            this.viewMenu = new ToolStripMenuItem("&View");
            this.toolsMenu = new ToolStripMenuItem("&Tools");
            this.splitContainer = new SplitContainer();
            this.documentTree = new TreeView();
            this.statusBar = new OwnerDrawStatusBar();
            this.systemMessagePanel = new SystemMessagePanel();
            this.progressPanel = new ProgressPanel();
            this.SuspendLayout();

            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Update Firmware...", null, new EventHandler(this.firmwareMenuItem_Click)));
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, new EventHandler(this.exitMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&System Messages", null, new EventHandler(this.systemMessagesMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("&Connect...", null, new EventHandler(this.connectMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("&Options...", null, new EventHandler(this.optionsMenuItem_Click)));
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.fileMenu, this.viewMenu, this.toolsMenu });

            this.documentTree.Dock = DockStyle.Fill;
            this.documentTree.HideSelection = false;
            this.documentTree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.documentTree_NodeMouseDoubleClick);
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Panel1.Controls.Add(this.documentTree);
            this.splitContainer.FixedPanel = FixedPanel.Panel1;

            this.systemMessagePanel.AutoSize = StatusBarPanelAutoSize.Spring;
            this.progressPanel.Width = 160;
            this.statusBar.Panels.AddRange(new StatusBarPanel[] { this.systemMessagePanel, this.progressPanel });

            this.ClientSize = new Size(1024, 700);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusBar);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "AppView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Pelnerex";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
