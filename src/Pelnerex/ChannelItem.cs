/*
 * Holds one channel entry as a plain mutable record: a display name, channel name, group name,
 * item type, indent flag and image key. Two constructors fill the fields, and each property reads
 * or writes its field directly, with no checks or change notification.
 */
using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class ChannelItem
    {
        private string	displayName;
        private string	channelName;
        private string	groupName;
        private ChannelItemType	itemType;
        private bool	indent;
        
        /// <summary>
        /// The five-argument constructor leaves this initializer in place, so items built with it
        /// have an empty image key rather than null.
        /// </summary>
        private string imageKey = String.Empty;

        public ChannelItem(string displayName, string channelName, string groupName, ChannelItemType type, bool indent)
        {
            this.displayName = displayName;
            this.channelName = channelName;
            this.groupName = groupName;
            this.itemType = type;
            this.indent = indent;
        }

        /// <summary>
        /// Matches the first constructor but also replaces the initializer's empty key with the
        /// supplied imageKey, which may be null.
        /// </summary>
        public ChannelItem(string displayName, string channelName, string groupName, ChannelItemType type, bool indent,
                            string imageKey)
        {
            this.displayName = displayName;
            this.channelName = channelName;
            this.groupName = groupName;
            this.itemType = type;
            this.indent = indent;
            this.imageKey = imageKey;
        }

        public string DisplayName
        {
            get => this.displayName;
            set => this.displayName = value;
        }

        public string ChannelName
        {
            get => this.channelName;
            set => this.channelName = value;
        }

        public string GroupName
        {
            get => this.groupName;
            set => this.groupName = value;
        }

        public ChannelItemType ItemType
        {
            get => this.itemType;
            set => this.itemType = value;
        }

        public bool Indent
        {
            get => this.indent;
            set => this.indent = value;
        }

        /// <summary>
        /// The setter stores any value, including null.
        /// </summary>
        public string ImageKey
        {
            get => this.imageKey;

            set => this.imageKey = value;
        }
    }
}
