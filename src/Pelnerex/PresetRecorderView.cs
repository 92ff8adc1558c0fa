/*
 * Shows and drives the preset recorder of a DeviceChain document in a small tool window. Button
 * clicks do not change the recorder directly: they send notifications through Document.SendNotify,
 * and OnNotify turns the recorder notifications for this document into status text, button states,
 * the command count and the preset list. The "Start with" combo lists the normal presets after a
 * "<new preset>" entry and is rebuilt whenever presets are saved or renamed. Stopping with
 * recorded commands opens a modal naming view and sends the chosen name on. The window's position,
 * size and compact flag are kept in the registry, relative to the owner window; they are read back
 * when the view is shown and written when it is destroyed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
	/// <summary>
	/// Summary description for PresetRecorderView.
	/// </summary>
	public class PresetRecorderView : CompactableViewFormImpl
	{
		/// <summary>
		/// Registry key for this window's X, Y, W, H and C values, read by RestoreView and written
		/// by SaveView.
		/// </summary>
		private readonly string settingsRegKey = Application.SettingsRegKeyBase + "\\PresetRecorderView";
		/// <summary>
		/// Data source of startWithCombo, replaced on every rebuild; the entry with an empty Value
		/// stands for starting a new preset.
		/// </summary>
		private List<Dratavia.BRABEVIO.Controls.ComboItem<String>> presetsList;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Button recordButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label cmdCount;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.ToolTip toolTip;
		private Label statusLabel;
		private Button undoButton;
		private Button redoButton;
		private Button pauseButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Regular and bold copies of the form font for the status label, created in the
		/// constructor and disposed in Dispose.
		/// </summary>
		private Font statusFontStandard;
		private Label label3;
		private Label lastCmdLabel;
		private Label savedPresetLabel;
		private TableLayoutPanel tableLayoutPanel3;
		private Label label4;
		private CustomComboBox startWithCombo;
		private Button compactButton;
		private Font statusFontRecording;
		private Button button1;

		public PresetRecorderView()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Caps the height at the minimum height, so the window can only be resized sideways,
			// up to the primary monitor's width.
			MaximumSize = new Size(SystemInformation.PrimaryMonitorSize.Width, MinimumSize.Height);

			// Additional instance initialization
			statusFontStandard = new Font(Font, FontStyle.Regular);
			statusFontRecording = new Font(Font, FontStyle.Bold);

			// The compact size follows the button panel plus room for the window border; at the
			// designer size of 102 by 53 this gives 109 by 84.
			CompactWidth = tableLayoutPanel2.Width + 7;
			CompactHeight = tableLayoutPanel2.Height + 31;
			ShowCompacted += PresetRecorderView_ShowCompacted;
		}

		/// <summary>
		/// In compact mode the small expand button inside the button panel is shown, since
		/// compactButton lies outside that panel, and the border stops being sizable.
		/// </summary>
		private void PresetRecorderView_ShowCompacted(object sender, bool compacted)
		{
			if (compacted)
			{
				cmdCount.AutoSize = true;
				lastCmdLabel.AutoSize = true;
				button1.Visible = true;
				FormBorderStyle = FormBorderStyle.FixedToolWindow;
			}
			else
			{
				cmdCount.AutoSize = false;
				lastCmdLabel.AutoSize = false;
				button1.Visible = false;
				FormBorderStyle = FormBorderStyle.SizableToolWindow;
			}
		}

		/// <summary>
		/// The view may open while a recording is already running or paused, so every control is
		/// set from the recorder's current state rather than from designer defaults.
		/// </summary>
		public override void Create( IDocument document, ViewTemplate template, DocViewFactory factory, IView parent )
		{
			base.Create(document, template, factory, parent);

			UpdateViewCaption();
			SetButtonStates();

			// Assumes the document is a DeviceChain; any other document makes device null and the
			// next line throws.
			DeviceChain device = Document as DeviceChain;

			switch (device.PresetRecorder.State)
			{
			case PresetRecorderState.Stopped:
				statusLabel.Text = "Stopped";
				statusLabel.ForeColor = Color.Black;
				statusLabel.Font = statusFontStandard;
				break;
			case PresetRecorderState.Recording:
				statusLabel.Text = "Recording";
				statusLabel.ForeColor = Color.Red;
				statusLabel.Font = statusFontRecording;
				break;
			case PresetRecorderState.Paused:
				statusLabel.Text = "Paused";
				statusLabel.ForeColor = Color.Black;
				statusLabel.Font = statusFontStandard;
				break;
			}

			lastCmdLabel.Text = device.PresetRecorder.LastCommand;
			if (lastCmdLabel.Text == String.Empty)
			{
				lastCmdLabel.Text = "<none>";
			}
			cmdCount.Text = String.Format("{0}", device.PresetRecorder.CommandCount);

			undoButton.Enabled = device.PresetRecorder.CanUndo;
			redoButton.Enabled = device.PresetRecorder.CanRedo;

			// Passing null selects the "<new preset>" entry.
			RebuildPresetCombo(null);
			// Setting SelectedIndex to 0 is the default, but it
			// needs to be set explicitly so that the ValueMember is set properly.
			startWithCombo.SelectedIndex = 0;
		}

		/// <summary>
		/// Rebuilds the combo list from the document's normal presets and then reselects by value,
		/// so the caller passes the old SelectedValue to keep the user's choice across a rebuild.
		/// </summary>
		private void RebuildPresetCombo(object previousSelection)
		{
			DeviceChain device = Document as DeviceChain;

			presetsList = new List<ComboItem<string>>();
			presetsList.Add(new ComboItem<string>("<new preset>", String.Empty));
			foreach (Preset preset in device.Presets)
			{
				if (preset.PresetType == PresetType.Normal)
				{
					presetsList.Add(new ComboItem<string>(preset.Name, preset.Name));
				}
			}
			// The "<new preset>" entry, the only one with an empty Value, always sorts first,
			// which is what lets QueryPresetName treat index 0 as "new"; the rest are ordered by
			// caption with LogicalStringCompare.
			presetsList.Sort(delegate(ComboItem<string> a, ComboItem<string> b)
			{
				if (a.Value == String.Empty && b.Value == String.Empty)
				{
					return 0;
				}
				else if (a.Value == String.Empty)
				{
					return -1;
				}
				else if (b.Value == String.Empty)
				{
					return 1;
				}
				return Dratavia.BRABEVIO.Util.StringComparison.LogicalStringCompare(a.Caption, b.Caption);
			});

			startWithCombo.DataSource = presetsList;
			startWithCombo.DisplayMember = "Caption";
			startWithCombo.ValueMember = "Value";

			// A null selection maps to the empty value, i.e. the "<new preset>" entry.
			if (previousSelection == null)
			{
				startWithCombo.SelectedValue = string.Empty;
			}
			else
			{
				startWithCombo.SelectedValue = previousSelection;
			}
		}

		/// <summary>
		/// Returns true if any stored value was read: a parsed X, Y, W or H, or the presence of C.
		/// DesktopBounds is set even when it returns false, using defaults 5 pixels inside the
		/// primary working area and the minimum size.
		/// </summary>
		private bool RestoreView()
		{
			bool restored = false;
			int x, y, w, h;
			Rectangle rect = Screen.PrimaryScreen.WorkingArea;
			Rectangle virtualArea = SystemInformation.VirtualScreen;
			RegistryPersistence persist = new RegistryPersistence(settingsRegKey);
			persist.ReadSettings();
			string xStr = persist.GetSetting("X");
			string yStr = persist.GetSetting("Y");
			if (xStr != null)
			{
				try
				{
					// Convert.ToInt32 throws on text that is not an integer or is out of range;
					// the catch then falls back to the default.
					x = Convert.ToInt32(xStr);
					restored = true;
				}
				catch (Exception)
				{
					x = rect.Left + 5;
				}
			}
			else
			{
				x = rect.Left + 5;
			}
			if (yStr != null)
			{
				try
				{
					y = Convert.ToInt32(yStr);
					restored = true;
				}
				catch (Exception)
				{
					y = rect.Top + 5;
				}
			}
			else
			{
				y = rect.Top + 5;
			}
			// Stored coordinates are relative to the owner's top-left corner and, for an AppView
			// owner, to its splitter, so the offsets are added back; defaults are shifted the same
			// way.
			if (Owner != null)
			{
				x += Owner.DesktopBounds.Left;
				y += Owner.DesktopBounds.Top;
				if (Owner is AppView)
				{
					x += ((AppView)Owner).SplitterPosition;
				}
			}
			string wStr = persist.GetSetting("W");
			string hStr = persist.GetSetting("H");
			if (wStr != null)
			{
				try
				{
					w = Convert.ToInt32(wStr);
					restored = true;
				}
				catch (Exception)
				{
					w = MinimumSize.Width;
				}
			}
			else
			{
				w = MinimumSize.Width;
			}
			if (hStr != null)
			{
				try
				{
					h = Convert.ToInt32(hStr);
					restored = true;
				}
				catch (Exception)
				{
					h = MinimumSize.Height;
				}
			}
			else
			{
				h = MinimumSize.Height;
			}
			// Size is clamped first to between the minimum size and the virtual screen, so the
			// position clamps below never push the window off the far edge.
			if (w < MinimumSize.Width)
			{
				w = MinimumSize.Width;
			}
			if (h < MinimumSize.Height)
			{
				h = MinimumSize.Height;
			}
			if (w > virtualArea.Width)
			{
				w = virtualArea.Width;
			}
			if (h > virtualArea.Height)
			{
				h = virtualArea.Height;
			}
			if (x < virtualArea.Left)
			{
				x = virtualArea.Left;
			}
			// Keeps the right edge on screen; for example, with a virtual screen from 0 to 1920, w
			// 375 and x 1800, x becomes 1545.
			if (x + w > virtualArea.Right)
			{
				x = virtualArea.Right - w;
			}
			if (y < virtualArea.Top)
			{
				y = virtualArea.Top;
			}
			if (y + h > virtualArea.Bottom)
			{
				y = virtualArea.Bottom - h;
			}
			DesktopBounds = new Rectangle(x, y, w, h);
			// "1" means compact, and any other stored text means standard.
			string cStr = persist.GetSetting("C");
			if (cStr != null)
			{
				restored = true;
				ShowCompact = cStr == "1";
			}
			return restored;
		}

		/// <summary>
		/// Mirror of RestoreView: the position is stored relative to the owner and its splitter.
		/// With an owner at left 100, a splitter at 200 and the window at 450, X is stored as 150.
		/// </summary>
		private void SaveView()
		{
			RegistryPersistence persist = new RegistryPersistence(settingsRegKey);
			int x, y, w, h;
			x = DesktopBounds.Left;
			y = DesktopBounds.Top;
			w = DesktopBounds.Width;
			h = DesktopBounds.Height;
			if (Owner != null)
			{
				x -= Owner.DesktopBounds.Left;
				y -= Owner.DesktopBounds.Top;
				if (Owner is AppView)
				{
					x -= ((AppView)Owner).SplitterPosition;
				}
			}
			persist.AddSetting("X", x.ToString());
			persist.AddSetting("Y", y.ToString());
			persist.AddSetting("W", w.ToString());
			persist.AddSetting("H", h.ToString());
			persist.AddSetting("C", ShowCompact ? "1" : "0");
			persist.SaveSettings();
		}

		/// <summary>
		/// If commands were recorded and the user agrees, they are saved through the name dialog.
		/// Otherwise the recording is cancelled, including when the user declines or cancels the
		/// name dialog. The position is saved and the bindings removed before the base teardown.
		/// </summary>
		public override void Destroy( bool closeView )
		{
			DeviceChain device = Document as DeviceChain;

			if (device.PresetRecorder.CommandCount > 0 &&
				System.Windows.Forms.DialogResult.Yes ==
				MessageBox.Show(
				"Save recorded commands to a preset?",
				"Save recorded commands?",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1))
			{
				QueryPresetName();
				// The naming view may have been cancelled, or the save may not have stopped the
				// recorder; either way the recording is cancelled so the recorder is not left
				// running once the view is gone.
				if (device.PresetRecorder.State != PresetRecorderState.Stopped)
				{
					Document.SendNotify(NotificationMessage.PresetRecorderCancel, new object[] {Document});
				}
			}
			else
			{
				// Send notify to subscribers.
				Document.SendNotify(NotificationMessage.PresetRecorderCancel, new object[] {Document});
			}

			SaveView();

			// Unbind form's controls
			bc.RemoveAllBindings();

			base.Destroy(closeView);
		}

		/// <summary>
		/// If settings were restored, RestoreView has already moved the window, so its own location
		/// is passed on; otherwise the window is placed with its right edge at x.
		/// </summary>
		public override void ShowView(int x, int y, ShowViewMode mode, IView owner)
		{
			if (RestoreView())
			{
				base.ShowView(Location.X, Location.Y, mode, owner);
			}
			else
			{
				base.ShowView(x - Width, y, mode, owner);
			}
		}

		/// <summary>
		/// This overload ignores whether anything was restored and always keeps the bounds
		/// RestoreView set.
		/// </summary>
		public override void ShowView(ShowViewMode mode, IView owner)
		{
			RestoreView();
			base.ShowView(mode, owner);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The two status fonts belong to this form and are not in components, so they are
				// disposed here.
				if (statusFontStandard != null)
				{
					statusFontStandard.Dispose();
				}
				if (statusFontRecording != null)
				{
					statusFontRecording.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetRecorderView));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.recordButton = new System.Windows.Forms.Button();
			this.pauseButton = new System.Windows.Forms.Button();
			this.statusLabel = new System.Windows.Forms.Label();
			this.stopButton = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.label4 = new System.Windows.Forms.Label();
			this.startWithCombo = new Dratavia.BRABEVIO.Controls.CustomComboBox();
			this.savedPresetLabel = new System.Windows.Forms.Label();
			this.compactButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdCount = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lastCmdLabel = new System.Windows.Forms.Label();
			this.redoButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.undoButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "stop");
			this.imageList.Images.SetKeyName(1, "pause");
			this.imageList.Images.SetKeyName(2, "record");
			this.imageList.Images.SetKeyName(3, "compact-mode");
			this.imageList.Images.SetKeyName(4, "standard-mode");
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 5;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.compactButton, 4, 3);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.cmdCount, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lastCmdLabel, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.redoButton, 4, 2);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.undoButton, 3, 2);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 6;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(367, 107);
			this.tableLayoutPanel1.TabIndex = 4;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 4;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel2.Controls.Add(this.recordButton, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.pauseButton, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.statusLabel, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.stopButton, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.button1, 3, 1);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 2);
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(102, 53);
			this.tableLayoutPanel2.TabIndex = 6;
			// 
			// recordButton
			// 
			this.recordButton.ImageKey = "record";
			this.recordButton.ImageList = this.imageList;
			this.recordButton.Location = new System.Drawing.Point(3, 3);
			this.recordButton.Name = "recordButton";
			this.recordButton.Size = new System.Drawing.Size(28, 25);
			this.recordButton.TabIndex = 0;
			this.toolTip.SetToolTip(this.recordButton, "Record");
			this.recordButton.UseVisualStyleBackColor = true;
			this.recordButton.Click += new System.EventHandler(this.recordButton_Click);
			// 
			// pauseButton
			// 
			this.pauseButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.pauseButton.ImageKey = "pause";
			this.pauseButton.ImageList = this.imageList;
			this.pauseButton.Location = new System.Drawing.Point(37, 3);
			this.pauseButton.Name = "pauseButton";
			this.pauseButton.Size = new System.Drawing.Size(28, 25);
			this.pauseButton.TabIndex = 1;
			this.toolTip.SetToolTip(this.pauseButton, "Pause");
			this.pauseButton.UseVisualStyleBackColor = true;
			this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
			// 
			// statusLabel
			// 
			this.statusLabel.AutoSize = true;
			this.tableLayoutPanel2.SetColumnSpan(this.statusLabel, 3);
			this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.statusLabel.Location = new System.Drawing.Point(3, 32);
			this.statusLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 0);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(70, 21);
			this.statusLabel.TabIndex = 8;
			this.statusLabel.Text = "Stopped";
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// stopButton
			// 
			this.tableLayoutPanel2.SetColumnSpan(this.stopButton, 2);
			this.stopButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.stopButton.ImageKey = "stop";
			this.stopButton.ImageList = this.imageList;
			this.stopButton.Location = new System.Drawing.Point(71, 3);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(28, 26);
			this.stopButton.TabIndex = 2;
			this.toolTip.SetToolTip(this.stopButton, "Stop and Save");
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// button1
			// 
			this.button1.Dock = System.Windows.Forms.DockStyle.Right;
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.ImageKey = "standard-mode";
			this.button1.ImageList = this.imageList;
			this.button1.Location = new System.Drawing.Point(81, 32);
			this.button1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(18, 21);
			this.button1.TabIndex = 15;
			this.toolTip.SetToolTip(this.button1, "Expand View");
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.compactButton_Click);
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 4);
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this.label4, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.startWithCombo, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.savedPresetLabel, 0, 1);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(105, 3);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 2;
			this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel3, 2);
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(259, 42);
			this.tableLayoutPanel3.TabIndex = 13;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label4.Location = new System.Drawing.Point(3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 19);
			this.label4.TabIndex = 0;
			this.label4.Text = "Start with:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// startWithCombo
			// 
			this.startWithCombo.AutoDropDownWidthGrow = false;
			this.startWithCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.startWithCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.startWithCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.startWithCombo.FormattingEnabled = true;
			this.startWithCombo.ImageKeyMember = "";
			this.startWithCombo.ImageList = null;
			this.startWithCombo.IndentDepth = 16;
			this.startWithCombo.IndentMember = "";
			this.startWithCombo.Location = new System.Drawing.Point(63, 0);
			this.startWithCombo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.startWithCombo.Name = "startWithCombo";
			this.startWithCombo.Size = new System.Drawing.Size(193, 21);
			this.startWithCombo.TabIndex = 1;
			// 
			// savedPresetLabel
			// 
			this.savedPresetLabel.AutoEllipsis = true;
			this.tableLayoutPanel3.SetColumnSpan(this.savedPresetLabel, 2);
			this.savedPresetLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.savedPresetLabel.Location = new System.Drawing.Point(3, 19);
			this.savedPresetLabel.Name = "savedPresetLabel";
			this.savedPresetLabel.Size = new System.Drawing.Size(253, 23);
			this.savedPresetLabel.TabIndex = 12;
			this.savedPresetLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// compactButton
			// 
			this.compactButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.compactButton.FlatAppearance.BorderSize = 0;
			this.compactButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.compactButton.ImageKey = "compact-mode";
			this.compactButton.ImageList = this.imageList;
			this.compactButton.Location = new System.Drawing.Point(346, 83);
			this.compactButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.compactButton.Name = "compactButton";
			this.compactButton.Size = new System.Drawing.Size(18, 21);
			this.compactButton.TabIndex = 14;
			this.toolTip.SetToolTip(this.compactButton, "Compact View");
			this.compactButton.UseVisualStyleBackColor = true;
			this.compactButton.Click += new System.EventHandler(this.compactButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Enabled = false;
			this.label1.Location = new System.Drawing.Point(6, 86);
			this.label1.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(93, 18);
			this.label1.TabIndex = 2;
			this.label1.Text = "Commands:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cmdCount
			// 
			this.cmdCount.AutoEllipsis = true;
			this.tableLayoutPanel1.SetColumnSpan(this.cmdCount, 3);
			this.cmdCount.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmdCount.Enabled = false;
			this.cmdCount.Location = new System.Drawing.Point(102, 86);
			this.cmdCount.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.cmdCount.Name = "cmdCount";
			this.cmdCount.Size = new System.Drawing.Size(235, 18);
			this.cmdCount.TabIndex = 3;
			this.cmdCount.Text = "0";
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tableLayoutPanel1.SetColumnSpan(this.label3, 5);
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Location = new System.Drawing.Point(5, 56);
			this.label3.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(357, 1);
			this.label3.TabIndex = 5;
			// 
			// lastCmdLabel
			// 
			this.lastCmdLabel.AutoEllipsis = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lastCmdLabel, 2);
			this.lastCmdLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lastCmdLabel.Enabled = false;
			this.lastCmdLabel.Location = new System.Drawing.Point(102, 63);
			this.lastCmdLabel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.lastCmdLabel.Name = "lastCmdLabel";
			this.lastCmdLabel.Size = new System.Drawing.Size(208, 20);
			this.lastCmdLabel.TabIndex = 5;
			this.lastCmdLabel.Text = "<none>";
			// 
			// redoButton
			// 
			this.redoButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.redoButton.Image = global::Dratavia.BRABEVIO.Pelnerex.ChannelBitmaps.redo;
			this.redoButton.Location = new System.Drawing.Point(343, 60);
			this.redoButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.redoButton.Name = "redoButton";
			this.redoButton.Size = new System.Drawing.Size(21, 23);
			this.redoButton.TabIndex = 11;
			this.toolTip.SetToolTip(this.redoButton, "Redo command");
			this.redoButton.UseVisualStyleBackColor = true;
			this.redoButton.Click += new System.EventHandler(this.redoButton_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Enabled = false;
			this.label2.Location = new System.Drawing.Point(6, 63);
			this.label2.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(93, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Last command:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// undoButton
			// 
			this.undoButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.undoButton.Image = global::Dratavia.BRABEVIO.Pelnerex.ChannelBitmaps.undo;
			this.undoButton.Location = new System.Drawing.Point(316, 60);
			this.undoButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.undoButton.Name = "undoButton";
			this.undoButton.Size = new System.Drawing.Size(21, 23);
			this.undoButton.TabIndex = 10;
			this.toolTip.SetToolTip(this.undoButton, "Undo command");
			this.undoButton.UseVisualStyleBackColor = true;
			this.undoButton.Click += new System.EventHandler(this.removeCmdButton_Click);
			// 
			// PresetRecorderView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(367, 107);
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(375, 128);
			this.Name = "PresetRecorderView";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Preset Recorder";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Most cases act only when Parameters[0] is this view's document, so recorders of other
		/// documents leave this view alone. PresetSavePartial rebuilds for any document, and
		/// ProjectSaveAs is matched against the document's parent. Every notification is passed on
		/// to the base class afterwards.
		/// </summary>
		protected override void OnNotify( INotification notification )
		{
			switch (notification.Message)
			{
			case NotificationMessage.PresetRecorderSelectPreset:
				if (notification.Parameters[0] == Document)
				{
					ComboItem<string> selectedPreset;
					// Parameters[1] is the preset name; if no entry has that value, the current
					// selection stays as it is.
					if (null != (selectedPreset = presetsList.Find(delegate(ComboItem<string> item)
					{
						return (string)notification.Parameters[1] == item.Value;
					})))
					{
						startWithCombo.SelectedItem = selectedPreset;
					}
				}
				break;
			case NotificationMessage.PresetRecorderStart:
				if (notification.Parameters[0] == Document)
				{
					statusLabel.Text = "Recording";
					statusLabel.ForeColor = Color.Red;
					statusLabel.Font = statusFontRecording;
					SetButtonStates();
				}
				break;
			case NotificationMessage.PresetRecorderPause:
				if (notification.Parameters[0] == Document)
				{
					statusLabel.Text = "Paused";
					statusLabel.ForeColor = Color.Black;
					statusLabel.Font = statusFontStandard;
					SetButtonStates();
				}
				break;
			// Cancel and SavePreset leave the view in the same Stopped state, and undo and redo
			// are re-read because stopping may change them.
			case NotificationMessage.PresetRecorderCancel:
				if (notification.Parameters[0] == Document)
				{
					DeviceChain device = Document as DeviceChain;
					statusLabel.Text = "Stopped";
					statusLabel.ForeColor = Color.Black;
					statusLabel.Font = statusFontStandard;
					SetButtonStates();
					undoButton.Enabled = device.PresetRecorder.CanUndo;
					redoButton.Enabled = device.PresetRecorder.CanRedo;
				}
				break;
			case NotificationMessage.PresetRecorderSavePreset:
				if (notification.Parameters[0] == Document)
				{
					DeviceChain device = Document as DeviceChain;
					statusLabel.Text = "Stopped";
					statusLabel.ForeColor = Color.Black;
					statusLabel.Font = statusFontStandard;
					SetButtonStates();
					undoButton.Enabled = device.PresetRecorder.CanUndo;
					redoButton.Enabled = device.PresetRecorder.CanRedo;
				}
				break;
			case NotificationMessage.PresetRecorderSavedPreset:
				if (notification.Parameters[0] == Document)
				{
					// An empty name clears the message instead of showing empty quotes.
					if ((string)notification.Parameters[1] == String.Empty)
					{
						savedPresetLabel.Text = String.Empty;
					}
					else
					{
						savedPresetLabel.Text = String.Format("Saved partial preset \"{0}\".",
							(string)notification.Parameters[1]);
					}
					// The saved preset may be new, so the list is rebuilt while keeping the
					// current selection.
					RebuildPresetCombo(startWithCombo.SelectedValue);
				}
				break;
			case NotificationMessage.PresetRecorderCommandCount:
				if (notification.Parameters[0] == Document)
				{
					DeviceChain device = Document as DeviceChain;
					// The count is taken from the notification, while undo and redo are re-read
					// from the recorder.
					cmdCount.Text = String.Format("{0}", (int)notification.Parameters[1]);
					undoButton.Enabled = device.PresetRecorder.CanUndo;
					redoButton.Enabled = device.PresetRecorder.CanRedo;
				}
				break;
			case NotificationMessage.PresetRecorderLastCommand:
				if (notification.Parameters[0] == Document)
				{
					lastCmdLabel.Text = (string)notification.Parameters[1];
				}
				break;
			case NotificationMessage.ProjectSaveAs:
				if (notification.Parameters[0] == Document.Parent)
				{
					UpdateViewCaption();
				}
				break;
			case NotificationMessage.PresetSavePartial:
				RebuildPresetCombo(startWithCombo.SelectedValue);
				break;
			case NotificationMessage.PresetRenamed:
				if (notification.Parameters[0] == Document)
				{
					RenamePreset((string)notification.Parameters[1], (string)notification.Parameters[2]);
				}
				break;
			}
			base.OnNotify(notification);
		}

		/// <summary>
		/// Keeps the selection on a renamed preset; for example, with "Bass" selected, renaming it
		/// to "Bass 2" rebuilds the list with "Bass 2" selected. Other selections are kept by their
		/// unchanged value.
		/// </summary>
		private void RenamePreset(string oldName, string newName)
		{
			object currentSelection = startWithCombo.SelectedValue;
			if (oldName == (string)currentSelection)
			{
				currentSelection = newName;
			}
			RebuildPresetCombo(currentSelection);
		}

		private void recordButton_Click(object sender, EventArgs e)
		{
			DeviceChain device = Document as DeviceChain;

			// Starts from Stopped or resumes from Paused; a second click while recording does
			// nothing.
			if (device.PresetRecorder.State != PresetRecorderState.Recording)
			{
				Document.SendNotify(NotificationMessage.PresetRecorderStart, new object[] {Document});
			}
		}

		private void pauseButton_Click(object sender, EventArgs e)
		{
			DeviceChain device = Document as DeviceChain;

			if (device.PresetRecorder.State == PresetRecorderState.Recording)
			{
				Document.SendNotify(NotificationMessage.PresetRecorderPause, new object[] {Document});
			}
		}

		private void stopButton_Click(object sender, EventArgs e)
		{
			DeviceChain device = Document as DeviceChain;

			// With no commands there is nothing to save, so stopping simply cancels.
			if (device.PresetRecorder.CommandCount > 0)
			{
				QueryPresetName();
			}
			else
			{
				Document.SendNotify(NotificationMessage.PresetRecorderCancel, new object[] {Document});
			}
		}

		/// <summary>
		/// Works out the starting name: index 0 is "&lt;new preset&gt;", which gets a free name
		/// based on "Recorded Preset"; otherwise it uses the selected caption, which equals the
		/// preset name, and marks the save as an append. It then queues both values for the naming
		/// view, shows it modally and, on OK, sends SavePreset with the chosen name and the
		/// appended-to name or an empty string. The naming view is destroyed whatever the result.
		/// </summary>
		private void QueryPresetName()
		{
			string startPresetName = String.Empty;
			bool appendToExisting = false;
			if (startWithCombo.SelectedIndex == 0)
			{
				DeviceChain device = Document as DeviceChain;
				startPresetName = device.Presets.GetFreePresetName("Recorded Preset");
			}
			else
			{
				startPresetName = startWithCombo.GetItemText(startWithCombo.SelectedItem);
				appendToExisting = true;
			}
			DocViewFactory factory = DocViewFactory.Instance;
			IView namePresetView = factory.CreateView("NamePresetView", Document, null);
			if (appendToExisting)
			{
				// Queued before the view is shown, so the naming view receives it when it runs
				// modally, ahead of the initial name.
				namePresetView.QueueModalViewNotification(Document, NotificationMessage.NamePresetAppendPreset, new object[] {Document, startPresetName});
			}
			namePresetView.CenterView(this);
			namePresetView.QueueModalViewNotification(Document, NotificationMessage.NamePresetInitialName, new object[] {Document, startPresetName});
			// Keeps the instance that ShowView returns, which is the one whose dialog result and
			// chosen name are read below.
			namePresetView = factory.ShowView("NamePresetView", Document, ShowViewMode.Modal);
			if (namePresetView.ViewDialogResult == ViewDialogResult.OK)
			{
				NamePresetView namePresetViewImpl = (NamePresetView)namePresetView;
				Document.SendNotify(NotificationMessage.PresetRecorderSavePreset,
					new object[] {Document, namePresetViewImpl.SelectedPresetName, appendToExisting ? startPresetName : string.Empty});
			}
			factory.DestroyView(namePresetView.ViewName);
		}

		/// <summary>
		/// Undo button handler; undo and redo are re-read after the notification so both buttons
		/// follow the recorder's new history position.
		/// </summary>
		private void removeCmdButton_Click(object sender, EventArgs e)
		{
			Document.SendNotify(NotificationMessage.PresetRecorderUndoCommand, new object[] {Document});
			DeviceChain device = Document as DeviceChain;
			undoButton.Enabled = device.PresetRecorder.CanUndo;
			redoButton.Enabled = device.PresetRecorder.CanRedo;
		}

		private void redoButton_Click(object sender, EventArgs e)
		{
			Document.SendNotify(NotificationMessage.PresetRecorderRedoCommand, new object[] {Document});
			DeviceChain device = Document as DeviceChain;
			undoButton.Enabled = device.PresetRecorder.CanUndo;
			redoButton.Enabled = device.PresetRecorder.CanRedo;
		}

		/// <summary>
		/// Record is enabled except while recording, pause only while recording, and stop whenever
		/// not stopped. The count and last-command labels are dimmed only when stopped. Undo and
		/// redo are handled by the callers.
		/// </summary>
		private void SetButtonStates()
		{
			DeviceChain device = Document as DeviceChain;

			switch (device.PresetRecorder.State)
			{
			case PresetRecorderState.Recording:
				recordButton.Enabled = false;
				stopButton.Enabled = true;
				pauseButton.Enabled = true;
				label1.Enabled = true;
				label2.Enabled = true;
				cmdCount.Enabled = true;
				lastCmdLabel.Enabled = true;
				break;
			case PresetRecorderState.Paused:
				recordButton.Enabled = true;
				stopButton.Enabled = true;
				pauseButton.Enabled = false;
				label1.Enabled = true;
				label2.Enabled = true;
				cmdCount.Enabled = true;
				lastCmdLabel.Enabled = true;
				break;
			case PresetRecorderState.Stopped:
				recordButton.Enabled = true;
				stopButton.Enabled = false;
				pauseButton.Enabled = false;
				label1.Enabled = false;
				label2.Enabled = false;
				cmdCount.Enabled = false;
				lastCmdLabel.Enabled = false;
				break;
			}
		}

		private void UpdateViewCaption()
		{
			// The caption shows the parent's display name, which is why ProjectSaveAs refreshes
			// it.
			this.Text = String.Format("Preset Recorder - [{0}]", Document.Parent.DisplayName);
		}

		private void compactButton_Click(object sender, EventArgs e)
		{
			// Shared by compactButton and the expand button, which only shows in compact mode;
			// changing ShowCompact raises ShowCompacted, which adjusts the controls.
			ShowCompact = !ShowCompact;
		}
	}
}
