/*
 * A parameter event source and sink tied to a named channel, which is shown as its display name
 * and used in its map command.
 */
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A parameter of a channel.
    /// </summary>
    public class ChannelParameterEventSourceAndSink : ParameterEventSourceAndSink, IChannelEventSource
    {
        private string channelName;

        public ChannelParameterEventSourceAndSink(string channelName, string parameter)
            : base(parameter, null)
        {
            this.channelName = channelName;
        }

        public string ChannelName
        {
            get { return channelName; }
            set { channelName = value; }
        }

        public override string DisplayName
        {
            get { return channelName; }
        }

        public override string GenerateMapCommand()
        {
            return MapCommand(channelName);
        }

        public override IEventSource Copy()
        {
            // The copy gets the same channel and parameter, and the entries of Indices are added
            // to the copy's own list.
            ChannelParameterEventSourceAndSink copy = new ChannelParameterEventSourceAndSink(channelName, Parameter);
            copy.Indices.AddRange(Indices);
            return copy;
        }
    }
}
