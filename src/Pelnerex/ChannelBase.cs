/*
 * Holds a channel's name, its attribute store and a dictionary of string properties.
 * AddChannelParameters fills the store from the global parameter list. Each matching parameter
 * gets one attribute per index combination, and each attribute carries a Set command addressed to
 * the channel by name. Renaming first rewrites the channel name inside those commands, and only
 * then changes the name field and the "name" device value, so the commands keep addressing the
 * channel. The static helpers take the store as an argument, so they work on any IAttributeStore.
 */
using System.Collections.Generic;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Attribute = Dratavia.BRABEVIO.Data.Attribute;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// What channels and groups share: the name, the attribute store with the device parameters
    /// of the channel and the string properties. A new name is carried into the "name" attribute
    /// and into the commands of the attributes.
    /// </summary>
    public abstract class ChannelBase : IChannel, IChannelProperties
    {
        private string name;
        private AttributeStore attributeStore = new AttributeStore();
        private Dictionary<string, string> properties = new Dictionary<string, string>();

        protected ChannelBase(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Adds the virt_chan parameters whose row types hold the channel's types.
        /// </summary>
        protected void AddChannelParameters(VirtualChannelType vcType, PhysicalChannelType pcType)
        {
            foreach (SerendipityCommandParameter scp in SerendipityCommandParameters.Instance)
            {
                // A parameter is taken only when it is a per-virtual-channel parameter and both
                // row type lists exist and contain the channel's types. A null list excludes the
                // parameter.
                if (scp.ChannelType == SerendipityCommandChannelType.VChannel && scp.rowVCTypes != null && scp.rowPCTypes != null
                    && scp.rowVCTypes.Contains(vcType) && scp.rowPCTypes.Contains(pcType))
                    AddParameterAttributes(attributeStore, scp, name);
            }
            // The "name" value is set after the parameters are added, as a device value.
            attributeStore.SetDeviceValue("name", name);
        }

        /// <summary>
        /// Adds one attribute per index of the parameter (named as AttributeNameFromCommand names
        /// it), each with its set command, and the min and max attributes of user limits. A null
        /// channel adds no channel to the commands.
        /// </summary>
        internal static void AddParameterAttributes(IAttributeStore store, SerendipityCommandParameter scp, string channel)
        {
            // Parameters visible only in Pelnerex are kept out of serialization and sending.
            // Write-only and read-only modes add the matching flag, and any other mode adds no
            // access flag.
            AttributeFlag flag = AttributeFlag.None;
            if (scp.Visibility == SerendipityCommandVisibility.Pelnerex)
                flag |= AttributeFlag.DoNotSerialize | AttributeFlag.DoNotSend | AttributeFlag.Linked;
            if (scp.ReadWriteMode == SerendipityCommandReadWriteMode.WriteOnly)
                flag |= AttributeFlag.WriteOnly;
            else if (scp.ReadWriteMode == SerendipityCommandReadWriteMode.ReadOnly)
                flag |= AttributeFlag.ReadOnly;
            // A parameter with no extents still gets one attribute: total stays 1 and the index
            // list is empty.
            List<int> extents = scp.IndicesExtents ?? new List<int>();
            int total = 1;
            // total is the product of the extents, so an extent of zero produces no attributes at
            // all.
            foreach (int extent in extents)
                total *= extent;
            for (int n = 0; n < total; n++)
            {
                List<int> indices = new List<int>();
                int rest = n;
                // n is decoded as a mixed-radix number, with the last index varying fastest and
                // each index 1-based. With extents [2,3]: n=0 gives [1,1], n=4 gives 4%3+1=2, rest
                // 1, then 1%2+1=2, so [2,2], and n=5 gives [2,3].
                for (int k = extents.Count - 1; k >= 0; k--)
                {
                    indices.Insert(0, rest % extents[k] + 1);
                    rest /= extents[k];
                }
                store.AddAttribute(new Attribute(SerendipityCommand.AttributeNameFromCommand(scp.Name, SerendipityCommandLimit.None, indices),
                    SetCommand(scp.Name, SerendipityCommandLimit.None, channel, indices), AttributeValueUtility.CreateAttributeValue(scp.DefaultValue), flag));
                if (scp.HasUserLimits)
                {
                    foreach (SerendipityCommandLimit limit in new SerendipityCommandLimit[] { SerendipityCommandLimit.Min, SerendipityCommandLimit.Max })
                    {
                        SerendipityCommand command = SetCommand(scp.Name, limit, channel, indices);
                        // Limit attributes are named by their command's AttributeString, start
                        // from the user limit values and get no flags.
                        store.AddAttribute(new Attribute(command.AttributeString, command,
                            AttributeValueUtility.CreateAttributeValue(limit == SerendipityCommandLimit.Min ? scp.UserLimits.Minimum : scp.UserLimits.Maximum)));
                    }
                }
            }
        }

        private static SerendipityCommand SetCommand(string name, SerendipityCommandLimit limit, string channel, List<int> indices)
        {
            SerendipityCommand command = new SerendipityCommand();
            command.Action = SerendipityCommandAction.Set;
            command.CommandName = name;
            command.Limit = limit;
            // With a null channel the command's Channels list stays empty.
            if (channel != null)
                command.Channels.Add(channel);
            command.Indices.AddRange(indices);
            return command;
        }

        public IChannelProperties Properties
        {
            get { return this; }
        }

        public IAttributeStore AttributeStore
        {
            get { return attributeStore; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                // Commands are rewritten while the old name is still known, and only then is the
                // field replaced.
                RenameInCommands(attributeStore, name, value);
                name = value;
                attributeStore.SetDeviceValue("name", value);
            }
        }

        internal static void RenameInCommands(IAttributeStore store, string oldName, string newName)
        {
            foreach (string attName in store)
            {
                SerendipityCommand command = store[attName].DeviceCommand;
                // Only the first entry equal to oldName is replaced, and attributes with no device
                // command are passed over.
                int i = command == null ? -1 : command.Channels.IndexOf(oldName);
                if (i >= 0)
                    command.Channels[i] = newName;
            }
        }

        public void SetProperty(string name, string value)
        {
            // Setting a property that already exists overwrites its value.
            properties[name] = value;
        }

        /// <summary>
        /// Null for a property never set.
        /// </summary>
        public string GetProperty(string name)
        {
            string value;
            properties.TryGetValue(name, out value);
            return value;
        }
    }
}
