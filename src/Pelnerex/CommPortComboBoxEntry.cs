namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Holds the name and value for a CommPortSelection
    /// entry. This is a helper class for displaying the
    /// selection values in FSForm.
    /// </summary>
    public class CommPortComboBoxEntry
    {
        /// <summary>
        /// Name used to display this entry to the user
        /// </summary>
        private string name;

        /// <summary>
        /// Selection value to be set in emulator.ini
        /// </summary>
        private CommPortSelection selValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name to use for this entry</param>
        /// <param name="selValue">Value to set in emulator.ini</param>
        public CommPortComboBoxEntry(string name, CommPortSelection selValue)
        {
            // Values are stored as given and never change afterwards, so the entry shown in the
            // list always maps to the same selection.
            this.name = name;
            this.selValue = selValue;
        }

        /// <summary>
        /// Get the name used when displaying this entry
        /// in the user interface.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Get the CommPortSelection value for this entry.
        /// </summary>
        public CommPortSelection SelectedValue
        {
            // Read this back from the selected item to get the value written to the settings.
            get { return selValue; }
        }

        /// <summary>
        /// Display the text that should appear in the combo box item.
        /// </summary>
        public override string ToString()
        {
            // A Windows Forms ComboBox with no DisplayMember set uses ToString for the item text,
            // so this return is what the user sees. A null name gives an empty item.
            return name;
        }        
    }   
}
