/*
 * Hosts the channel group panels in one WinForms control and routes mouse and key input to their
 * light-weight controls. Panels are added with AddPanelGroup and laid out left to right by
 * LayoutGroupPanels, at the latest on the next paint. After Create, expanding a panel triggers a
 * new layout and a fresh VisibleMetersChanged report. A mouse press first commits any edit, then
 * presses a button or lays the shared NumericUpDown or TextBox over a number or text box.
 * RemoveFocus ends every edit and writes typed text back. The created flag gates layout on expand
 * and meter reporting, so a rebuild runs ClearPanelGroups, then AddPanelGroup, then Create.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Draws group panels side by side and runs their light-weight controls: buttons click on
    /// mouse up, number and text boxes are edited in a shared NumericUpDown or TextBox laid over
    /// them, and the hovered control's text shows as a tooltip. VisibleMetersChanged reports the
    /// meters inside ViewportRectangle (the whole grid when empty) after a change once Create ran.
    /// </summary>
    public class PanelGrid : Control, ILxControlFocusManager, ILxControlTextBoxProvider, ILxControlComboBoxProvider, ILxControlNumericUpDownProvider, ILxControlToolTipProvider
    {
        /// <summary>
        /// Painted, laid out and hit-tested in list order; AllControls walks it on every mouse
        /// event.
        /// </summary>
        private List<ChannelGroupPanel> groupPanels = new List<ChannelGroupPanel>();
        /// <summary>
        /// Remembers which light-weight control the shared editor is working for;
        /// FocusedControlValidate and DisposingFocusedControl compare against it.
        /// </summary>
        private LxKeyFocus keyFocus = new LxKeyFocus();
        /// <summary>
        /// The three real editors are children of the grid and stay hidden until ShowEditor places
        /// one over the control being edited.
        /// </summary>
        private TextBox textBox = new TextBox();
        private NumericUpDown numericUpDown = new NumericUpDown();
        private CustomComboBox comboBox = new CustomComboBox();
        private ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Empty means the whole grid counts as in view.
        /// </summary>
        private Rectangle viewportRectangle;
        private bool metersEnabled = true;
        /// <summary>
        /// Set by Create and cleared by ClearPanelGroups; while false, expanding causes no layout
        /// and VisibleMetersChanged is never raised.
        /// </summary>
        private bool created;
        /// <summary>
        /// Set by AddPanelGroup so the next paint lays the grid out before drawing if
        /// LayoutGroupPanels was not called.
        /// </summary>
        private bool layoutPending;

        public event VisibleMetersChangedEventHandler VisibleMetersChanged;

        public PanelGrid()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            foreach (Control editor in new Control[] { textBox, numericUpDown, comboBox })
            {
                editor.Visible = false;
                // Leaving an editor, for example by clicking another window, ends the edit and
                // writes typed text back.
                editor.Leave += delegate { RemoveFocus(); };
                Controls.Add(editor);
            }
            textBox.KeyDown += textBox_KeyDown;
            // Number edits reach the light-weight control on every change, so RemoveFocus has
            // nothing left to copy for numbers.
            numericUpDown.ValueChanged += delegate
            {
                if (CurrentVisualNumericUpDown != null)
                    CurrentVisualNumericUpDown.Value = numericUpDown.Value;
            };
        }

        public BindingCollection BindingCollection { get; set; }
        public LxComboBox CurrentVisualComboBox { get; set; }
        public LxControl CurrentVisualControl { get; set; }
        public LxNumericUpDown CurrentVisualNumericUpDown { get; set; }
        public LxTextBox CurrentVisualTextBox { get; set; }
        public Bitmap GroupPanelExpandButtonPaintHighlight { get; set; }
        public Bitmap GroupPanelExpandButtonPressedToggled { get; set; }
        public Bitmap GroupPanelExpandButtonPressedUntoggled { get; set; }
        public Bitmap GroupPanelExpandButtonUnpressedToggled { get; set; }
        public Bitmap GroupPanelExpandButtonUnpressedUntoggled { get; set; }
        public Bitmap SubPanelExpandButtonPaintHighlight { get; set; }
        public Bitmap SubPanelExpandButtonPressedToggled { get; set; }
        public Bitmap SubPanelExpandButtonPressedUntoggled { get; set; }
        public Bitmap SubPanelExpandButtonUnpressedToggled { get; set; }
        public Bitmap SubPanelExpandButtonUnpressedUntoggled { get; set; }
        public Bitmap MonoInputBitmap { get; set; }
        public Bitmap MonoMixBitmap { get; set; }
        public Bitmap MonoOutputBitmap { get; set; }
        public Bitmap StereoInputBitmap { get; set; }
        public Bitmap StereoMixBitmap { get; set; }
        public Bitmap StereoOutputBitmap { get; set; }
        /// <summary>
        /// Gap in pixels around and between group panels, used by LayoutGroupPanels.
        /// </summary>
        public int HPadding { get; set; } = 4;
        public int VPadding { get; set; } = 4;
        public LxMouseCapture MouseCapture { get; set; } = new LxMouseCapture();
        public bool MouseWheelHandled { get; set; }
        public Form ParentForm { get; set; }
        public Font SubPanelFont { get; set; }

        public Rectangle ViewportRectangle
        {
            get { return viewportRectangle; }
            set
            {
                viewportRectangle = value;
                // Raises VisibleMetersChanged only after Create, because ReportVisibleMeters
                // checks created.
                ReportVisibleMeters();
            }
        }

        /// <summary>
        /// While false the meters stay dark and none counts as visible.
        /// </summary>
        public bool MetersEnabled
        {
            get { return metersEnabled; }
            set
            {
                metersEnabled = value;
                // Turning meters off sets each one to its Minimum so it shows dark; turning them
                // on leaves values unchanged until new ones arrive.
                foreach (LxControl control in AllControls())
                {
                    LxLEDMeter meter = control as LxLEDMeter;
                    if (meter != null && !value)
                        meter.Value = meter.Minimum;
                }
                Invalidate();
                ReportVisibleMeters();
            }
        }

        public List<ChannelGroupPanel> GroupPanels
        {
            get { return groupPanels; }
        }

        public void AddPanelGroup(ChannelGroupPanel groupPanel)
        {
            groupPanels.Add(groupPanel);
            layoutPending = true;
            // The handler is PanelsChanged, which does nothing until Create has run.
            groupPanel.Expanding += delegate { PanelsChanged(); };
        }

        public void ClearPanelGroups()
        {
            // Commits and hides any open editor before the controls it covers are unbound.
            RemoveFocus();
            created = false;
            foreach (ChannelGroupPanel groupPanel in groupPanels)
                groupPanel.Unbind();
            groupPanels.Clear();
            Invalidate();
        }

        /// <summary>
        /// Places the group panels left to right and sizes the grid to hold them. A grid that is
        /// not laid out after panels were added does it before it paints.
        /// </summary>
        public void LayoutGroupPanels()
        {
            layoutPending = false;
            int right = HPadding;
            int height = 0;
            foreach (ChannelGroupPanel groupPanel in groupPanels)
            {
                // Each panel is placed at the running right edge; for example, HPadding 4 with
                // panels 100 and 80 wide and 200 and 150 high puts them at x 4 and 108.
                Size size = groupPanel.Layout(right, VPadding);
                right += size.Width + HPadding;
                height = Math.Max(height, size.Height);
            }
            // Continuing the example, the grid becomes 192 wide (4+100+4+80+4) and 208 high (the
            // tallest panel, 200, plus VPadding above and below).
            Size = new Size(right, height + 2 * VPadding);
        }

        /// <summary>
        /// Ends a rebuild: from now on expanding panels lays the grid out again.
        /// </summary>
        public void Create()
        {
            created = true;
            Invalidate();
        }

        /// <summary>
        /// Makes the grid repaint what the control asks to.
        /// </summary>
        internal T Host<T>(T control) where T : LxControl
        {
            // Only the rectangle the control invalidated is repainted, not the whole grid.
            control.Invalidated += delegate(LxControlInvalidatedArgs e) { Invalidate(e.InvalidRectangle); };
            return control;
        }

        /// <summary>
        /// A group or subpanel expand button, toggled while collapsed.
        /// </summary>
        internal LxButton NewExpandButton(bool forGroup)
        {
            LxButton button = Host(new LxButton());
            button.Style = ButtonStyle.Toggle | ButtonStyle.NoFrame;
            // Images go in the order unpressed untoggled, unpressed toggled, pressed untoggled,
            // pressed toggled.
            button.Images = forGroup
                ? new Image[] { GroupPanelExpandButtonUnpressedUntoggled, GroupPanelExpandButtonUnpressedToggled, GroupPanelExpandButtonPressedUntoggled, GroupPanelExpandButtonPressedToggled }
                : new Image[] { SubPanelExpandButtonUnpressedUntoggled, SubPanelExpandButtonUnpressedToggled, SubPanelExpandButtonPressedUntoggled, SubPanelExpandButtonPressedToggled };
            return button;
        }

        internal void PanelsChanged()
        {
            if (!created)
                return;
            // Any editor is closed first, because the layout moves the controls it was placed
            // over.
            RemoveFocus();
            LayoutGroupPanels();
            Invalidate();
            ReportVisibleMeters();
        }

        private void ReportVisibleMeters()
        {
            if (created)
                VisibleMetersChanged?.Invoke(this, new VisibleMetersChangedEventArgs(DetermineVisibleMeters()));
        }

        public List<LxLEDMeter> DetermineVisibleMeters()
        {
            List<LxLEDMeter> meters = new List<LxLEDMeter>();
            // With no viewport set, the grid's own area from the origin is used, so every laid-out
            // meter counts.
            Rectangle viewport = viewportRectangle.IsEmpty ? new Rectangle(Point.Empty, Size) : viewportRectangle;
            foreach (LxControl control in AllControls())
            {
                // While meters are disabled the list stays empty; hidden meters and meters outside
                // the viewport are left out.
                if (metersEnabled && control is LxLEDMeter && control.Visible && control.Bounds.IntersectsWith(viewport))
                    meters.Add((LxLEDMeter)control);
            }
            return meters;
        }

        /// <summary>
        /// Repaints the visible meters with the values they were given.
        /// </summary>
        public void UpdateMeters()
        {
            // Hidden meters and meters outside the viewport are not repainted.
            foreach (LxLEDMeter meter in DetermineVisibleMeters())
                meter.Invalidate();
        }

        /// <summary>
        /// The controls of the panels now shown.
        /// </summary>
        private List<LxControl> AllControls()
        {
            List<LxControl> controls = new List<LxControl>();
            foreach (ChannelGroupPanel groupPanel in groupPanels)
            {
                // Controls of collapsed panels are not listed, since only ShownPanels are walked;
                // each group's expand button comes before its subpanel controls.
                if (groupPanel.ExpandButton != null)
                    controls.Add(groupPanel.ExpandButton);
                foreach (ChannelPanel panel in groupPanel.ShownPanels)
                {
                    foreach (ChannelSubPanel subPanel in panel.SubPanels)
                        controls.AddRange(subPanel.Controls);
                }
            }
            return controls;
        }

        private LxControl ControlAt(Point location)
        {
            // Where controls overlap, the last one in list order wins; the result is null when the
            // point hits no visible control.
            return AllControls().FindLast(c => c.Visible && c.Bounds.Contains(location));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Layout must run before painting so the group bounds tested against the clip are
            // current.
            if (layoutPending)
                LayoutGroupPanels();
            foreach (ChannelGroupPanel groupPanel in groupPanels)
            {
                // Only groups touching the clip rectangle are painted, which keeps small control
                // invalidations cheap.
                if (groupPanel.Bounds.IntersectsWith(e.ClipRectangle))
                    groupPanel.Paint(e.Graphics);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any edit is committed first, so clicking anywhere on the grid ends it.
            RemoveFocus();
            LxControl control = ControlAt(e.Location);
            if (control is LxButton)
            {
                ((LxButton)control).Pressed = true;
                // The button stays captured until mouse up, which then decides whether the press
                // was a click.
                MouseCapture.CapturedControl = control;
                MouseCapture.InCapture = true;
                // Offset of the press from the button's top-left corner; a press at (50,30) on a
                // button at (40,20) gives (10,10).
                MouseCapture.Offset = new Point(e.X - control.Location.X, e.Y - control.Location.Y);
            }
            else if (control is LxNumericUpDown)
            {
                LxNumericUpDown number = (LxNumericUpDown)control;
                // Range, step and decimals are copied before Value, because NumericUpDown rejects
                // a Value outside its Minimum and Maximum.
                numericUpDown.Minimum = number.Minimum;
                numericUpDown.Maximum = number.Maximum;
                numericUpDown.Increment = number.Increment;
                numericUpDown.DecimalPlaces = number.DecimalPlaces;
                numericUpDown.Value = number.Value;
                // Assigned after Value, so setting the editor's start value does not write back
                // through the ValueChanged handler.
                CurrentVisualNumericUpDown = number;
                ShowEditor(numericUpDown, number);
            }
            else if (control is LxTextBox && !(control is LxComboBox))
            {
                textBox.Text = control.Text;
                CurrentVisualTextBox = (LxTextBox)control;
                ShowEditor(textBox, control);
            }
        }

        private void ShowEditor(Control editor, LxControl control)
        {
            // Recording the focus lets FocusedControlValidate and DisposingFocusedControl
            // recognise the control being edited.
            keyFocus.FocusedControl = control;
            editor.Bounds = control.Bounds;
            editor.Visible = true;
            editor.Focus();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            LxButton button = MouseCapture.CapturedControl as LxButton;
            // Capture ends on every release, whether or not a button was pressed.
            MouseCapture.InCapture = false;
            MouseCapture.CapturedControl = null;
            if (button != null)
            {
                button.Pressed = false;
                // A release outside the button's bounds, after dragging off it, un-presses it
                // without clicking.
                if (button.Bounds.Contains(e.Location))
                    button.PerformClick();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            LxControl control = ControlAt(e.Location);
            // The tooltip is reset only when the hovered control changes, so moving within one
            // control keeps it steady; hovering no control clears it.
            if (control != CurrentVisualControl)
            {
                CurrentVisualControl = control;
                toolTip.SetToolTip(this, control == null ? null : control.Text);
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape drops the edited box before RemoveFocus, so the typed text is discarded;
            // Enter keeps the text and writes it back.
            if (e.KeyCode == Keys.Escape)
                CurrentVisualTextBox = null;
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                RemoveFocus();
        }

        #region LxControls providers

        public LxKeyFocus KeyFocus
        {
            get { return keyFocus; }
        }

        public TextBox TextBox
        {
            get { return textBox; }
        }

        public NumericUpDown NumericUpDown
        {
            get { return numericUpDown; }
        }

        public CustomComboBox ComboBox
        {
            get { return comboBox; }
        }

        public ToolTip ToolTip
        {
            get { return toolTip; }
        }

        public IWin32Window Window
        {
            // Owner window for popups: the parent form when set, else the grid itself.
            get { return (IWin32Window)ParentForm ?? this; }
        }

        /// <summary>
        /// Ends editing: the text typed goes into the text box being edited, and the editors hide.
        /// </summary>
        public void RemoveFocus()
        {
            // Only text needs copying here, because number edits were already written as they
            // changed.
            if (CurrentVisualTextBox != null)
                CurrentVisualTextBox.Text = textBox.Text;
            CurrentVisualTextBox = null;
            CurrentVisualNumericUpDown = null;
            CurrentVisualComboBox = null;
            keyFocus.FocusedControl = null;
            textBox.Visible = false;
            numericUpDown.Visible = false;
            comboBox.Visible = false;
        }

        public void FocusedControlBeginValidation(object focus)
        {
        }

        public void FocusedControlEndValidation(object focus)
        {
        }

        public void FocusedControlValidate(object focus)
        {
            // Validating any other object leaves the current edit open.
            if (focus == keyFocus.FocusedControl)
                RemoveFocus();
        }

        /// <summary>
        /// Drops the edit of a control that goes away, without writing it back.
        /// </summary>
        public void DisposingFocusedControl(LxControl control)
        {
            if (control == keyFocus.FocusedControl)
            {
                CurrentVisualTextBox = null;
                RemoveFocus();
            }
        }

        #endregion
    }
}
