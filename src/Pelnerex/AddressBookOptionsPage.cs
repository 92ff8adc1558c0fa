/*
 * Shows and edits where the address book file lives, letting the user pick the default location or
 * a custom XML file. LoadOptions reads two options from pageHost, SaveOptions writes them back,
 * and OnNotify applies the same changes from notifications. Checking a radio button raises its
 * CheckedChanged handler, which fills customPathTextBox and enables or disables the custom
 * location group. The text box is read-only, so the Open button's file dialog is the only way the
 * user can type in a new path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class AddressBookOptionsPage : ApplicationOptionsPage
    {
        public AddressBookOptionsPage()
        {
            InitializeComponent();
            Caption = "Address Book";
        }

        #region ApplicationOptionsPage Members

        public override void LoadOptions()
        {
            // The stored value is cast straight to bool, so this option must hold a boolean.
            bool customPath = (bool)pageHost.LoadOption("EnableCustomAddressBookPath");

            if (customPath)
            {
                rbSpecifyLocation.Checked = true;
                customPathTextBox.Text = (string)pageHost.LoadOption("CustomAddressBookPath");
            }
            else
            {
                // If rbUseDefault is already checked, as it is after InitializeComponent, no
                // CheckedChanged fires, so the next line sets the default path itself.
                rbUseDefault.Checked = true;
                customPathTextBox.Text = Application.AddressBookDefaultPath;
            }
        }

        public override void SaveOptions()
        {
            pageHost.SaveOption("EnableCustomAddressBookPath", rbSpecifyLocation.Checked);
            // The custom path is written only in custom mode, so choosing the default keeps the
            // earlier custom path stored for rbSpecifyLocation_CheckedChanged to show again.
            if (rbSpecifyLocation.Checked)
            {
                pageHost.SaveOption("CustomAddressBookPath", customPathTextBox.Text);
            }
        }

        public override void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.AddressBookCustomPathEnable:
                    {
                        // Parameters[0] is a bool for this message and a string for
                        // AddressBookCustomPathChanged; other messages are ignored.
                        bool customPathSet = (bool)notification.Parameters[0];

                        if (customPathSet)
                        {
                            rbSpecifyLocation.Checked = true;
                        }
                        else
                        {
                            rbUseDefault.Checked = true;
                        }
                    }
                    break;
                case NotificationMessage.AddressBookCustomPathChanged:
                    {
                        customPathTextBox.Text = (string)notification.Parameters[0];
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the choice moves, and the Checked test lets
        /// only the newly checked one act.
        /// </summary>
        private void rbUseDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUseDefault.Checked)
            {
                customPathTextBox.Text = Application.AddressBookDefaultPath;
                specifyLocationGroupBox.Enabled = false;
            }
        }

        private void rbSpecifyLocation_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSpecifyLocation.Checked)
            {
                string specifiedPath = (string)pageHost.LoadOption("CustomAddressBookPath");
                // The saved custom path is shown again; only when none exists is the default path
                // shown as a starting point.
                if (specifiedPath == null || specifiedPath == string.Empty)
                {
                    customPathTextBox.Text = Application.AddressBookDefaultPath;
                }
                else
                {
                    customPathTextBox.Text = specifiedPath;
                }
                specifyLocationGroupBox.Enabled = true;
            }
        }

        private void openPath_Click(object sender, EventArgs e)
        {
            // A file that does not exist yet may be named, but its folder must exist.
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = true;
            openFileDialog.DefaultExt = ".xml";
            openFileDialog.Filter = "Address Book XML File|*.xml";
            openFileDialog.ValidateNames = true;

            try
            {
                // For example, "C:\Data\book.xml" gives FileName "book.xml" and InitialDirectory
                // "C:\Data".
                openFileDialog.FileName = Path.GetFileName(customPathTextBox.Text);
                openFileDialog.InitialDirectory = Path.GetDirectoryName(customPathTextBox.Text);
            }
            catch (ArgumentException)
            {
                // reset to defaults
                customPathTextBox.Text = Application.AddressBookDefaultPath;
                openFileDialog.FileName = Path.GetFileName(customPathTextBox.Text);
                openFileDialog.InitialDirectory = Path.GetDirectoryName(customPathTextBox.Text);
            }
            catch (PathTooLongException)
            {
                // reset to defaults
                customPathTextBox.Text = Application.AddressBookDefaultPath;
                openFileDialog.FileName = Path.GetFileName(customPathTextBox.Text);
                openFileDialog.InitialDirectory = Path.GetDirectoryName(customPathTextBox.Text);
            }

            // On cancel the text box keeps its old path.
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                customPathTextBox.Text = openFileDialog.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// rbUseDefault starts checked and the group box starts disabled, matching the
        /// default-location state.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbUseDefault = new RadioButton();
            this.rbSpecifyLocation = new RadioButton();
            this.specifyLocationGroupBox = new GroupBox();
            this.openPath = new Button();
            this.customPathTextBox = new TextBox();
            this.openFileDialog = new OpenFileDialog();
            this.specifyLocationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbUseDefault
            // 
            this.rbUseDefault.AutoSize = true;
            this.rbUseDefault.CheckAlign = ContentAlignment.TopLeft;
            this.rbUseDefault.Checked = true;
            this.rbUseDefault.Location = new Point(3, 3);
            this.rbUseDefault.Name = "rbUseDefault";
            this.rbUseDefault.Size = new Size(119, 17);
            this.rbUseDefault.TabIndex = 0;
            this.rbUseDefault.TabStop = true;
            this.rbUseDefault.Text = "Use default location";
            this.rbUseDefault.UseVisualStyleBackColor = true;
            this.rbUseDefault.CheckedChanged += new EventHandler(this.rbUseDefault_CheckedChanged);
            // 
            // rbSpecifyLocation
            // 
            this.rbSpecifyLocation.AutoSize = true;
            this.rbSpecifyLocation.Location = new Point(3, 26);
            this.rbSpecifyLocation.Name = "rbSpecifyLocation";
            this.rbSpecifyLocation.Size = new Size(100, 17);
            this.rbSpecifyLocation.TabIndex = 1;
            this.rbSpecifyLocation.Text = "Specify location";
            this.rbSpecifyLocation.UseVisualStyleBackColor = true;
            this.rbSpecifyLocation.CheckedChanged += new EventHandler(this.rbSpecifyLocation_CheckedChanged);
            // 
            // specifyLocationGroupBox
            // 
            this.specifyLocationGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.specifyLocationGroupBox.Controls.Add(this.openPath);
            this.specifyLocationGroupBox.Controls.Add(this.customPathTextBox);
            this.specifyLocationGroupBox.Enabled = false;
            this.specifyLocationGroupBox.Location = new Point(23, 44);
            this.specifyLocationGroupBox.Name = "specifyLocationGroupBox";
            this.specifyLocationGroupBox.Size = new Size(174, 143);
            this.specifyLocationGroupBox.TabIndex = 2;
            this.specifyLocationGroupBox.TabStop = false;
            // 
            // openPath
            // 
            this.openPath.Location = new Point(109, 114);
            this.openPath.Name = "openPath";
            this.openPath.Size = new Size(59, 23);
            this.openPath.TabIndex = 1;
            this.openPath.Text = "Open...";
            this.openPath.UseVisualStyleBackColor = true;
            this.openPath.Click += new EventHandler(this.openPath_Click);
            // 
            // customPathTextBox
            // 
            this.customPathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.customPathTextBox.Location = new Point(6, 12);
            this.customPathTextBox.Multiline = true;
            this.customPathTextBox.Name = "customPathTextBox";
            this.customPathTextBox.ReadOnly = true;
            this.customPathTextBox.Size = new Size(162, 96);
            this.customPathTextBox.TabIndex = 0;
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "addrbook.xml";
            // 
            // AddressBookOptionsPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Controls.Add(this.specifyLocationGroupBox);
            this.Controls.Add(this.rbSpecifyLocation);
            this.Controls.Add(this.rbUseDefault);
            this.Name = "AddressBookOptionsPage";
            this.specifyLocationGroupBox.ResumeLayout(false);
            this.specifyLocationGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private RadioButton rbUseDefault;
        private RadioButton rbSpecifyLocation;
        private GroupBox specifyLocationGroupBox;
        private TextBox customPathTextBox;
        private Button openPath;
        private OpenFileDialog openFileDialog;
    }
}
