// Stand-in for the IPAddressControlLib library (see IPAddressControl.cs).
using System;

namespace IPAddressControlLib
{
    /// <summary>
    /// Which field of an IPAddressControl the user changed, and its new text.
    /// </summary>
    public class FieldChangedEventArgs : EventArgs
    {
        public FieldChangedEventArgs(int fieldIndex, string text)
        {
            FieldIndex = fieldIndex;
            Text = text;
        }

        public int FieldIndex { get; private set; }

        public string Text { get; private set; }
    }
}
