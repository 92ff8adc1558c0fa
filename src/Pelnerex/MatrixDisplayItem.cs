namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// One row or column header of the matrix: a channel or group by name, or a blank spacer.
    /// A channel shown under a group names that group's item in Group.
    /// </summary>
    public class MatrixDisplayItem
    {
        public enum ExpandType
        {
            Collapse,
            Expand,
            Toggle
        }

        private string channelName;
        private bool expanded;
        private MatrixDisplayItem group;

        /// <summary>
        /// A blank spacer.
        /// </summary>
        public MatrixDisplayItem()
        {
        }

        public MatrixDisplayItem(string channelName, bool expanded, MatrixDisplayItem group)
        {
            this.channelName = channelName;
            this.expanded = expanded;
            this.group = group;
        }

        public string ChannelName
        {
            get { return channelName; }
            set { channelName = value; }
        }

        public bool Expanded
        {
            get { return expanded; }
        }

        public MatrixDisplayItem Group
        {
            get { return group; }
        }

        public bool IsBlank
        {
            get { return channelName == null; }
        }
    }
}
