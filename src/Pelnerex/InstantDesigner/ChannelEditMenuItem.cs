/*
 * Plain data holder for one channel-edit menu entry; the constructor stores caption, group and a
 * string-keyed dictionary of sub-entries in public fields.
 */
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    public class ChannelEditMenuItem
    {
        public string Caption;
        public string Group;
        /// <summary>
        /// The constructor keeps the caller's dictionary reference, so later changes to it show
        /// here.
        /// </summary>
        public Dictionary<string, ChannelEditSubMenuItem> SubMenuItems;

        public ChannelEditMenuItem(string caption, string group, Dictionary<string, ChannelEditSubMenuItem> subMenuItems)
        {
            Caption = caption;
            Group = group;
            SubMenuItems = subMenuItems;
        }
    }
}
