/*
 * Shows a dialog listing the document's full presets so the user can pick one to save the current
 * settings into, optionally with a new preset entry the user names in place. Notifications set it
 * up before display: a new-preset name, power-on mode and the preset to preselect. RebuildList
 * fills the list in Create and again on the preselect message, and OnHandleCreated then appends
 * the new-preset item, tagged "NEW", and starts editing its label. The label-edit handlers let
 * only that tagged item be renamed and reject names of existing presets. Save writes the chosen
 * preset, asks before overwriting a nonempty one, sends the preset notifications and records the
 * name and its newness for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// This class represents the Select Preset view. When displayed, it
    /// allows the user to select which preset to save to.
    /// </summary>
    public class SelectPresetView : ViewFormImpl
    {
        /// <summary>
        /// Tag value that marks the single list item standing for the unsaved new preset;
        /// IsNewPreset compares against it.
        /// </summary>
        private const string newPresetTag = "NEW";

        /// <summary>
        /// Name for the new-preset item; while empty, OnHandleCreated adds no such item. Accepted
        /// renames in AfterLabelEdit update it.
        /// </summary>
        private string newPresetName = string.Empty;
        private string selectedPresetName = string.Empty;
        /// <summary>
        /// Preset name RebuildList tries to select; if it is empty or matches no item, the first
        /// item is selected instead.
        /// </summary>
        private string initiallySelectedPreset = string.Empty;
        /// <summary>
        /// Set by the power-on notification; makes Save also send the power-on notifications.
        /// </summary>
        private bool selectPowerOnPreset = false;
        /// <summary>
        /// Set only when Save is clicked with a selection, and read by callers through
        /// IsSelectedPresetNew.
        /// </summary>
        private bool isSelectedPresetNew = false;

		#region UI elements

		// required Designer variable
		private System.ComponentModel.IContainer components = null;

		// data view buttons
        private Button saveButton;
		private Button cancelButton;
        private Label presetLabel;
        private CustomListView presetsList;
        private ColumnHeader nameColumn;

		#endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectPresetView() : base()
        {
            InitializeComponent();

            // Items are compared by LogicalSortListItemComparer; Sort is called again after each
            // accepted rename.
            presetsList.ListViewItemSorter = new LogicalSortListItemComparer();
            presetsList.SelectedIndexChanged += new EventHandler(this.presetsList_SelectedIndexChanged);
            presetsList.Resize += new EventHandler(this.presetsList_Resize);
            presetsList.BeforeLabelEdit += new LabelEditEventHandler(this.presetsList_BeforeLabelEdit);
            presetsList.AfterLabelEdit += new LabelEditEventHandler(this.presetsList_AfterLabelEdit);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Cancels any label edit that is not on the tagged new-preset item, so existing presets
        /// cannot be renamed.
        /// </summary>
        private void presetsList_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem item = presetsList.Items[e.Item];

            if (!this.IsNewPreset(item))
            {
                e.CancelEdit = true;
            }
        }
        /// <summary>
        /// e.Label is null when the edit ended without a change; the new name is then taken from
        /// the item only if its text still equals newPresetName.
        /// </summary>
        private void presetsList_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem item = presetsList.Items[e.Item];
            string newLabelText = null;
            
            /* Get the user-edited name of the item, if it was edited. We may have
             * to record the current name as the new name if the "NEW" to track which item is new. */
            if (e.Label != null)
            {
                newLabelText = e.Label;
            }
            else if (this.newPresetName == item.Text)
            {
                newLabelText = item.Text;
            }

            // Verify the the name is not already one of the existing presets.
            DeviceChain device = Document as DeviceChain;

            // A name already used by a preset cancels the edit and reopens it on the same item, so
            // the user must choose another name before it is accepted.
            if (device.Presets.PresetExists(newLabelText))
            {
                // Repeat newly edited name back to user and give them the opportunity to change it.
                e.CancelEdit = true;
                item.BeginEdit();
                return;
            }

            // A unique name has been given.
            if (newLabelText != null)
            {
                // Recording the accepted name keeps newPresetName in step with the item text for
                // the next unchanged-edit check.
                this.newPresetName = newLabelText;

                // Sort it after we return from the event.
                MethodInvoker MethodInvoker = new MethodInvoker(delegate
                {
                    presetsList.Sort();
                });
                // The edited label is applied to the item only after this handler returns, so Sort
                // is queued with BeginInvoke to run once the item carries its new text.
                this.BeginInvoke(MethodInvoker);          
            }
        }

        void presetsList_Resize(object sender, System.EventArgs e)
        {
            // Resize the columns whenever the list resizes.
            presetsList.Columns[0].Width = presetsList.ClientRectangle.Width - 25;
        }

        void presetsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Save is enabled only while an item is selected.
            saveButton.Enabled = presetsList.SelectedItems.Count > 0;
            // Only the new-preset item can be edited: a click on a selected preset starts no edit,
            // as one that BeforeLabelEdit cancels during the click ends the program under Mono.
            presetsList.LabelEdit = presetsList.SelectedItems.Count > 0 && this.IsNewPreset(presetsList.SelectedItems[0]);
        }

        #endregion

        /// <summary>
        /// Called when the framework creates the view.
        /// </summary>
        public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            base.Create(document, template, factory, parent);

            // The list holds only existing full presets at this point; the new-preset item is
            // added once the window handle exists.
            RebuildList();
        }

        /// <summary>
        /// Adds the new-preset item when a name was given, selects it in place of the preselected
        /// preset, and queues BeginEdit so editing starts after handle creation has finished.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            DeviceChain device = Document as DeviceChain;
            ListViewItem editItem = null;

            if (this.newPresetName != string.Empty)
            {
                // The list has no handle yet, so selecting the new item alone would not clear
                // the preset RebuildList selected.
                foreach (ListViewItem item in presetsList.Items)
                    item.Selected = false;
                editItem = presetsList.Items.Add(this.newPresetName);
                // The tag lets the label-edit handlers and Save recognize this item as unsaved.
                editItem.Tag = SelectPresetView.newPresetTag;
                editItem.Selected = true;

                // Edit the list item after we return from this event.
                MethodInvoker MethodInvoker = new MethodInvoker(delegate
                {
                    editItem.BeginEdit();
                });
                BeginInvoke(MethodInvoker);
            }
        }

        /// <summary>
        /// Called when the document sends a notification message.
        /// </summary>
        protected override void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.PresetSelectionCreateNewPreset:
                    // The direct cast throws InvalidCastException if parameter 0 is not a string.
                    this.newPresetName = (string) notification.Parameters[0];
                    break;

                case NotificationMessage.PresetSelectionSetPowerOn:
                    this.selectPowerOnPreset = true;
                    // Only the window caption, the prompt and the flag change; the list contents
                    // stay the same.
                    this.Text = "Select Power-on Preset and Save Settings";
                    presetLabel.Text = "Select a full preset to save system settings and set it as the power-on preset:";
                    break;

                case NotificationMessage.PresetSelectionInitiallySelectedPreset:
                    this.initiallySelectedPreset = (string) notification.Parameters[0];
                    // RebuildList clears and refills the list, and a new-preset item added earlier
                    // by OnHandleCreated is not re-added by it.
                    RebuildList();
                    break;

                default:
                    break;
            }

            base.OnNotify(notification);
        }

        /// <summary>
        /// This function builds the full preset list.
        /// </summary>
        void RebuildList()
        {
            DeviceChain device = Document as DeviceChain;
            // Only presets of type Full are listed, by name, in the order the collection yields
            // them.
            presetsList.Items.Clear();

            foreach (Preset p in device.Presets)
            {
                if (p.PresetType == PresetType.Full)
                {
                    presetsList.Items.Add(p.Name);
                }
            }

            bool itemWasSelected = false;

            if (this.initiallySelectedPreset != string.Empty)
            {
                foreach (ListViewItem item in this.presetsList.Items)
                {
                    // Names must match exactly, and the first matching item wins.
                    if (item.Text == this.initiallySelectedPreset)
                    {
                        item.Selected = true;
                        itemWasSelected = true;
                        break;
                    }
                }
            }

            if (!itemWasSelected)
            {
                if (presetsList.Items.Count > 0)
                {
                    // An empty list leaves nothing selected, which keeps Save disabled.
                    presetsList.Items[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// This function is called when the user requests the currently selected
        /// preset to be saved.
        /// </summary>
        void saveButton_Click(object sender, EventArgs e)
        {
            // With no selection nothing is saved and viewDialogResult is left as it was, but the
            // dialog still closes.
            DeviceChain device = Document as DeviceChain;

            if (presetsList.SelectedItems.Count != 0)
            {
                bool okToProceed = true;

                this.selectedPresetName = presetsList.SelectedItems[0].Text;
                this.isSelectedPresetNew = this.IsNewPreset(presetsList.SelectedItems[0]);

                if (!this.isSelectedPresetNew)
                {
                    // A name GetPreset does not find (null) is saved without asking.
                    Preset p = device.Presets.GetPreset(this.selectedPresetName);

                    if (p != null)
                    {
                        if (p.Xml != string.Empty)
                        {
                            // Preset Xml that is not empty means the preset holds data, so the
                            // user must confirm; the default button is No, and any answer other
                            // than Yes marks the dialog cancelled and skips saving.
                            DialogResult result = MessageBox.Show(this,
                                string.Format("Preset \"{0}\" is not empty.\r\n\r\nAre you sure you want to overwrite it?", this.selectedPresetName), "Overwrite Preset?",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            if (result != DialogResult.Yes)
                            {
                                okToProceed = false;
                                viewDialogResult = ViewDialogResult.Cancel;
                            }
                        }
                    }
                }

                if (okToProceed == true)
                {
                    // The notifications go out in a fixed order: updating, the save itself, a
                    // system message, saved, updated with a one-name list, created if the preset
                    // is new, then power-on changed and updated if in power-on mode.
                    device.SendNotify(NotificationMessage.PresetContentsUpdating, new object[] { device });
                    device.SaveFullPreset(this.selectedPresetName);
                    AppView.Application.SendNotify(NotificationMessage.SystemMessage, new object[] 
                        { new SystemMessage(string.Format("Saved full preset \"{0}\".", this.selectedPresetName)) });
                    device.SendNotify(NotificationMessage.PresetSaved, new object[] { device, this.selectedPresetName });                    
                    // The one-name list uses the selected item's text, which equals
                    // selectedPresetName at this point.
                    device.SendNotify(NotificationMessage.PresetContentsUpdated, new object[] { device, new List<string>(new[] { presetsList.SelectedItems[0].Text }) });
                   
                    if (isSelectedPresetNew)
                    {
                        device.SendNotify(NotificationMessage.PresetCreated, new object[] { device, this.selectedPresetName });
                    }

                    if (this.selectPowerOnPreset == true)
                    {
                        device.SendNotify(NotificationMessage.PresetPowerOnChanged, new object[] { this.selectedPresetName });
                        device.SendNotify(NotificationMessage.PresetPowerOnUpdated, new object[] { device });
                    }

                    viewDialogResult = ViewDialogResult.OK;
                }
            }

            // Close runs in every case: after a save, after a declined overwrite, or with nothing
            // selected.
            Close();
        }

        /// <summary>
        /// This function is called if the user closes the dialog without selecting
        /// a full preset to save to.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs e)
        {
            // Closes without changing viewDialogResult or the selected name.
            Close();
        }

        /// <summary>
        /// This function determines whether the contents of the specified parameter
        /// item represents a new (unsaved) preset.
        /// </summary>
        /// <param name="item">The specified parameter item to examine. It should come
        /// from the presetList Items collection or SelectedItems collection</param>
        /// <returns></returns>
        bool IsNewPreset(ListViewItem item)
        {
            // An untagged item gives null here, which never equals the "NEW" tag.
            string itemTag = item.Tag as string;
            return (itemTag == SelectPresetView.newPresetTag);
        }

        #region Public properties

        /// <summary>
        /// Returns the user-selected preset name for saving.
        /// </summary>
        public string SelectedPresetName
        {
            // Empty until Save is clicked with a preset selected.
            get { return this.selectedPresetName; }
        }

        /// <summary>
        /// Returns a flag stating whether or not the user-selected preset name is
        /// a new name.
        /// </summary>
        public bool IsSelectedPresetNew
        {
            // False until Save is clicked with a preset selected.
            get { return this.isSelectedPresetNew; }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectPresetView));
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.presetLabel = new System.Windows.Forms.Label();
            this.presetsList = new Dratavia.BRABEVIO.Controls.CustomListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Enabled = false;
            this.saveButton.Location = new System.Drawing.Point(138, 203);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 11;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(219, 203);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // presetLabel
            // 
            this.presetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.presetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.presetLabel.Location = new System.Drawing.Point(12, 6);
            this.presetLabel.Name = "presetLabel";
            this.presetLabel.Size = new System.Drawing.Size(282, 34);
            this.presetLabel.TabIndex = 14;
            this.presetLabel.Text = "Select a full preset to save system settings:";
            // 
            // presetsList
            // 
            this.presetsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.presetsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn});
            this.presetsList.EditSubItem = null;
            this.presetsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.presetsList.HideSelection = false;
            this.presetsList.LabelEdit = true;
            this.presetsList.LastClickedColumn = -1;
            this.presetsList.LineContrastColor1 = System.Drawing.Color.White;
            this.presetsList.LineContrastColor2 = System.Drawing.Color.AliceBlue;
            this.presetsList.Location = new System.Drawing.Point(12, 43);
            this.presetsList.MultiSelect = false;
            this.presetsList.Name = "presetsList";
            this.presetsList.RequireOneSelection = true;
            this.presetsList.ShowLineContrast = false;
            this.presetsList.SimulateScrollEventFromMouseWheel = false;
            this.presetsList.Size = new System.Drawing.Size(283, 150);
            this.presetsList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.presetsList.TabIndex = 15;
            this.presetsList.UseCompatibleStateImageBehavior = false;
            this.presetsList.View = System.Windows.Forms.View.Details;
            // 
            // nameColumn
            // 
            this.nameColumn.Width = 218;
            // 
            // SelectPresetView
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 236);
            this.Controls.Add(this.presetsList);
            this.Controls.Add(this.presetLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(315, 270);
            this.Name = "SelectPresetView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Select Preset to Save Settings";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
