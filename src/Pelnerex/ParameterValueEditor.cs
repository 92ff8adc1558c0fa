/*
 * Edits one command parameter's value as text using three controls docked to fill the same space:
 * a drop-down list, a text box and a numeric spinner, with at most one shown at a time. Assigning
 * Command reads the parameter's value type, fills and limits the matching control, and shows it.
 * Value then reads or writes that control, converting to and from a string. Any change in the
 * three controls updates the stored text and raises ValueChanged. ReferenceList must be assigned
 * before a Command named aec_ref, because that list is bound when Command is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Dratavia.BRABEVIO.Commands;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Custom Editor for parameter values.
    /// </summary>
    public partial class ParameterValueEditor : UserControl
    {
        /// <summary>
        /// Pixels kept free for the drop-down's vertical scroll bar when the list is widened to fit
        /// its longest description.
        /// </summary>
        private const int comboScrollBarWidth = 14;
        /// <summary>
        /// create a value editor
        /// </summary>
        public ParameterValueEditor()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent because the three controls only
            // exist once it has run.
            comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            numericUpDown.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
            textBox.TextChanged += new EventHandler(textBox_TextChanged);
        }

        /// <summary>
        /// Shared by all three change handlers, so edits in any visible control, whether by the
        /// user or by code, reach subscribers as one event.
        /// </summary>
        private void RaiseValueChanged()
        {
            if (null != ValueChanged)
                ValueChanged(this, EventArgs.Empty);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            value = textBox.Text;
            RaiseValueChanged();
        }

        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            value = numericUpDown.Value.ToString();
            RaiseValueChanged();
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after the items are
            // cleared, and Items[-1] would throw, so no value or event is produced then.
            if (comboBox.SelectedIndex != -1)
            {
                value = comboBox.Items[comboBox.SelectedIndex].ToString();
                RaiseValueChanged();
            }
        }

        // The Command.
        private SerendipityCommandParameter command;
        /// <summary>
        /// Last value text seen, written by the change handlers and by the Value setter.
        /// </summary>
        private string value;
        private string action;
        /// <summary>
        /// Items bound to the drop-down for the aec_ref parameter; read only when Command is
        /// assigned.
        /// </summary>
        private List<ChannelsView.ReferenceDisplayItem> referenceList;

        /// <summary>
        /// set the command for the parameter that is being edited
        /// </summary>
        public SerendipityCommandParameter Command
        {
            get { return command; }
            set
            {
                command = value;
                // A null command disables the whole editor and returns early, so the three
                // controls keep whatever content and visibility they had before.
                if (null == command)
                {
                    this.Enabled = false;
                    return;
                }
                switch (command.ValueType)
                {
                    case SerendipityCommandArgumentType.Boolean:
                        PopulateBoolean();
                        ShowCombo();
                        break;
                    case SerendipityCommandArgumentType.Float:
                        // Here value is the incoming parameter, not the text field, so
                        // PopulateFloat reads the new command's resolution.
                        PopulateFloat(value);
                        if (command.HasSystemLimits)
                        {
                            // Without system limits the spinner range falls back to 0 to 100,
                            // which the Value setter later clamps to.
                            numericUpDown.Maximum = (decimal)(float)command.SystemLimits.Maximum;
                            numericUpDown.Minimum = (decimal)(float)command.SystemLimits.Minimum;
                        }
                        else
                        {
                            numericUpDown.Maximum = 100;
                            numericUpDown.Minimum = 0;
                        }
                        ShowNumeric();
                        break;
                    case SerendipityCommandArgumentType.Integer:
                    case SerendipityCommandArgumentType.Sequence:
                        PopulateInteger();
                        if (command.HasSystemLimits)
                        {
                            numericUpDown.Maximum = (int)command.SystemLimits.Maximum;
                            numericUpDown.Minimum = (int)command.SystemLimits.Minimum;
                        }
                        else
                        {
                            numericUpDown.Maximum = 100;
                            numericUpDown.Minimum = 0;
                        }
                        ShowNumeric();
                        break;
                    case SerendipityCommandArgumentType.String:
                        // presume this is AEC
                    case SerendipityCommandArgumentType.UserString:
                        // Only the parameter named aec_ref is edited from ReferenceList in the
                        // drop-down; any other String or UserString parameter gets the free text
                        // box.
                        if (command.Name == "aec_ref")
                        {
                            PopulateList(command);
                            ShowCombo();
                        }
                        else
                        {
                            if (command.HasSystemLimits)
                            {
                                textBox.MaxLength = command.SystemLimits.MaxStringLength;
                            }
                            else
                            {
                                // Text without limits is capped at 1024 characters.
                                textBox.MaxLength = 1024;
                            }
                            ShowText();
                        }
                        break;
                    case SerendipityCommandArgumentType.List:
                        PopulateList(command);
                        ShowCombo();
                        break;
                    case SerendipityCommandArgumentType.Void:
                        // Void parameters show no control at all, yet the editor is still enabled
                        // below.
                        HideAll();
                        break;
                    default:
                        // Any other type leaves the previously shown control in place.
                        break;
                }
                this.Enabled = true;
            }
        }

        /// <summary>
        /// set the action that is going to occur once the new value is set
        /// </summary>
        public string Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
                // The tog action shows an empty, disabled text box whatever the parameter type, so
                // no value can be typed.
                if (action == "tog")
                {
                    // don't display any value because it will be
                    // interpretted as user entered.

                    // we just want to show the text box, with no value.
                    textBox.Text = string.Empty;
                    // make sure it shows the text box
                    ShowText();
                    // make sure it can't be changed.
                    textBox.Enabled = false;
                }
                else
                {
                    // simply re-setting the command will display the value
                    string currentValue = Value;
                    // Re-assigning Command refills and resets the controls, for example
                    // PopulateBoolean selects "1" and PopulateList selects the default. This is
                    // why the current value is captured first and written back afterwards.
                    Command = Command;
                    // and subsequent value sets will update the display.
                    Value = currentValue;
                }
            }
        }

        /// <summary>
        /// the current value of the command.
        /// </summary>
        public string Value
        {
            get
            {
                if (null == command)
                {
                    return string.Empty;
                }
                switch (command.ValueType)
                {
                    case SerendipityCommandArgumentType.Boolean:
                        // Boolean values come back as the drop-down text, "0" or "1".
                        return comboBox.Text;
                    case SerendipityCommandArgumentType.List:
                        if (null != comboBox.SelectedValue)
                        {
                            return comboBox.SelectedValue.ToString();
                        }
                        else
                        {
                            // With no selection, a List parameter yields null, while aec_ref below
                            // yields an empty string.
                            return null;
                        }
                    case SerendipityCommandArgumentType.Integer:
                    case SerendipityCommandArgumentType.Float:
                    case SerendipityCommandArgumentType.Sequence:
                        // The spinner's decimal is formatted with ToString in the current culture,
                        // so a float with 2 decimal places reads back like "0.50".
                        return numericUpDown.Value.ToString();
                    case SerendipityCommandArgumentType.String:
                        // presume this is AEC
                    case SerendipityCommandArgumentType.UserString:
                        {
                            if (command.Name == "aec_ref")
                            {
                                if (null != comboBox.SelectedValue)
                                {
                                    return comboBox.SelectedValue.ToString();
                                }
                                else
                                {
                                    return string.Empty;
                                }
                            }
                            else
                            {
                                return textBox.Text;
                            }
                        }
                    case SerendipityCommandArgumentType.Void:
                    default:
                        return string.Empty;
                }
            }
            set
            {
                // The text is stored even when there is no command, though no control is updated
                // then.
                this.value = value;
                if (null == command)
                {
                    return;
                }
                switch (command.ValueType)
                {
                    case SerendipityCommandArgumentType.Boolean:
                        comboBox.Text = value;
                        break;
                    case SerendipityCommandArgumentType.Float:
                        {
                            float floatVal;
                            // Text that does not parse leaves the spinner unchanged.
                            if (float.TryParse(value, out floatVal))
                            {
                                // NumericUpDown.Value throws outside Minimum..Maximum, so the
                                // number is clamped first: with the 0 to 100 default, "150"
                                // becomes 100 and "-3" becomes 0.
                                if (floatVal < (float)numericUpDown.Minimum)
                                {
                                    floatVal = (float)numericUpDown.Minimum;
                                }
                                else if (floatVal > (float)numericUpDown.Maximum)
                                {
                                    floatVal = (float)numericUpDown.Maximum;
                                }
                                numericUpDown.Value = (decimal)floatVal;
                            }
                            break;
                        }
                    case SerendipityCommandArgumentType.Integer:
                    case SerendipityCommandArgumentType.Sequence:
                        {
                            int intVal;
                            // int.TryParse rejects text such as "3.5", so such a value leaves the
                            // spinner unchanged.
                            if (int.TryParse(value, out intVal))
                            {
                                if (intVal < numericUpDown.Minimum)
                                {
                                    intVal = (int)numericUpDown.Minimum;
                                }
                                else if (intVal > numericUpDown.Maximum)
                                {
                                    intVal = (int)numericUpDown.Maximum;
                                }
                                numericUpDown.Value = intVal;
                            }
                            break;
                        }
                    case SerendipityCommandArgumentType.String:
                        // presume this is AEC
                    case SerendipityCommandArgumentType.UserString:
                        {
                            if (command.Name == "aec_ref")
                            {
                                // aec_ref is matched by the bound item's Value member, not by its
                                // Description.
                                comboBox.SelectedValue = value;
                            }
                            else
                            {
                                textBox.Text = value;
                            }
                            break;
                        }
                    case SerendipityCommandArgumentType.List:
                        // A null value keeps the current selection.
                        if (null != value)
                        {
                            comboBox.SelectedValue = value;
                        }
                        break;
                    case SerendipityCommandArgumentType.Void:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// remove the quotes from the string passed in
        /// </summary>
        /// <param name="quotedStr">
        /// string optionally surrounded by quotes
        /// </param>
        /// <returns>
        /// the string, with possibly off ending quotes removed
        /// </returns>
        /// <example>
        /// Unquotify("\"Hello"); // returns Hello
        /// Unquotify("Hello\""); // returns Hello
        /// </example>
        private static string Unquotify(string quotedStr)
        {
            // The start index and length passed to Substring. For "\"ab\"" (length 4)
            // both quotes are found, giving Substring(1, 2) = "ab".
            int start = 0;
            int length = quotedStr.Length;

            if (quotedStr.IndexOf('"') == 0)
            {
                start++;
                length--;
                // Clamping keeps a lone "\"" valid: start = 1 and length = 0 give an empty string instead
                // of an exception.
                if (start >= quotedStr.Length) start = quotedStr.Length;
                if (length < 0) length = 0;
            }
            // An empty string also matches here, since LastIndexOf returns -1 and Length - 1 is
            // -1, and the clamp gives Substring(0, 0) = "". For "Hello\"" only this branch runs,
            // so length goes from 6 to 5 and the result is "Hello".
            if (quotedStr.LastIndexOf('"') == quotedStr.Length - 1)
            {
                length--;
                if (length < 0) length = 0;
            }
            return quotedStr.Substring(start, length);
        }

        /// <summary>
        /// the list of possible references for AEC.
        /// </summary>
        public List<ChannelsView.ReferenceDisplayItem> ReferenceList
        {
            get { return referenceList; }
            set { referenceList = value; }
        }

        #region private methods for mucking about with the controls

        /// <summary>
        /// Each Show method enables the control it shows because the tog action may have left the
        /// text box disabled.
        /// </summary>
        private void ShowCombo()
        {
            comboBox.Show();
            comboBox.Enabled = true;
            textBox.Hide();
            numericUpDown.Hide();
        }

        private void PopulateBoolean()
        {
            // The binding and its member names are cleared so the plain "0"/"1" items are not
            // affected by a list bound earlier.
            comboBox.DataSource = null;
            comboBox.DisplayMember = string.Empty;
            comboBox.ValueMember = string.Empty;
            comboBox.Items.Clear();
            comboBox.Items.Add("0");
            comboBox.Items.Add("1");
            comboBox.Text = "1";
            // The drop-down width is reset to the control's width because PopulateList may have
            // widened it.
            comboBox.DropDownWidth = comboBox.Width;
        }

        private void PopulateList(SerendipityCommandParameter parameter)
        {
            // Text is measured against the drop-down's own window, and the Graphics object is
            // disposed at the end.
            Graphics g = Graphics.FromHwnd(comboBox.Handle);
            SizeF stringSize;

            if (parameter.Name == "aec_ref")
            {
                // DataSource is cleared before Items.Clear because WinForms does not allow the
                // Items collection to be changed while a data source is bound.
                comboBox.DataSource = null;
                comboBox.Items.Clear();
                comboBox.DataSource = referenceList;
                comboBox.DisplayMember = "Description";
                comboBox.ValueMember = "Value";
                if (null != referenceList)
                {
                    if (referenceList.Count > 0)
                    {
                        // With a non-empty list, the first reference is selected. A null list
                        // leaves the drop-down empty.
                        comboBox.SelectedValue = referenceList[0].Value;
                    }
                    foreach (ChannelsView.ReferenceDisplayItem item in referenceList)
                    {
                        stringSize = g.MeasureString(item.Description, comboBox.Font);
                        // The width only grows. For example, a 200 px description with a width of
                        // 123 gives 200 > 109, so the width becomes 214.
                        if (stringSize.Width > comboBox.DropDownWidth - comboScrollBarWidth)
                        {
                            comboBox.DropDownWidth = (int)(stringSize.Width + comboScrollBarWidth);
                        }
                    }
                }
            }
            else
            {
                comboBox.DataSource = null;
                comboBox.Items.Clear();
                comboBox.DataSource = parameter.ListValues;
                comboBox.DisplayMember = "Description";
                comboBox.ValueMember = "Value";
                // The parameter's DefaultValue is selected by matching the Value member of the
                // list values.
                comboBox.SelectedValue = parameter.DefaultValue;
                foreach (SerendipityCommandListValue item in parameter.ListValues)
                {
                    stringSize = g.MeasureString(item.Description, comboBox.Font);
                    if (stringSize.Width > comboBox.DropDownWidth - comboScrollBarWidth)
                    {
                        comboBox.DropDownWidth = (int)(stringSize.Width + comboScrollBarWidth);
                    }
                }
            }
            g.Dispose();
        }

        private void ShowText()
        {
            comboBox.Hide();
            textBox.Show();
            textBox.Enabled = true;
            numericUpDown.Hide();
        }

        private void ShowNumeric()
        {
            comboBox.Hide();
            textBox.Hide();
            numericUpDown.Show();
            numericUpDown.Enabled = true;
        }

        private void PopulateFloat(SerendipityCommandParameter param)
        {
            // The number of decimal places follows the size of the resolution. For example, a
            // resolution of 0.01 gives Log10 = -2, so 2 decimal places with an increment of 0.01.
            numericUpDown.DecimalPlaces =
                (int)Math.Round(Math.Abs(Math.Log10((float)param.SystemLimits.Resolution)));
            numericUpDown.Increment = (decimal)(float)param.SystemLimits.Resolution;
        }

        private void PopulateInteger()
        {
            numericUpDown.DecimalPlaces = 0;
            numericUpDown.Increment = 1;
        }

        private void HideAll()
        {
            comboBox.Hide();
            textBox.Hide();
            numericUpDown.Hide();
        }

        #endregion

        protected override bool ProcessTabKey(bool forward)
        {
            // Only Tab pressed inside one of the editor's own controls is intercepted.
            if (this.ActiveControl == comboBox ||
                this.ActiveControl == textBox ||
                this.ActiveControl == numericUpDown)
            {
                if (forward && TabToNextLine != null)
                {
                    TabToLineArgs args = new TabToLineArgs();
                    // Forward Tab is offered to the TabToNextLine handler first. Unless it sets
                    // Cancel, the key is consumed here. Shift+Tab, a cancelled event or having no
                    // handler falls back to normal tab order.
                    TabToNextLine(this, args);
                    if (!args.Cancel)
                        return true;
                }
            }
            return base.ProcessTabKey(forward);
        }


        /// <summary>
        /// Raised on every change in the shown control, after the stored text has been updated.
        /// </summary>
        public event EventHandler ValueChanged;
        public event TabToNextLineEvent TabToNextLine;
    }
}
