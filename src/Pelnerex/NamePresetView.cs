/*
 * Shows a fixed-size dialog with a prompt, a name box and OK and Cancel buttons. Notifications set
 * its text before it is used, and the caller reads SelectedPresetName and the result stored in
 * viewDialogResult once it closes.
 */
using System.Drawing;
using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Asks the name a recorded preset is saved under. NamePresetInitialName fills the name in,
    /// NamePresetAppendPreset names the preset the recording is appended to.
    /// </summary>
    public class NamePresetView : ViewFormImpl
    {
        private Label promptLabel = new Label();
        private TextBox nameBox = new TextBox();
        private Button okButton = new Button();
        private Button cancelButton = new Button();

        public NamePresetView()
        {
            promptLabel.SetBounds(12, 9, 260, 30);
            promptLabel.Text = "Save the recorded commands as preset:";
            nameBox.SetBounds(12, 42, 260, 20);
            okButton.SetBounds(116, 74, 75, 23);
            okButton.Text = "OK";
            okButton.Click += delegate { Finish(ViewDialogResult.OK); };
            cancelButton.SetBounds(197, 74, 75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.Click += delegate { Finish(ViewDialogResult.Cancel); };
            Controls.AddRange(new Control[] { promptLabel, nameBox, okButton, cancelButton });
            // Enter and Escape click these buttons, so they too go through Finish and set the
            // result.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(284, 107);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Name Preset";
        }

        protected override void OnNotify(INotification notification)
        {
            if (notification.Message == NotificationMessage.NamePresetInitialName)
            {
                // The suggested name is the second notification parameter; selecting it all lets
                // typing replace it.
                nameBox.Text = (string)notification.Parameters[1];
                nameBox.SelectAll();
            }
            else if (notification.Message == NotificationMessage.NamePresetAppendPreset)
            {
                // Replaces the prompt with one naming the preset given as the second parameter.
                promptLabel.Text = string.Format("Append the recorded commands to \"{0}\" and save as preset:", notification.Parameters[1]);
            }
            // The base class still handles every notification after the ones above.
            base.OnNotify(notification);
        }

        /// <summary>
        /// The name entered, without surrounding blanks.
        /// </summary>
        public string SelectedPresetName
        {
            get { return nameBox.Text.Trim(); }
        }

        private void Finish(ViewDialogResult result)
        {
            // The result is stored before Close, so it is already set when the caller reads it
            // after the form closes.
            viewDialogResult = result;
            Close();
        }
    }
}
