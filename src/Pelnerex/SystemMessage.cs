using System;
using System.Drawing;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A message for the user, shown in the status bar and listed in SystemMessagesView.
    /// </summary>
    public class SystemMessage
    {
        private string text;
        private Color color;
        private DateTime time = DateTime.Now;

        public SystemMessage(string text)
            : this(text, Color.Black)
        {
        }

        public SystemMessage(string text, Color color)
        {
            this.text = text;
            this.color = color;
        }

        public string Text
        {
            get { return text; }
        }

        public Color Color
        {
            get { return color; }
        }

        public DateTime Time
        {
            get { return time; }
        }
    }
}
