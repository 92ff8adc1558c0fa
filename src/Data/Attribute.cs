/*
 * Keeps an attribute's current value next to the value the device last reported, and turns either
 * one into a device command when the attribute has a command. The store sets Value and DeviceValue
 * from outside. The Generate methods read them and build each command on a new SerendipityCommand
 * copied from deviceCommand. An attribute built without a command gets null from every Generate
 * method. Flags fixed at construction drive ReadOnly, WriteOnly and Hidden.
 */
using Dratavia.BRABEVIO.Commands;

namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// A named value with, for device parameters, the command that sends it and the value the
    /// device last reported.
    /// </summary>
    public class Attribute : IAttribute
    {
        private string name;
        private IAttributeValue value;
        private IAttributeValue deviceValue;
        private SerendipityCommand deviceCommand;
        private AttributeFlag flags;
        private bool delayControlUpdate;
        private bool waitingForAck;
        /// <summary>
        /// Starts empty rather than null; the store overwrites it when a caller passes a linked
        /// name to SetValue.
        /// </summary>
        private string linkedName = string.Empty;
        private bool hasMultiValue;

        public Attribute(string name, IAttributeValue value, AttributeFlag flags)
            : this(name, null, value, flags)
        {
        }

        public Attribute(string name, SerendipityCommand deviceCommand, IAttributeValue value)
            : this(name, deviceCommand, value, AttributeFlag.None)
        {
        }

        public Attribute(string name, SerendipityCommand deviceCommand, IAttributeValue value, AttributeFlag flags)
        {
            this.name = name;
            this.deviceCommand = deviceCommand;
            // A null value becomes an empty value with no type, so the first value set later gives
            // it its type.
            this.value = value ?? new AttributeValue(null);
            // The device value starts as a separate object holding the same primitive, so later
            // changes of Value leave it alone until the device reports.
            this.deviceValue = new AttributeValue(this.value.PrimitiveValue);
            this.flags = flags;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IAttributeValue Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public IAttributeValue DeviceValue
        {
            get { return deviceValue; }
            set { deviceValue = value; }
        }

        public SerendipityCommand DeviceCommand
        {
            get { return deviceCommand; }
        }

        public bool DelayControlUpdate
        {
            get { return delayControlUpdate; }
            set { delayControlUpdate = value; }
        }

        public bool WaitingForAck
        {
            get { return waitingForAck; }
            set { waitingForAck = value; }
        }

        public bool WriteOnly
        {
            get { return IsFlagSet(AttributeFlag.WriteOnly); }
        }

        public bool ReadOnly
        {
            get { return IsFlagSet(AttributeFlag.ReadOnly); }
        }

        public AttributeFlag Flags
        {
            get { return flags; }
        }

        public string LinkedName
        {
            get { return linkedName; }
            set { linkedName = value; }
        }

        public bool HasMultiValue
        {
            get { return hasMultiValue; }
            set { hasMultiValue = value; }
        }

        public bool Hidden
        {
            get { return IsFlagSet(AttributeFlag.Hidden); }
        }

        public bool IsFlagSet(AttributeFlag flag)
        {
            // Every bit of the given flag must be set, so passing a combination asks for all of
            // its parts.
            return (flags & flag) == flag;
        }

        /// <summary>
        /// The device command with the current value, or null for an attribute with no command.
        /// </summary>
        public string GenerateDeviceCommandString()
        {
            return deviceCommand == null ? null : CommandWithValue(value).CommandString;
        }

        /// <summary>
        /// The device command that puts back the value the device last reported.
        /// </summary>
        public SerendipityCommand GenerateDeviceUndoCommand()
        {
            // Built from DeviceValue, so sending it returns the device to its last reported state
            // even after Value has moved on.
            return deviceCommand == null ? null : CommandWithValue(deviceValue);
        }

        /// <summary>
        /// A query is the same command with the Get action and no value tokens.
        /// </summary>
        public string GenerateDeviceQueryString()
        {
            if (deviceCommand == null)
                return null;
            SerendipityCommand query = new SerendipityCommand();
            query.Copy(deviceCommand);
            query.Action = SerendipityCommandAction.Get;
            query.Tokens.Clear();
            return query.CommandString;
        }

        private SerendipityCommand CommandWithValue(IAttributeValue val)
        {
            SerendipityCommand cmd = new SerendipityCommand();
            cmd.Copy(deviceCommand);
            cmd.Tokens.Clear();
            // The command definitions take precedence: a parameter known under this command name
            // sets the argument type, and only an unknown command falls back to the value's own
            // type.
            SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(deviceCommand.CommandName);
            SerendipityCommandArgumentType argType = param != null ? param.ValueType : ArgumentTypeOf(val.TypeOfValue);
            // Toggle and get commands carry no value, and neither does a Void argument type.
            // Example: a Float attribute at 0.5 under a command with no definition gets one token
            // "0.5" of type Float; a Boolean true gets "1".
            if (argType != SerendipityCommandArgumentType.Void && cmd.Action != SerendipityCommandAction.Tog && cmd.Action != SerendipityCommandAction.Get)
                cmd.Tokens.Add(new SerendipityCommandToken(val.ToInvariantString(), argType));
            return cmd;
        }

        private static SerendipityCommandArgumentType ArgumentTypeOf(AttributeValueType type)
        {
            // A value with no type yet maps to Void, which leaves the command without a value
            // token when no definition exists.
            switch (type)
            {
                case AttributeValueType.Boolean: return SerendipityCommandArgumentType.Boolean;
                case AttributeValueType.Int: return SerendipityCommandArgumentType.Integer;
                case AttributeValueType.Float: return SerendipityCommandArgumentType.Float;
                case AttributeValueType.String: return SerendipityCommandArgumentType.UserString;
                default: return SerendipityCommandArgumentType.Void;
            }
        }
    }
}
