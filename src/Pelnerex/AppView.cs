/*
 * The main form builds its menus, document tree and status bar in InitializeComponent and routes
 * each menu item to the DocViewFactory, mostly to open a named view on the current device chain.
 * Create hooks the factory's document-created and document-destroyed events, so the tree is
 * rebuilt from the root document's children each time. OnNotify turns system messages, file-send
 * progress and device mismatches into status bar updates or a modal conversion view. Opening and
 * saving go through the root Application, and the error text it returns decides between a warning
 * box and an update of the recent files menu and tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
        private ToolStripMenuItem recentFilesMenu;
        /// <summary>
        /// Built during field initialization, before the constructor runs, so the factory's root
        /// must already be an Application when an AppView is created; entries are kept under the
        /// settings key plus RecentFiles.
        /// </summary>
        private MostRecentlyUsedFileManager recentFiles = new MostRecentlyUsedFileManager(Application.SettingsRegKeyBase + @"\RecentFiles");
        private const string ProjectFileFilter = "Pelnerex projects (*.pxp)|*.pxp|All files (*.*)|*.*";

        public AppView()
        {
            InitializeComponent();
            // The recent files menu exists only after InitializeComponent, so these two calls must
            // stay in this order.
            UpdateRecentFiles();
        }

        /// <summary>
        /// The root document of the program.
        /// </summary>
        public static Application Application
        {
            // Null when the root is not an Application, since it is read with as.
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
            // base.Create runs first so that Document is set before RebuildTree walks it; after
            // that, the tree follows every document the factory creates or destroys.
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
            // The view is moved into the right panel only on its first call, and a form must stop
            // being top-level before it can be placed inside another control. Later calls only
            // show it and bring it in front of the other sub views.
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
            // Each load starts with a 200-pixel tree, whatever SplitterPosition held before.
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
                    // The first parameter is the percentage as an int: 42 shows "42%" and sets the
                    // panel's value to 42.
                    progressPanel.Text = notification.Parameters[0] + "%";
                    progressPanel.Value = (int)notification.Parameters[0];
                    break;
                case NotificationMessage.FileSendDone:
                case NotificationMessage.FileSendAbort:
                    // Done and abort both clear the progress panel. Only the wording and colour of
                    // the system message sent to the root differ: black for done, red for abort.
                    progressPanel.Text = string.Empty;
                    progressPanel.Value = 0;
                    bool done = notification.Message == NotificationMessage.FileSendDone;
                    Application.SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage(done ? "Firmware update done" : "Firmware update aborted", done ? Color.Black : Color.Red) });
                    break;
                case NotificationMessage.DeviceChainMismatchedDevices:
                    // The first parameter is the chain; the conversion view gets the whole
                    // parameter array with the same message.
                    ShowModalView("ProjectConversionView", (DeviceChain)notification.Parameters[0], notification.Parameters, notification.Message);
                    break;
            }
        }

        /// <summary>
        /// Lists the documents under the root, each node holding its document.
        /// </summary>
        private void RebuildTree()
        {
            // BeginUpdate and EndUpdate keep the tree from repainting for each node. The whole
            // tree is rebuilt, so the selection is lost and every node ends up expanded.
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
                // A document with an empty DisplayName is shown by its DocumentName; the node's
                // Tag keeps the document for the double-click handler.
                TreeNode node = nodes.Add(child.DisplayName == string.Empty ? child.DocumentName : child.DisplayName);
                node.Tag = child;
                AddNodes(node.Nodes, child);
            }
        }

        private void documentTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            IDocument document = e.Node.Tag as IDocument;
            // A document whose template has no default view opens nothing.
            if (document != null && document.Template.DefaultViewTemplate != null)
                factory.ShowView(document.Template.DefaultViewTemplate.ViewClassName, document);
        }

        private void systemMessagesMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("SystemMessagesView", Document);
        }

        private void logicMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("LogicView", Application.CurrentDeviceChain);
        }

        /// <summary>
        /// Opens the VoIP settings of the current chain's first VoIP channel.
        /// </summary>
        private void voipSettingsMenuItem_Click(object sender, EventArgs e)
        {
            DeviceChain chain = Application.CurrentDeviceChain;
            // Takes the first virtual channel of the VoIP signal class. After the view opens, the
            // chain is sent the channel's name and the view's name with ChannelBindToView.
            IChannel voip = chain.ChannelManager.Channels.OfType<VirtualChannel>().FirstOrDefault(vc => vc.SignalClass == SignalClass.VoIP);
            if (voip == null)
            {
                MessageBox.Show(this, "The design has no VoIP channel.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            IView view = factory.ShowView("VoipSettingsView", chain);
            chain.SendNotify(NotificationMessage.ChannelBindToView, new object[] { voip.Name, view.ViewName });
        }

        private void matrixMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("MatrixView", Application.CurrentDeviceChain);
        }

        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            // A modal ShowView returns when the dialog closes; the view is then destroyed so it
            // does not outlive the dialog.
            IView view = factory.ShowView("ApplicationOptionsView", Document, ShowViewMode.Modal);
            factory.DestroyView(view.ViewName);
        }

        private void newMenuItem_Click(object sender, EventArgs e)
        {
            // The new project must exist first, since the designer is opened on its current chain.
            Application.NewProject();
            IView view = factory.ShowView("InstantDesignerView", Application.CurrentDeviceChain, ShowViewMode.Modal);
            factory.DestroyView(view.ViewName);
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = ProjectFileFilter;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowFileResult(Application.OpenProject(dialog.FileName), dialog.FileName);
            }
        }

        private void recentFileMenuItem_Click(object sender, EventArgs e)
        {
            // Each recent item's text is the path itself, as UpdateRecentFiles adds it.
            ShowFileResult(Application.OpenProject(((ToolStripItem)sender).Text), ((ToolStripItem)sender).Text);
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            Project project = Application.CurrentProject;
            // A project without a file name goes through Save As; otherwise it is saved to the
            // path in its FullPath attribute.
            if (project.NeedsAFileName)
                saveAsMenuItem_Click(sender, e);
            else
                ShowFileResult(Application.SaveProject(project, (string)project.AttributeStore.GetValue("FullPath")), (string)project.AttributeStore.GetValue("FullPath"));
        }

        private void saveAsMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = ProjectFileFilter;
                // The project records whether the dialog was canceled, and nothing is saved in
                // that case.
                Application.CurrentProject.SaveCanceled = dialog.ShowDialog(this) != DialogResult.OK;
                if (!Application.CurrentProject.SaveCanceled)
                    ShowFileResult(Application.SaveProject(Application.CurrentProject, dialog.FileName), dialog.FileName);
            }
        }

        /// <summary>
        /// Shows why a file could not be opened or saved, else puts it first in the recent files.
        /// </summary>
        private void ShowFileResult(string error, string path)
        {
            // A null error means success. Only then is the path put in the recent list, that list
            // saved, the menu rebuilt and the tree rebuilt, in that order.
            if (error != null)
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            recentFiles.AddEntry(path);
            recentFiles.SaveEntries();
            UpdateRecentFiles();
            RebuildTree();
        }

        private void UpdateRecentFiles()
        {
            recentFilesMenu.DropDownItems.Clear();
            foreach (string path in recentFiles.Entries)
                recentFilesMenu.DropDownItems.Add(path, null, new EventHandler(this.recentFileMenuItem_Click));
            // With no entries, the Recent Files menu is greyed out rather than hidden.
            recentFilesMenu.Enabled = recentFilesMenu.DropDownItems.Count > 0;
        }

        /// <summary>
        /// Opens or closes the link of the current chain.
        /// </summary>
        private void connectDisconnectMenuItem_Click(object sender, EventArgs e)
        {
            CommPortImpl port = Application.CurrentDeviceChain.CommPort;
            // Passes the opposite of the port's Online state: true when it is offline and false
            // when it is online.
            if (port == null)
                MessageBox.Show(this, "The design has no connection yet.", Text);
            else
                Application.CurrentDeviceChain.StartTransports(!port.Online);
        }

        private void dataConsoleMenuItem_Click(object sender, EventArgs e)
        {
            // Without a port, the menu item does nothing.
            if (Application.CurrentDeviceChain.CommPort != null)
                factory.ShowView("DataConsoleView", Application.CurrentDeviceChain.CommPort);
        }

        private void automixerMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("AutomixerView", Application.CurrentDeviceChain);
        }

        /// <summary>
        /// Saves the current settings to a full preset, an existing one or a new one.
        /// </summary>
        private void savePresetMenuItem_Click(object sender, EventArgs e)
        {
            DeviceChain chain = Application.CurrentDeviceChain;
            // The chain's presets supply a free name based on "Preset", which is given to the view
            // as the only parameter of PresetSelectionCreateNewPreset.
            ShowModalView("SelectPresetView", chain, new object[] { chain.Presets.GetFreePresetName("Preset") }, NotificationMessage.PresetSelectionCreateNewPreset);
        }

        /// <summary>
        /// Shows a view of the chain as a dialog after giving it the notifications, each with the parameters.
        /// </summary>
        private void ShowModalView(string viewName, DeviceChain chain, object[] parameters, params NotificationMessage[] messages)
        {
            // The view is created with this form as parent, and its notifications are queued
            // before it is shown, in the order given and each with the same parameters. It is
            // destroyed once the dialog closes.
            IView view = factory.CreateView(viewName, chain, this);
            foreach (NotificationMessage message in messages)
                view.QueueModalViewNotification(chain, message, parameters);
            view.CenterView(this);
            view.ShowView(ShowViewMode.Modal);
            factory.DestroyView(view.ViewName);
        }

        /// <summary>
        /// The conversion wizard on the current chain, for other devices or only other plug-in cards.
        /// </summary>
        private void convertProjectMenuItem_Click(object sender, EventArgs e)
        {
            ShowModalView("ProjectConversionView", Application.CurrentDeviceChain, new object[] { Application.CurrentDeviceChain }, NotificationMessage.DeviceChainConvertProject);
        }

        private void convertPluginsMenuItem_Click(object sender, EventArgs e)
        {
            // Queues the project conversion first and the plug-in conversion second, both with the
            // chain as the parameter.
            ShowModalView("ProjectConversionView", Application.CurrentDeviceChain, new object[] { Application.CurrentDeviceChain },
                NotificationMessage.DeviceChainConvertProject, NotificationMessage.DeviceChainConvertPlugins);
        }

        private void presetRecorderMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("PresetRecorderView", Application.CurrentDeviceChain);
        }

        private void connectMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("ConnectView", Document);
        }

        /// <summary>
        /// Sends a firmware file picked by the user to the devices of the current chain.
        /// </summary>
        private void firmwareMenuItem_Click(object sender, EventArgs e)
        {
            DeviceChain chain = Application.CurrentDeviceChain;
            // With no port or an offline port, only a red system message is posted.
            if (chain.CommPort == null || !chain.CommPort.Online)
            {
                Application.SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage("Firmware update: no device is connected", Color.Red) });
                return;
            }
            // The device count passed is at least 1: an empty device list gives 1, and three
            // devices give 3.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    chain.CommPort.SendFirmware(File.OpenRead(dialog.FileName), Math.Max(1, chain.Devices.Count));
            }
        }

        private void editChannelsMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("ChannelEditView", Application.CurrentDeviceChain);
        }

        private void editGroupsMenuItem_Click(object sender, EventArgs e)
        {
            factory.ShowView("GroupEditView", Application.CurrentDeviceChain);
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds every menu item with its handler, then the tree, split container and status bar.
        /// The fill-docked split container is added before the menu strip and status bar because
        /// WinForms lays out docked controls from the last added backward, so the edges are taken
        /// first and the split container fills the rest. FixedPanel keeps the tree's width when the
        /// window resizes, and Spring gives the message panel all the width the 160-pixel progress
        /// panel leaves.
        /// </summary>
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

            this.recentFilesMenu = new ToolStripMenuItem("&Recent Files");
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("&New", null, new EventHandler(this.newMenuItem_Click), Keys.Control | Keys.N));
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Open...", null, new EventHandler(this.openMenuItem_Click), Keys.Control | Keys.O));
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Save", null, new EventHandler(this.saveMenuItem_Click), Keys.Control | Keys.S));
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("Save &As...", null, new EventHandler(this.saveAsMenuItem_Click)));
            this.fileMenu.DropDownItems.AddRange(new ToolStripItem[] { this.recentFilesMenu, new ToolStripSeparator() });
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Update Firmware...", null, new EventHandler(this.firmwareMenuItem_Click)));
            this.fileMenu.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, new EventHandler(this.exitMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&Matrix", null, new EventHandler(this.matrixMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&Automixer", null, new EventHandler(this.automixerMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&Logic", null, new EventHandler(this.logicMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("Edit &Channels...", null, new EventHandler(this.editChannelsMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("Edit &Groups...", null, new EventHandler(this.editGroupsMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&VoIP Settings...", null, new EventHandler(this.voipSettingsMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&Data Console", null, new EventHandler(this.dataConsoleMenuItem_Click)));
            this.viewMenu.DropDownItems.Add(new ToolStripMenuItem("&System Messages", null, new EventHandler(this.systemMessagesMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("&Connect...", null, new EventHandler(this.connectMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("&Connect/Disconnect", null, new EventHandler(this.connectDisconnectMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("Save &Preset...", null, new EventHandler(this.savePresetMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("Preset &Recorder", null, new EventHandler(this.presetRecorderMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("Convert Project &Devices...", null, new EventHandler(this.convertProjectMenuItem_Click)));
            this.toolsMenu.DropDownItems.Add(new ToolStripMenuItem("Convert Plug-in C&ards...", null, new EventHandler(this.convertPluginsMenuItem_Click)));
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
