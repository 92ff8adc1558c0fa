/*
 * Shows a device chain's routing matrix as a grid, with angled output captions above it and input
 * captions to its left. The captions follow the grid's scroll position and mouse-over
 * highlighting. Create restores splitter positions from the registry, loads the caption bitmaps,
 * points the grid at the chain's matrix and channel manager, builds the display once and hooks the
 * grid's events. Every change to what is shown (checkboxes, group expand or collapse, channel
 * notifications) rebuilds the chain's display list and then calls RebuildMatrix, which rebuilds
 * the grid, then the captions, and then restores scrolling. Cell edits and clicks reach a separate
 * "GridEditView" through document notifications. Destroy saves the splitters, unhooks the grid
 * events and disposes the bitmaps and header font.
 */
#region Using directives

using Dratavia.BRABEVIO;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Models;
using SourceGrid3.Styles;


#endregion

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Every method casts Document to DeviceChain, so the view expects a DeviceChain document. The
    /// direct cast in Create throws InvalidCastException for any other document type.
    /// </summary>
    public class MatrixView : ViewFormImpl
    {
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button editChannels;
        private System.Windows.Forms.Button editGroups;
        private System.Windows.Forms.CheckBox showGroups;
        private System.Windows.Forms.CheckBox showInputs;
        private System.Windows.Forms.CheckBox showOutputs;
        private System.Windows.Forms.CheckBox showSubmix;
        private System.Windows.Forms.Button expandButton;
        private System.Windows.Forms.Button collapseButton;
        private Dratavia.BRABEVIO.Controls.LEDButton safetyMute;
        /// <summary>
        /// These four delegates are kept in fields so that Destroy removes exactly the instances
        /// that Create added to the grid's events.
        /// </summary>
        private EditCellsEvent EditCellsEvtHandler;
        private ToggleCellMuteEvent ToggleCellMuteEvtHandler;
        private MouseCellEvent MouseOverCellEvtHandler;
        private MouseCellEvent MouseClickCellEvtHandler;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        private MatrixCaption columnCaption;
        private MatrixGrid grid;
        private System.Windows.Forms.SplitContainer splitContainerLeft;        
        private MatrixLegend matrixLegend1;
        private MatrixCaption rowCaption;        
        /// <summary>
        /// Holds the name of the edit view last shown by grid_BeginEditCells. It stays empty until
        /// a cell edit begins, and Destroy closes that view only when it is non-empty.
        /// </summary>
        private string editViewName = string.Empty;

        /// <summary>
        /// Holds the cell that is currently highlighted under the pointer. RebuildMatrix resets it
        /// to Empty because grid positions from before a rebuild may point at other cells or at
        /// none.
        /// </summary>
        private CellContext currentMouseOver = CellContext.Empty;
        /// <summary>
        /// Holds the last clicked cell. grid_BeginEditCells sends it again before the edit
        /// notification, so the edit view receives the anchor cell as well as the grid.
        /// </summary>
        private CellContext lastSelectedCell = CellContext.Empty;
        /// <summary>
        /// Both Create and Destroy use this one registry subkey, so the splitter values they read
        /// and write always match.
        /// </summary>
        private readonly string settingsRegKey = Application.SettingsRegKeyBase + "\\MatrixView";

        /// <summary>
        /// The view owns this font. It is given to both captions as their header font, and Destroy
        /// disposes it.
        /// </summary>
        private System.Drawing.Font headerFont = new Font("MS Sans Serif", 9.75f, FontStyle.Bold);

        // Control initialization
        bool initCheckBoxes;

        private System.Windows.Forms.Label noChannelsLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// The form is built by the designer code; document-dependent setup waits for Create.
        /// </summary>
        public MatrixView()
        {
            InitializeComponent();
            // This line must follow InitializeComponent, because it replaces the designer's fixed
            // red LED colour with the application's mute colour.
            safetyMute.LEDEnabledColor = Application.MuteLEDColor;            
        }

        public override void Create(IDocument document, ViewTemplate template,
                                DocViewFactory factory, IView parent)
        {
            // The helpers called later read the Document property rather than the parameter, so
            // the base class runs first.
            base.Create(document, template, factory, parent);

            RegistryPersistence reg = new RegistryPersistence(settingsRegKey);
            reg.ReadSettings();

            int splitterPos;

            // If a setting is missing or not a number, the designer distances stay in place: 134
            // for the caption band and 168 for the left column.
            string vspos = reg.GetSetting("VSplitterPos"); 
            string hspos = reg.GetSetting("HSplitterPos");

            // VSplitterPos sets the height of the column caption band in splitContainerRight,
            // whose panels are stacked. HSplitterPos sets the width of the left column in
            // mainSplitContainer.
            if(vspos != null && Int32.TryParse(vspos, out splitterPos))
                this.splitContainerRight.SplitterDistance = splitterPos;

            if(hspos != null && Int32.TryParse(hspos, out splitterPos))
                this.mainSplitContainer.SplitterDistance = splitterPos;

            // The bitmaps come from the embedded ChannelBitmaps resources of this assembly.
            // Destroy later disposes the six channel-type bitmaps on each caption.
            ResourceManager rm = new ResourceManager("Dratavia.BRABEVIO.Pelnerex.ChannelBitmaps",
                                                     Assembly.GetExecutingAssembly());

            // Set up the row headers
            rowCaption.GroupExpandButtonUnpressedUntoggled = (Bitmap)rm.GetObject("matrix_expando_up_unpressed");
            // Row captions get the "up"/"down" expand images and column captions the
            // "left"/"right" ones. Each caption list has four images: pressed or unpressed,
            // toggled or untoggled.
            rowCaption.GroupExpandButtonUnpressedToggled = (Bitmap)rm.GetObject("matrix_expando_down_unpressed");
            rowCaption.GroupExpandButtonPressedUntoggled = (Bitmap)rm.GetObject("matrix_expando_up_pressed");
            rowCaption.GroupExpandButtonPressedToggled = (Bitmap)rm.GetObject("matrix_expando_down_pressed");
            // Clicking a row group's expand button toggles that group. A text edit in either
            // caption only hands focus back to the grid.
            rowCaption.CaptionExpandButtonClicked += new CaptionItemImageClickedEvent(rowCaption_CaptionExpandButtonClicked);
            rowCaption.CaptionTextChanged += new CaptionItemTextChangedEvent(caption_CaptionTextChanged);


            // Both captions load their own copies of the six channel bitmaps, so each caption's
            // set can be disposed on its own.
            rowCaption.MonoInputBitmap = (Bitmap)rm.GetObject("mono_in");
            rowCaption.MonoOutputBitmap = (Bitmap)rm.GetObject("mono_out");
            rowCaption.MonoMixBitmap = (Bitmap)rm.GetObject("mono_mix");
            rowCaption.StereoInputBitmap = (Bitmap)rm.GetObject("stereo_in");
            rowCaption.StereoOutputBitmap = (Bitmap)rm.GetObject("stereo_out");
            rowCaption.StereoMixBitmap = (Bitmap)rm.GetObject("stereo_mix");
            rowCaption.Header = "Inputs";
            rowCaption.HeaderFont = headerFont;

            // Set up the column headers
            columnCaption.GroupExpandButtonUnpressedUntoggled = (Bitmap)rm.GetObject("expando_left_unpressed");
            columnCaption.GroupExpandButtonUnpressedToggled = (Bitmap)rm.GetObject("expando_right_unpressed");
            columnCaption.GroupExpandButtonPressedUntoggled = (Bitmap)rm.GetObject("expando_left_pressed");
            columnCaption.GroupExpandButtonPressedToggled = (Bitmap)rm.GetObject("expando_right_pressed");

            columnCaption.CaptionExpandButtonClicked += new CaptionItemImageClickedEvent(columnCaption_CaptionExpandButtonClicked);
            columnCaption.CaptionTextChanged += new CaptionItemTextChangedEvent(caption_CaptionTextChanged);

            columnCaption.MonoInputBitmap = (Bitmap)rm.GetObject("mono_in");
            columnCaption.MonoOutputBitmap = (Bitmap)rm.GetObject("mono_out");
            columnCaption.MonoMixBitmap = (Bitmap)rm.GetObject("mono_mix");
            columnCaption.StereoInputBitmap = (Bitmap)rm.GetObject("stereo_in");
            columnCaption.StereoOutputBitmap = (Bitmap)rm.GetObject("stereo_out");
            columnCaption.StereoMixBitmap = (Bitmap)rm.GetObject("stereo_mix");
            columnCaption.Header = "Outputs";
            columnCaption.HeaderFont = headerFont;            

            // This direct cast is where the view fails early if the document is not a DeviceChain.
            DeviceChain devChain = (DeviceChain)document;

            grid.MatrixDataSource = devChain.Matrix;
            grid.ChannelManager = devChain.ChannelManager;            
            // The setting is unboxed straight to bool, so a stored value that is not a bool makes
            // the cast throw. The legend copies the grid's setting so that both show the same
            // state.
            grid.HideMutedCrosspoints = (bool)AppView.Application.AttributeStore.GetValue("HideMutedCrosspoints");
            matrixLegend1.HideMutedCrosspoints = grid.HideMutedCrosspoints;

            // RebuildMatrix reads devChain.ChannelDisplayList, so the list must be built before
            // the first call.
            devChain.RebuildChannelDisplayList();
            RebuildMatrix();

            EditCellsEvtHandler = new EditCellsEvent(grid_BeginEditCells);
            grid.BeginEditCells += EditCellsEvtHandler;

            ToggleCellMuteEvtHandler = new ToggleCellMuteEvent(grid_ToggleCellMute);
            grid.ToggleCellMute += ToggleCellMuteEvtHandler;

            MouseOverCellEvtHandler = new MouseCellEvent(grid_MouseOverCell);
            grid.MouseOverCell += MouseOverCellEvtHandler;

            MouseClickCellEvtHandler = new MouseCellEvent(grid_MouseClickCell);
            grid.MouseClickCell += MouseClickCellEvtHandler;

            grid.MouseLeave += new GridEventHandler(grid_MouseLeave);

            // ScrollSync reports the grid's scroll values, so both captions can shift with the
            // grid.
            grid.ScrollSync += new GridVirtualScrollSyncEvent(grid_ScrollSync);

            // This runs after the first build. The initCheckBoxes guard keeps the CheckedChanged
            // handlers from rebuilding again while the boxes are being set.
            InitChannelDisplayCheckboxes();

            bc.AddBinding(safetyMute, "LEDEnable", "Validated", "safety_mute");
        }

        /// <summary>
        /// Returns keyboard focus to the grid after a caption's text is changed in either caption
        /// control.
        /// </summary>
        private void caption_CaptionTextChanged(MatrixCaptionItem item, string newText)
        {
            grid.Focus();
        }

        /// <summary>
        /// The captions take offsets with the opposite sign to the grid's scroll values. A
        /// horizontal scroll of 120 gives HScrollPosition -120, which moves the column captions
        /// left by 120 pixels. The setters are called only when the value actually changes.
        /// </summary>
        private void grid_ScrollSync(object sender, int hScrollPos, int vScrollPos)
        {
            int hPos = -hScrollPos;  // For caption offsets, these are negated
            int vPos = -vScrollPos;

            if(hPos != this.columnCaption.HScrollPosition)
                this.columnCaption.HScrollPosition = hPos;

            if(vPos != this.rowCaption.VScrollPosition)
                this.rowCaption.VScrollPosition = vPos;
        }

        /// <summary>
        /// Returning the current DisplayRectangle location stops the auto-scrolling form from
        /// jumping to bring a newly focused child control into view.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {            
            return DisplayRectangle.Location;
        }


        
        /// <summary>
        /// Rebuilds the grid from the chain's current display list and then the captions.
        /// RebuildCaptions reads the new column widths and row heights, so it must run after the
        /// grid rebuild. The saved scroll positions are then restored into the new range.
        /// </summary>
        protected void RebuildMatrix()
        {
            DeviceChain devChain = Document as DeviceChain;
            // Both scroll values are read before the rebuild, because the rebuild can change the
            // scroll bar ranges.
            int x = grid.HScrollBar.Value;  // Save off scroll positions
            int y = grid.VScrollBar.Value;

            grid.RebuildMatrix(devChain.ChannelDisplayList);            
            RebuildCaptions();            


            // The value is clamped because ScrollBar.Value throws when set outside
            // Minimum..Maximum. For example, a saved x of 500 with a new Maximum of 300 is
            // restored as 300, and the column caption offset becomes -300.
            if (grid.HScrollBarVisible)
            {
                // Clamp the scroll bar to the range
                if (x < grid.HScrollBar.Minimum)
                    x = grid.HScrollBar.Minimum;
                else if (x > grid.HScrollBar.Maximum)
                    x = grid.HScrollBar.Maximum;

                grid.HScrollBar.Value = x;                
                columnCaption.HScrollPosition = -x;
            }
            else
            {
                // When the bar is hidden, the grid and the captions both return to offset 0, so
                // the captions stay aligned with the first column.
                columnCaption.HScrollPosition = 0;
                grid.HScrollBar.Value = 0;
            }            

            if (grid.VScrollBarVisible)
            {
                // Clamp the scroll bar to the range
                if (y < grid.VScrollBar.Minimum)
                    y = grid.VScrollBar.Minimum;
                else if (y > grid.VScrollBar.Maximum)
                    y = grid.VScrollBar.Maximum;

                grid.VScrollBar.Value = y;                
                rowCaption.VScrollPosition = -y;
            }
            else
            {
                rowCaption.VScrollPosition = 0;
                grid.VScrollBar.Value = 0;
            }

            // The grid's right padding is recomputed from the column caption width after each
            // rebuild. The right splitter handler does the same.
            grid.UpdateRightPadding(columnCaption.Width);

            // The old highlight position is dropped because it may not match the rebuilt layout.
            currentMouseOver = CellContext.Empty;
        }

        /// <summary>
        /// Initializes the show/hide checkboxes according to the Document's 
        /// DeviceChain.
        /// </summary>
        protected void InitChannelDisplayCheckboxes()
        {
            DeviceChain devChain = Document as DeviceChain;

            // initCheckBoxes stays true while the four boxes are set. The designer starts them all
            // checked, so clearing one fires CheckedChanged, and the guard keeps that event from
            // writing the flag back and rebuilding.
            initCheckBoxes = true;
            showGroups.Checked = DeviceChain.IsChannelDisplayFlagSet(devChain.ChannelDisplayFlags, ChannelDisplayFlags.Groups);
            showInputs.Checked = DeviceChain.IsChannelDisplayFlagSet(devChain.ChannelDisplayFlags, ChannelDisplayFlags.Inputs);
            showOutputs.Checked = DeviceChain.IsChannelDisplayFlagSet(devChain.ChannelDisplayFlags, ChannelDisplayFlags.Outputs);
            showSubmix.Checked = DeviceChain.IsChannelDisplayFlagSet(devChain.ChannelDisplayFlags, ChannelDisplayFlags.Submix);
            initCheckBoxes = false;            
        }

        /// <summary>
        /// The clicked caption index is used directly as a position in the grid's column headers.
        /// After the toggle the matrix is rebuilt, and any open edit view is closed so it does not
        /// stay on the old layout.
        /// </summary>
        private void columnCaption_CaptionExpandButtonClicked(MatrixCaption sender, int index)
        {
            DeviceChain devChain = Document as DeviceChain;
            MatrixDisplayItem item = grid.MatrixDataSource.MatrixColumnHeaders[index];

            ExpandChannelGroup(devChain, item, MatrixDisplayItem.ExpandType.Toggle);
            RebuildMatrix();
            DestroyEditView();
        }

        /// <summary>
        /// Only channels that resolve to a VirtualChannelGroup are changed. Plain channels, and
        /// lookups that do not return a group, are skipped. Single clicks pass Toggle; the Expand
        /// All and Collapse All buttons pass Expand or Collapse.
        /// </summary>
        private void ExpandChannelGroup(DeviceChain devChain, MatrixDisplayItem item, MatrixDisplayItem.ExpandType expandType)
        {
            IChannel channel = devChain.ChannelManager.LookupChannel(item.ChannelName);

            if (channel is VirtualChannelGroup)
            {                
                VirtualChannelGroup channelGroup = channel as VirtualChannelGroup;

                switch (expandType)
                {
                    case MatrixDisplayItem.ExpandType.Collapse:
                        channelGroup.Expanded = false;
                        break;
                    case MatrixDisplayItem.ExpandType.Expand:
                        channelGroup.Expanded = true;
                        break;
                    case MatrixDisplayItem.ExpandType.Toggle:
                        channelGroup.Expanded = !channelGroup.Expanded;                        
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up the edit view for this document by its template name and destroys it by its
        /// view name. If no such view exists, nothing happens.
        /// </summary>
        private void DestroyEditView()
        {
            // destroy the associated edit view, if there is one.
            DocViewFactory factory = DocViewFactory.Instance;

            IView view = factory.FindView("GridEditView", Document);
            if (view != null)
            {
                factory.DestroyView(view.ViewName);
            }
        }

        /// <summary>
        /// This is the row version of the column handler: the index selects an item in
        /// MatrixRowHeaders, the group is toggled, the matrix is rebuilt and the edit view is
        /// closed.
        /// </summary>
        private void rowCaption_CaptionExpandButtonClicked(MatrixCaption sender, int index)
        {           
            DeviceChain devChain = Document as DeviceChain;
            MatrixDisplayItem item = grid.MatrixDataSource.MatrixRowHeaders[index];

            ExpandChannelGroup(devChain, item, MatrixDisplayItem.ExpandType.Toggle);
            RebuildMatrix();
            DestroyEditView();
        }

        /// <summary>
        /// Saves the splitter distances under the same keys that Create reads, removes the four
        /// grid event handlers, closes the recorded edit view, and disposes what this view loaded
        /// and owns. The base class runs last.
        /// </summary>
        public override void Destroy(bool closeView)
        {
            // Save splitter settings
            RegistryPersistence reg = new RegistryPersistence(settingsRegKey);
            reg.AddSetting("VSplitterPos", this.splitContainerRight.SplitterDistance.ToString());
            reg.AddSetting("HSplitterPos", this.mainSplitContainer.SplitterDistance.ToString());

            reg.SaveSettings();
            
            grid.BeginEditCells -= EditCellsEvtHandler;
            grid.ToggleCellMute -= this.ToggleCellMuteEvtHandler;
            grid.MouseOverCell -= this.MouseOverCellEvtHandler;
            grid.MouseClickCell -= this.MouseClickCellEvtHandler;

            // editViewName is set only once a cell edit has begun, so a view where no edit ever
            // began destroys no edit view here.
            if (editViewName != String.Empty)
            {
                DocViewFactory.Instance.DestroyView(editViewName);
            }

            // Dispose of captions
            columnCaption.MonoInputBitmap.Dispose();
            columnCaption.MonoOutputBitmap.Dispose();
            columnCaption.MonoMixBitmap.Dispose();
            columnCaption.StereoInputBitmap.Dispose();
            columnCaption.StereoOutputBitmap.Dispose();
            columnCaption.StereoMixBitmap.Dispose();

            rowCaption.MonoInputBitmap.Dispose();
            rowCaption.MonoOutputBitmap.Dispose();
            rowCaption.MonoMixBitmap.Dispose();
            rowCaption.StereoInputBitmap.Dispose();
            rowCaption.StereoOutputBitmap.Dispose();
            rowCaption.StereoMixBitmap.Dispose();

            // The font is set to null after disposal, so a second Destroy call skips it.
            if (headerFont != null)
            {
                headerFont.Dispose();
                headerFont = null;
            }

            // Call the superclass
            base.Destroy(closeView);
        }

        /// <summary>
        /// Builds the layout. A table holds a 34-pixel toolbar row above a filling row with
        /// mainSplitContainer. Its left side stacks the legend over the row captions, with a fixed
        /// splitter. Its right side stacks the column captions over the grid, which has two fixed
        /// rows and two fixed columns. The four show checkboxes start checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.safetyMute = new Dratavia.BRABEVIO.Controls.LEDButton();
            this.editChannels = new System.Windows.Forms.Button();
            this.editGroups = new System.Windows.Forms.Button();
            this.showGroups = new System.Windows.Forms.CheckBox();
            this.showInputs = new System.Windows.Forms.CheckBox();
            this.showOutputs = new System.Windows.Forms.CheckBox();
            this.showSubmix = new System.Windows.Forms.CheckBox();
            this.expandButton = new System.Windows.Forms.Button();
            this.collapseButton = new System.Windows.Forms.Button();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.matrixLegend1 = new Dratavia.BRABEVIO.Pelnerex.MatrixLegend();
            this.rowCaption = new Dratavia.BRABEVIO.Pelnerex.MatrixCaption();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.columnCaption = new Dratavia.BRABEVIO.Pelnerex.MatrixCaption();
            this.noChannelsLabel = new System.Windows.Forms.Label();
            this.grid = new Dratavia.BRABEVIO.Pelnerex.MatrixGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2.SuspendLayout();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.splitContainerLeft.Panel1.SuspendLayout();
            this.splitContainerLeft.Panel2.SuspendLayout();
            this.splitContainerLeft.SuspendLayout();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel2.Controls.Add(this.safetyMute);
            this.flowLayoutPanel2.Controls.Add(this.editChannels);
            this.flowLayoutPanel2.Controls.Add(this.editGroups);
            this.flowLayoutPanel2.Controls.Add(this.showGroups);
            this.flowLayoutPanel2.Controls.Add(this.showInputs);
            this.flowLayoutPanel2.Controls.Add(this.showOutputs);
            this.flowLayoutPanel2.Controls.Add(this.showSubmix);
            this.flowLayoutPanel2.Controls.Add(this.expandButton);
            this.flowLayoutPanel2.Controls.Add(this.collapseButton);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(912, 30);
            this.flowLayoutPanel2.TabIndex = 12;
            // 
            // safetyMute
            // 
            this.safetyMute.AutoSize = true;
            this.safetyMute.LEDDisabledColor = System.Drawing.Color.Black;
            this.safetyMute.LEDEnable = false;
            this.safetyMute.LEDEnabledColor = System.Drawing.Color.Red;
            this.safetyMute.LEDLocation = new System.Drawing.Point(8, 6);
            this.safetyMute.LEDSize = new System.Drawing.Size(11, 11);
            this.safetyMute.Location = new System.Drawing.Point(3, 3);
            this.safetyMute.Name = "safetyMute";
            this.safetyMute.Size = new System.Drawing.Size(89, 23);
            this.safetyMute.TabIndex = 0;
            this.safetyMute.Text = "Safety Mute";
            this.safetyMute.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.safetyMute.UseVisualStyleBackColor = true;
            this.safetyMute.Click += new System.EventHandler(this.safetyMute_Click);
            // 
            // editChannels
            //             
            this.editChannels.AutoSize = true;
            this.editChannels.Location = new System.Drawing.Point(98, 3);
            this.editChannels.Name = "editChannels";
            this.editChannels.Size = new System.Drawing.Size(98, 23);
            this.editChannels.TabIndex = 1;
            this.editChannels.Text = "Edit Channels...";
            this.editChannels.UseVisualStyleBackColor = true;
            this.editChannels.Click += new System.EventHandler(this.editChannels_Click);
            // 
            // editGroups
            // 
            this.editGroups.AutoSize = true;
            this.editGroups.Location = new System.Drawing.Point(202, 3);
            this.editGroups.Name = "editGroups";
            this.editGroups.Size = new System.Drawing.Size(98, 23);
            this.editGroups.TabIndex = 2;
            this.editGroups.Text = "Edit Groups...";
            this.editGroups.UseVisualStyleBackColor = true;
            this.editGroups.Click += new System.EventHandler(this.editGroups_Click);
            // 
            // showGroups
            // 
            this.showGroups.AutoSize = true;
            this.showGroups.Checked = true;
            this.showGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showGroups.Location = new System.Drawing.Point(309, 7);
            this.showGroups.Margin = new System.Windows.Forms.Padding(6, 7, 3, 3);
            this.showGroups.Name = "showGroups";
            this.showGroups.Size = new System.Drawing.Size(60, 17);
            this.showGroups.TabIndex = 3;
            this.showGroups.Text = "Groups";
            this.showGroups.UseVisualStyleBackColor = true;
            this.showGroups.CheckedChanged += new System.EventHandler(this.showGroups_CheckedChanged);
            // 
            // showInputs
            // 
            this.showInputs.AutoSize = true;
            this.showInputs.Checked = true;
            this.showInputs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showInputs.Location = new System.Drawing.Point(378, 7);
            this.showInputs.Margin = new System.Windows.Forms.Padding(6, 7, 3, 3);
            this.showInputs.Name = "showInputs";
            this.showInputs.Size = new System.Drawing.Size(55, 17);
            this.showInputs.TabIndex = 4;
            this.showInputs.Text = "Inputs";
            this.showInputs.UseVisualStyleBackColor = true;
            this.showInputs.CheckedChanged += new System.EventHandler(this.showInputs_CheckedChanged);
            // 
            // showOutputs
            // 
            this.showOutputs.AutoSize = true;
            this.showOutputs.Checked = true;
            this.showOutputs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showOutputs.Location = new System.Drawing.Point(439, 7);
            this.showOutputs.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.showOutputs.Name = "showOutputs";
            this.showOutputs.Size = new System.Drawing.Size(63, 17);
            this.showOutputs.TabIndex = 5;
            this.showOutputs.Text = "Outputs";
            this.showOutputs.UseVisualStyleBackColor = true;
            this.showOutputs.CheckedChanged += new System.EventHandler(this.showOutputs_CheckedChanged);
            // 
            // showSubmix
            // 
            this.showSubmix.AutoSize = true;
            this.showSubmix.Checked = true;
            this.showSubmix.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showSubmix.Location = new System.Drawing.Point(508, 7);
            this.showSubmix.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.showSubmix.Name = "showSubmix";
            this.showSubmix.Size = new System.Drawing.Size(60, 17);
            this.showSubmix.TabIndex = 6;
            this.showSubmix.Text = "Submix";
            this.showSubmix.UseVisualStyleBackColor = true;
            this.showSubmix.CheckedChanged += new System.EventHandler(this.showSubmix_CheckedChanged);
            // 
            // expandButton
            // 
            this.expandButton.AutoSize = true;
            this.expandButton.Location = new System.Drawing.Point(574, 3);
            this.expandButton.Name = "expandButton";
            this.expandButton.Size = new System.Drawing.Size(77, 23);
            this.expandButton.TabIndex = 7;
            this.expandButton.Text = "Expand All";
            this.expandButton.UseVisualStyleBackColor = true;
            this.expandButton.Click += new System.EventHandler(this.expandButton_Click);
            // 
            // collapseButton
            // 
            this.collapseButton.AutoSize = true;
            this.collapseButton.Location = new System.Drawing.Point(657, 3);
            this.collapseButton.Name = "collapseButton";
            this.collapseButton.Size = new System.Drawing.Size(79, 23);
            this.collapseButton.TabIndex = 8;
            this.collapseButton.Text = "Collapse All";
            this.collapseButton.UseVisualStyleBackColor = true;
            this.collapseButton.Click += new System.EventHandler(this.collapseButton_Click);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mainSplitContainer.Location = new System.Drawing.Point(3, 37);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.splitContainerLeft);
            this.mainSplitContainer.Panel1MinSize = 168;
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.splitContainerRight);
            this.mainSplitContainer.Size = new System.Drawing.Size(912, 626);
            this.mainSplitContainer.SplitterDistance = 168;
            this.mainSplitContainer.TabIndex = 21;
            // 
            // splitContainerLeft
            // 
            this.splitContainerLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLeft.IsSplitterFixed = true;
            this.splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLeft.Name = "splitContainerLeft";
            this.splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerLeft.Panel1
            // 
            this.splitContainerLeft.Panel1.Controls.Add(this.matrixLegend1);
            this.splitContainerLeft.Panel1MinSize = 134;
            // 
            // splitContainerLeft.Panel2
            // 
            this.splitContainerLeft.Panel2.Controls.Add(this.rowCaption);
            this.splitContainerLeft.Size = new System.Drawing.Size(168, 626);
            this.splitContainerLeft.SplitterDistance = 134;
            this.splitContainerLeft.TabIndex = 9;
            this.splitContainerLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerLeft_SplitterMoved);
            // 
            // matrixLegend1
            // 
            this.matrixLegend1.BackColor = System.Drawing.Color.Transparent;
            this.matrixLegend1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.matrixLegend1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.matrixLegend1.HideMutedCrosspoints = true;
            this.matrixLegend1.Location = new System.Drawing.Point(0, 0);
            this.matrixLegend1.Margin = new System.Windows.Forms.Padding(2);
            this.matrixLegend1.Name = "matrixLegend1";
            this.matrixLegend1.Size = new System.Drawing.Size(168, 134);
            this.matrixLegend1.TabIndex = 23;
            // 
            // rowCaption
            // 
            this.rowCaption.BackColor = System.Drawing.Color.ForestGreen;
            this.rowCaption.BottomMargin = 4F;
            this.rowCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rowCaption.GroupExpandButtonPressedToggled = null;
            this.rowCaption.GroupExpandButtonPressedUntoggled = null;
            this.rowCaption.GroupExpandButtonUnpressedToggled = null;
            this.rowCaption.GroupExpandButtonUnpressedUntoggled = null;
            this.rowCaption.Header = "";
            this.rowCaption.HeaderFont = null;
            this.rowCaption.HeaderVisible = true;
            this.rowCaption.LeadingSpace = 28F;
            this.rowCaption.LeftMargin = 25F;
            this.rowCaption.Location = new System.Drawing.Point(0, 0);
            this.rowCaption.Margin = new System.Windows.Forms.Padding(0);
            this.rowCaption.MonoInputBitmap = null;
            this.rowCaption.MonoMixBitmap = null;
            this.rowCaption.MonoOutputBitmap = null;
            this.rowCaption.Name = "rowCaption";
            this.rowCaption.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.rowCaption.Size = new System.Drawing.Size(168, 488);
            this.rowCaption.StereoInputBitmap = null;
            this.rowCaption.StereoMixBitmap = null;
            this.rowCaption.StereoOutputBitmap = null;
            this.rowCaption.TabIndex = 24;
            this.rowCaption.Text = "matrixCaption2";
            this.rowCaption.TopMargin = 4F;
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerRight.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerRight.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainerRight.Name = "splitContainerRight";
            this.splitContainerRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerRight.Panel1
            // 
            this.splitContainerRight.Panel1.Controls.Add(this.columnCaption);
            this.splitContainerRight.Panel1MinSize = 134;
            // 
            // splitContainerRight.Panel2
            // 
            this.splitContainerRight.Panel2.Controls.Add(this.noChannelsLabel);
            this.splitContainerRight.Panel2.Controls.Add(this.grid);
            this.splitContainerRight.Size = new System.Drawing.Size(739, 626);
            this.splitContainerRight.SplitterDistance = 134;
            this.splitContainerRight.TabIndex = 0;
            this.splitContainerRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerRight_SplitterMoved);
            // 
            // columnCaption
            // 
            this.columnCaption.Angle = 35F;
            this.columnCaption.BackColor = System.Drawing.Color.SteelBlue;
            this.columnCaption.BottomMargin = 22F;
            this.columnCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnCaption.GroupExpandButtonPressedToggled = null;
            this.columnCaption.GroupExpandButtonPressedUntoggled = null;
            this.columnCaption.GroupExpandButtonUnpressedToggled = null;
            this.columnCaption.GroupExpandButtonUnpressedUntoggled = null;
            this.columnCaption.Header = "";
            this.columnCaption.HeaderFont = null;
            this.columnCaption.HeaderVisible = true;
            this.columnCaption.LeadingSpace = 29F;
            this.columnCaption.LeftMargin = 7F;
            this.columnCaption.Location = new System.Drawing.Point(0, 0);
            this.columnCaption.Margin = new System.Windows.Forms.Padding(0);
            this.columnCaption.MonoInputBitmap = null;
            this.columnCaption.MonoMixBitmap = null;
            this.columnCaption.MonoOutputBitmap = null;
            this.columnCaption.Name = "columnCaption";
            this.columnCaption.RightMargin = 7F;
            this.columnCaption.Size = new System.Drawing.Size(739, 134);
            this.columnCaption.StereoInputBitmap = null;
            this.columnCaption.StereoMixBitmap = null;
            this.columnCaption.StereoOutputBitmap = null;
            this.columnCaption.TabIndex = 26;            
            // 
            // noChannelsLabel
            // 
            this.noChannelsLabel.AutoSize = true;
            this.noChannelsLabel.Location = new System.Drawing.Point(0, 0);
            this.noChannelsLabel.Name = "noChannelsLabel";
            this.noChannelsLabel.Size = new System.Drawing.Size(306, 13);
            this.noChannelsLabel.TabIndex = 25;
            this.noChannelsLabel.Text = "No channels defined.  Click \"Edit Channels...\" to add channels.";
            this.noChannelsLabel.Visible = false;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.ChannelManager = null;
            this.grid.FixedColumns = 2;
            this.grid.FixedRows = 2;
            this.grid.GridToolTipActive = true;
            this.grid.HideMutedCrosspoints = false;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Margin = new System.Windows.Forms.Padding(0);
            this.grid.MatrixDataSource = null;
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(739, 489);
            this.grid.SpecialKeys = ((SourceGrid3.GridSpecialKeys)((((((((SourceGrid3.GridSpecialKeys.Arrows | SourceGrid3.GridSpecialKeys.Tab)
                        | SourceGrid3.GridSpecialKeys.PageDownUp)
                        | SourceGrid3.GridSpecialKeys.Enter)
                        | SourceGrid3.GridSpecialKeys.Escape)
                        | SourceGrid3.GridSpecialKeys.Control)
                        | SourceGrid3.GridSpecialKeys.Shift))));
            this.grid.StyleGrid = null;
            this.grid.TabIndex = 24;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mainSplitContainer, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(918, 666);
            this.tableLayoutPanel1.TabIndex = 22;
            // 
            // MatrixView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(918, 666);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MatrixView";
            this.Text = "MyView";
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            this.splitContainerLeft.Panel1.ResumeLayout(false);
            this.splitContainerLeft.Panel2.ResumeLayout(false);
            this.splitContainerLeft.ResumeLayout(false);
            this.splitContainerRight.Panel1.ResumeLayout(false);
            this.splitContainerRight.Panel2.ResumeLayout(false);
            this.splitContainerRight.Panel2.PerformLayout();
            this.splitContainerRight.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Removes the form's caption buttons on every resize. After the base class has laid out
        /// the form, the captions are realigned with the grid. A hidden bar or a value of 0 gives
        /// offset 0, and any other value gives its negative.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;

            base.OnResize(e);

            if (grid.VScrollBarVisible && grid.VScrollBar.Value > 0)
                rowCaption.VScrollPosition = -grid.VScrollBar.Value;
            else
                rowCaption.VScrollPosition = 0;

            if (grid.HScrollBarVisible && grid.HScrollBar.Value > 0)
                columnCaption.HScrollPosition = -grid.HScrollBar.Value;
            else
                columnCaption.HScrollPosition = 0;
        }

        /// <summary>
        /// The view itself takes focus before the normal mouse-down handling runs.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Starts editing the selected cells in the single "GridEditView" for this document. That
        /// view is created only if none exists. An empty selection does nothing.
        /// </summary>
        private void grid_BeginEditCells(Selection cellSelection)
        {
            if (cellSelection.IsEmpty())
                return;
            DocViewFactory factory = DocViewFactory.Instance;

            IView view = factory.FindView("GridEditView", Document);
            if (view == null)
            {
                view = factory.CreateView("GridEditView", Document, null);
            }

            Object[] viewParams = new Object[1];
            viewParams[0] = grid;
            // The selected cell is announced first and then the grid, so listeners receive the
            // anchor cell before the edit request. grid_MouseClickCell uses the same order.
            Document.SendNotify(NotificationMessage.MatrixSelectedCell, new Object[] {lastSelectedCell});
            Document.SendNotify(NotificationMessage.MatrixEditCells, viewParams);
            
            view.FocusView();
            view.ShowView(ShowViewMode.Nonmodal);

            // The name is kept so that Destroy can close this view with the matrix.
            editViewName = view.ViewName;
        }

        /// <summary>
        /// Toggles the mute for the cell under the user's action. If no cell exists at that
        /// position, nothing happens.
        /// </summary>
        void grid_ToggleCellMute(CellContext cellContext)
        {
            ICellVirtual cell = cellContext.Cell;

            if (cell == null)
                return;

            IValueModel valueModel = cell.Model.ValueModel;

            // For a crosspoint cell, Mute flips only when HasMute is true. The crosspoint is still
            // written back and the cell repainted either way.
            if (valueModel is MatrixCrosspointValueModel)
            {
                MatrixCrosspoint mp = cell.Model.ValueModel.GetValue(cellContext) as MatrixCrosspoint;

                if (mp != null)
                {
                    if (mp.HasMute)
                    {
                        mp.Mute = !mp.Mute;
                    }

                    cell.Editor.SetCellValue(cellContext, mp);
                    grid.InvalidateCell(cellContext.Position);
                }
            }
            else if (valueModel is ChannelColumnValueModel || valueModel is ChannelRowValueModel)
            {
                // A channel header cell's value is the channel name. The channel's "mute"
                // attribute is toggled only when its attribute store has a "mute" entry.
                DeviceChain devChain = Document as DeviceChain;
                IChannel channel = devChain.ChannelManager.LookupChannel((string)valueModel.GetValue(cellContext));
                
                if (channel != null && channel.AttributeStore["mute"] != null)
                {
                    channel.AttributeStore.ToggleValue("mute");
                    cell.Editor.SetCellValue(cellContext, channel.Name);
                    grid.InvalidateCell(cellContext.Position);
                }
            }
        }

        /// <summary>
        /// Moves the hover highlight. The old row caption, column caption and grid cell are cleared
        /// first, then the new ones are marked. The grid row and column index the caption lists
        /// directly; indices beyond those lists skip the caption step but still reach
        /// HighlightCell.
        /// </summary>
        void grid_MouseOverCell(CellContext cellContext, MouseEventArgs e)
        {
            if (!currentMouseOver.Position.IsEmpty())
            {
                if (currentMouseOver.Position.Row < rowCaption.Captions.Count)
                {
                    rowCaption.Captions[currentMouseOver.Position.Row].Highlighted = false;
                    rowCaption.Invalidate();
                }

                if (currentMouseOver.Position.Column < columnCaption.Captions.Count)
                {
                    columnCaption.Captions[currentMouseOver.Position.Column].Highlighted = false;
                    columnCaption.Invalidate();
                }

                HighlightCell(currentMouseOver.Position.Row, currentMouseOver.Position.Column, false);
            }

            // The new context is stored even when its position is empty, so the next move has
            // nothing to clear.
            currentMouseOver = cellContext;

            if (!cellContext.Position.IsEmpty())
            {
                if (cellContext.Position.Row < rowCaption.Captions.Count)
                {
                    rowCaption.Captions[cellContext.Position.Row].Highlighted = true;
                    rowCaption.Invalidate();
                }

                if (cellContext.Position.Column < columnCaption.Captions.Count)
                {
                    columnCaption.Captions[cellContext.Position.Column].Highlighted = true;
                    columnCaption.Invalidate();
                }

                HighlightCell(currentMouseOver.Position.Row, currentMouseOver.Position.Column, true);
            }
        }

        /// <summary>
        /// Clears the hover highlight when the pointer leaves the grid. currentMouseOver is left
        /// unchanged, so the next MouseOverCell clears the same position again before marking the
        /// new one.
        /// </summary>
        void grid_MouseLeave(GridVirtual sender, EventArgs e)
        {
            if (!currentMouseOver.Position.IsEmpty())
            {
                if (currentMouseOver.Position.Row < rowCaption.Captions.Count)
                {
                    rowCaption.Captions[currentMouseOver.Position.Row].Highlighted = false;
                    rowCaption.Invalidate();
                }

                if (currentMouseOver.Position.Column < columnCaption.Captions.Count)
                {
                    columnCaption.Captions[currentMouseOver.Position.Column].Highlighted = false;
                    columnCaption.Invalidate();
                }

                HighlightCell(currentMouseOver.Position.Row, currentMouseOver.Position.Column, false);
            }
        }

        /// <summary>
        /// Records the clicked cell and sends the same two notifications as grid_BeginEditCells, so
        /// an open edit view follows each click.
        /// </summary>
        void grid_MouseClickCell(CellContext context, MouseEventArgs e)
        {
            lastSelectedCell = context;
            Document.SendNotify(NotificationMessage.MatrixSelectedCell, new Object[] { context });
            Document.SendNotify(NotificationMessage.MatrixEditCells, new Object[] { grid });
        }

        /// <summary>
        /// Stores the hovered row and column in the matrix data source, or -1 for both when the
        /// highlight is cleared, and repaints only that one cell. For example, highlighting (3, 5)
        /// sets MouseOverRow 3 and MouseOverColumn 5. Clearing it sets both to -1 and repaints cell
        /// (3, 5). A negative row or column does nothing.
        /// </summary>
        private void HighlightCell(int row, int col, bool highlight)
        {
            
            if (row >= 0 && col >= 0)
            {
                if (highlight)
                {
                    grid.MatrixDataSource.MouseOverRow = row;
                    grid.MatrixDataSource.MouseOverColumn = col;
                }
                else // no highlight
                {
                    grid.MatrixDataSource.MouseOverRow = -1;
                    grid.MatrixDataSource.MouseOverColumn = -1;
                }

                grid.InvalidateCell(new Position(row, col));
            }
        }

        /// <summary>
        /// Channel structure messages rebuild through ChannelsUpdated. Matrix messages only
        /// repaint. The base handler always runs last.
        /// </summary>
        protected override void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.ChannelAdded:
                    // A channel addition rebuilds only when its second parameter is true.
                    if ((bool)notification.Parameters[1])
                        ChannelsUpdated();
                    break;
                case NotificationMessage.ChannelRemoved:
                    // A channel removal rebuilds in every case. The length check only guards the
                    // read of the third parameter.
                    if (notification.Parameters.GetLength(0) > 2 && ((bool)notification.Parameters[2]))
                    {
                        ChannelsUpdated();
                    }
                    else
                    {
                        ChannelsUpdated();
                    }
                    break;
                // Group membership changes rebuild only when the third parameter is true.
                case NotificationMessage.ChannelGroupAddedChannel:
                case NotificationMessage.ChannelGroupRemovedChannel:
                    if ((bool)notification.Parameters[2])
                        ChannelsUpdated();
                    break;
                // Renames and group removals always rebuild, because caption text and group rows
                // both depend on them.
                case NotificationMessage.ChannelRenamed:
                case NotificationMessage.ChannelGroupRenamed:
                case NotificationMessage.ChannelGroupRemoved:  
                    ChannelsUpdated();
                    break;                    
                case NotificationMessage.MatrixInvalidate:
                    grid.InvalidateCells();
                    break;
                // The grid and the legend take the new setting together before all cells repaint.
                case NotificationMessage.MatrixHideMutedCrosspoints:
                    grid.HideMutedCrosspoints = (bool)notification.Parameters[0];
                    matrixLegend1.HideMutedCrosspoints = (bool)notification.Parameters[0];
                    grid.InvalidateCells();
                    break;
                // These messages need no work in this view, so they reach only the base handler.
                case NotificationMessage.ChannelGroupError:                    
                    break;
                    
                case NotificationMessage.ChannelsViewRefresh:                    
                    break;                    

                case NotificationMessage.MatrixSelectedCell:
                    break;

                case NotificationMessage.MatrixEditCells:
                    break;
            }

            base.OnNotify(notification);
        }

        /// <summary>
        /// Closes any open edit view first, then rebuilds the chain's display list and the matrix.
        /// </summary>
        void ChannelsUpdated()
        {
            DeviceChain devChain = Document as DeviceChain;

            // destroy the associated edit view, if there is one.
            DocViewFactory factory = DocViewFactory.Instance;

            IView view = factory.FindView("GridEditView", Document);
            if (view != null)
            {
                factory.DestroyView(view.ViewName);
            }

            devChain.RebuildChannelDisplayList();
            RebuildMatrix();
        }

        /// <summary>
        /// Opens the channel editor for this document through the view factory.
        /// </summary>
        void editChannels_Click(object sender, EventArgs e)
        {
            DocViewFactory factory = DocViewFactory.Instance;

            factory.ShowView("ChannelEditView", Document);
        }

        /// <summary>
        /// Opens the group editor for this document through the view factory.
        /// </summary>
        void editGroups_Click(object sender, EventArgs e)
        {
            DocViewFactory factory = DocViewFactory.Instance;

            factory.ShowView("GroupEditView", Document);
        }

        /// <summary>
        /// Rebuilds both caption lists from the matrix headers: columns first, then rows. Each
        /// header is read at its index, and each caption's edge width is taken from the grid column
        /// or row at that same index, so this must run after the grid rebuild. Colour and bitmap
        /// depend on the channel: OutputMix channels get the submix colour and mix bitmap. Any
        /// other channel gets the output style as a column or the input style as a row, in a stereo
        /// or mono form.
        /// </summary>
        private void RebuildCaptions()
        {
            DeviceChain devChain = (DeviceChain)Document;
            Color bgColor = Color.AliceBlue; // dummy init
            IChannel channel;
            string channelName;            
            MatrixDisplayItem mdi;
            MatrixCaptionItem mci;
            Bitmap bmp;            

            VirtualChannel vc;

            // havePreviousItem marks that a group caption came earlier in the run, so later
            // channel captions are indented by 8 and shown under it. A blank separator ends the
            // run.
            bool havePreviousItem = false;
            // A flag is set by any non-blank header on its side. The flags decide whether each
            // caption header is shown and whether the "no channels" label appears.
            bool haveRows = false;
            bool haveColumns = false;

            // Rebuild the top
            columnCaption.ClearCaptions();

            for (int c = 0; c < devChain.Matrix.MatrixColumnHeaders.Count; c++)
            {
                mdi = devChain.Matrix.MatrixColumnHeaders[c];                

                // A blank header becomes an empty caption of the same width and ends the current
                // group run. For example, headers [group, ch1, ch2, blank, ch3] indent ch1 and ch2
                // by 8, but not ch3.
                if (mdi.IsBlank)
                {
                    mci = new MatrixCaptionItem();
                    // The caption edge is taken from the grid column at the same index, so
                    // captions stay aligned with the grid's columns.
                    mci.EdgeWidth = grid.Columns[c].Width;
                    columnCaption.AddCaption(mci);
                    havePreviousItem = false;
                }
                else
                {
                    haveColumns = true;
                    channelName = mdi.ChannelName;
                    channel = devChain.ChannelManager.LookupChannel(channelName);

                    if (channel is VirtualChannel)
                    {
                        vc = channel as VirtualChannel;

                        switch (vc.PhysicalChannelType)
                        {
                            case PhysicalChannelType.OutputMix:                                
                                bgColor = Application.SubmixPanelColor;
                                if (vc.VirtualChannelType == VirtualChannelType.Stereo)
                                    bmp = columnCaption.StereoMixBitmap;
                                else
                                    bmp = columnCaption.MonoMixBitmap;
                                break;

                            default:
                                bgColor = Application.OutputPanelColor;                                
                                if (vc.VirtualChannelType == VirtualChannelType.Stereo)
                                    bmp = columnCaption.StereoOutputBitmap;
                                else
                                    bmp = columnCaption.MonoOutputBitmap; 
                                break;
                        }

                        mci = new MatrixCaptionItem(
                                        channelName,
                                        Color.Black,
                                        bgColor,
                                        Application.ChannelLabelColor,
                                        Application.HighlightedCrosspointColor,
                                        new PointF(17, 5),
                                        new SizeF(23, 11),
                                        bmp);

                        mci.EdgeWidth = grid.Columns[c].Width;
                        // Each caption gets its own BindingCollection over the channel's attribute
                        // store. The binding links the caption's "Text" with the store's "name"
                        // entry, so caption edits and renames meet at that attribute.
                        mci.BindingCollection = new BindingCollection(channel.AttributeStore, this);
                        mci.BindingCollection.AddBinding(new DataBinding(
                                                                mci,
                                                                "Text",
                                                                columnCaption,
                                                                "Validated",
                                                                String.Empty,
                                                                mci.BindingCollection, "name"));

                        // A channel that follows a group, with no blank in between, is indented
                        // under that group.
                        if (havePreviousItem)
                            mci.Indent = 8;

                        columnCaption.AddCaption(mci);
                    }
                    else if (channel is VirtualChannelGroup)
                    {
                        bgColor = Application.GroupPanelColor;

                        // A group caption takes its expand state from the header item instead of a
                        // channel bitmap, and it starts a new indented run.
                        mci = new MatrixCaptionItem(
                                        channelName,
                                        Color.Black,
                                        bgColor,
                                        Application.ChannelLabelColor,
                                        Application.HighlightedCrosspointColor,
                                        new PointF(20, 2),
                                        new SizeF(18, 18),
                                        mdi.Expanded);

                        mci.EdgeWidth = grid.Columns[c].Width;
                        mci.BindingCollection = new BindingCollection(channel.AttributeStore, this);

                        mci.BindingCollection.AddBinding(new DataBinding(
                                                                mci,
                                                                "Text",
                                                                columnCaption,
                                                                "Validated",
                                                                String.Empty,
                                                                mci.BindingCollection, "name"));

                        columnCaption.AddCaption(mci);
                        havePreviousItem = true;
                    }
                }
            }

            // The caption size is recalculated once after every caption has been added.
            columnCaption.RecalculateSize();
            columnCaption.Invalidate();

            // ******************************************* //

            // Rebuild the row headers
            rowCaption.ClearCaptions();
            // The flag is reset so that an open group run in the column list does not indent the
            // first rows.
            havePreviousItem = false;

            for (int r = 0; r < devChain.Matrix.MatrixRowHeaders.Count; r++)
            {
                mdi = devChain.Matrix.MatrixRowHeaders[r];                

                if (mdi.IsBlank)
                {
                    mci = new MatrixCaptionItem();
                    // Row captions take their edge from the grid row height, as column captions
                    // take theirs from the column width.
                    mci.EdgeWidth = grid.Rows[r].Height;
                    rowCaption.AddCaption(mci);
                    havePreviousItem = false;
                }
                else
                {
                    haveRows = true;
                    channelName = mdi.ChannelName;
                    channel = devChain.ChannelManager.LookupChannel(channelName);
                    

                    if (channel is VirtualChannel)
                    {
                        vc = channel as VirtualChannel;

                        switch (vc.PhysicalChannelType)
                        {
                            case PhysicalChannelType.OutputMix:                                
                                bgColor = Application.SubmixPanelColor;
                                if (vc.VirtualChannelType == VirtualChannelType.Stereo)
                                    bmp = rowCaption.StereoMixBitmap;
                                else
                                    bmp = rowCaption.MonoMixBitmap;
                                break;

                            default:                                
                                bgColor = Application.InputPanelColor;                                
                                if (vc.VirtualChannelType == VirtualChannelType.Stereo)
                                    bmp = rowCaption.StereoInputBitmap;
                                else
                                    bmp = rowCaption.MonoInputBitmap; 
                                break;
                        }

                        mci = new MatrixCaptionItem(
                                        channelName,
                                        Color.Black,
                                        bgColor,
                                        Application.ChannelLabelColor,
                                        Application.HighlightedCrosspointColor,
                                        new PointF(1, 13),
                                        new SizeF(23, 11),
                                        bmp);

                        mci.EdgeWidth = grid.Rows[r].Height;
                        mci.BindingCollection = new BindingCollection(channel.AttributeStore, this);
                        mci.BindingCollection.AddBinding(new DataBinding(
                                                                mci,
                                                                "Text",
                                                                rowCaption,
                                                                "Validated",
                                                         string.Empty,
                                                                mci.BindingCollection, "name"));

                        if (havePreviousItem)
                            mci.Indent = 8;

                        rowCaption.AddCaption(mci);
                    }
                    else if (channel is VirtualChannelGroup)
                    {
                        bgColor = Application.GroupPanelColor;

                        mci = new MatrixCaptionItem(
                                        channelName,
                                        Color.Black,
                                        bgColor,
                                        Application.ChannelLabelColor,
                                        Application.HighlightedCrosspointColor,
                                        new PointF(4, 9),
                                        new SizeF(18, 18),
                                        mdi.Expanded);

                        mci.EdgeWidth = grid.Rows[r].Height;
                        mci.BindingCollection = new BindingCollection(channel.AttributeStore, this);

                        mci.BindingCollection.AddBinding(new DataBinding(
                                                                mci,
                                                                "Text",
                                                                rowCaption,
                                                                "Validated",
                                                                String.Empty,                                                                
                                                                mci.BindingCollection, "name"));                        

                        rowCaption.AddCaption(mci);
                        havePreviousItem = true;
                    }
                }
            }

            rowCaption.RecalculateSize();
            rowCaption.Invalidate();

            // A side with only blank headers, or none, hides its header text. If both sides are
            // empty, the label prompting the user to add channels is shown.
            rowCaption.HeaderVisible = haveRows;
            columnCaption.HeaderVisible = haveColumns;

            noChannelsLabel.Visible = !haveRows && !haveColumns;
        }

        /// <summary>
        /// Writes the groups flag straight into the chain's ChannelDisplayFlags by reference, then
        /// rebuilds the list and the matrix. The inputs, outputs and submix handlers below follow
        /// the same pattern. All four do nothing while InitChannelDisplayCheckboxes runs.
        /// </summary>
        private void showGroups_CheckedChanged(object sender, EventArgs e)
        {
            if (!initCheckBoxes)
            {
                DeviceChain devChain = Document as DeviceChain;

                DeviceChain.SetChannelDisplayFlag(ref devChain.ChannelDisplayFlags,
                                                    ChannelDisplayFlags.Groups,
                                                    showGroups.Checked);

                devChain.RebuildChannelDisplayList();
                RebuildMatrix();
            }
        }

        private void showInputs_CheckedChanged(object sender, EventArgs e)
        {
            if (!initCheckBoxes)
            {
                DeviceChain devChain = Document as DeviceChain;

                DeviceChain.SetChannelDisplayFlag(ref devChain.ChannelDisplayFlags,
                                                    ChannelDisplayFlags.Inputs,
                                                    showInputs.Checked);

                devChain.RebuildChannelDisplayList();
                RebuildMatrix();
            }
        }

        private void showOutputs_CheckedChanged(object sender, EventArgs e)
        {
            if (!initCheckBoxes)
            {
                DeviceChain devChain = Document as DeviceChain;

                DeviceChain.SetChannelDisplayFlag(ref devChain.ChannelDisplayFlags,
                                                    ChannelDisplayFlags.Outputs,
                                                    showOutputs.Checked);

                devChain.RebuildChannelDisplayList();
                RebuildMatrix();
            }
        }

        private void showSubmix_CheckedChanged(object sender, EventArgs e)
        {
            if (!initCheckBoxes)
            {
                DeviceChain devChain = Document as DeviceChain;

                DeviceChain.SetChannelDisplayFlag(ref devChain.ChannelDisplayFlags,
                                                    ChannelDisplayFlags.Submix,
                                                    showSubmix.Checked);

                devChain.RebuildChannelDisplayList();
                RebuildMatrix();
            }
        }
        /// <summary>
        /// Expands every group named in either header list, then rebuilds the matrix once and
        /// closes any edit view.
        /// </summary>
        private void expandButton_Click(object sender, EventArgs e)
        {
            DeviceChain devChain = Document as DeviceChain;

            foreach (MatrixDisplayItem headerItem in grid.MatrixDataSource.MatrixRowHeaders)
            { 
                ExpandChannelGroup(devChain, headerItem, MatrixDisplayItem.ExpandType.Expand); 
            }

            foreach (MatrixDisplayItem headerItem in grid.MatrixDataSource.MatrixColumnHeaders)
            {
                ExpandChannelGroup(devChain, headerItem, MatrixDisplayItem.ExpandType.Expand); 
            }

            RebuildMatrix();
            DestroyEditView();
        }

        /// <summary>
        /// Collapses every group named in either header list, then rebuilds the matrix once and
        /// closes any edit view.
        /// </summary>
        private void collapseButton_Click(object sender, EventArgs e)
        {
            DeviceChain devChain = Document as DeviceChain;

            foreach (MatrixDisplayItem headerItem in grid.MatrixDataSource.MatrixRowHeaders)
            {
                ExpandChannelGroup(devChain, headerItem, MatrixDisplayItem.ExpandType.Collapse);                
            }

            foreach (MatrixDisplayItem headerItem in grid.MatrixDataSource.MatrixColumnHeaders)
            {
                ExpandChannelGroup(devChain, headerItem, MatrixDisplayItem.ExpandType.Collapse); 
            }

            RebuildMatrix();
            DestroyEditView();
        }

        /// <summary>
        /// Runs form validation after a click on the safety mute button. Its binding in Create
        /// names "Validated" as the event it uses.
        /// </summary>
        private void safetyMute_Click(object sender, System.EventArgs e)
        {
            this.Validate();
        }

        /// <summary>
        /// Keeps the legend panel as tall as the column caption band, so the row captions begin at
        /// the same height as the grid. The inequality check stops the two SplitterMoved handlers
        /// from setting each other back and forth.
        /// </summary>
        private void splitContainerLeft_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (splitContainerRight.SplitterDistance != splitContainerLeft.SplitterDistance)
                splitContainerRight.SplitterDistance = splitContainerLeft.SplitterDistance;
        }

        /// <summary>
        /// Mirrors the left handler, then recomputes the grid's right padding from the caption
        /// width, as RebuildMatrix does.
        /// </summary>
        private void splitContainerRight_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (splitContainerLeft.SplitterDistance != splitContainerRight.SplitterDistance)
                splitContainerLeft.SplitterDistance = splitContainerRight.SplitterDistance;

            grid.UpdateRightPadding(columnCaption.Width);
        }
    }
}
