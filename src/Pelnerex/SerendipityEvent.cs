using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A device event: when the source parameter changes and the trigger holds, the action runs.
    /// </summary>
    public class SerendipityEvent
    {
        private string name;
        private IEventSource source;
        private IEventTrigger trigger;
        private IEventAction action;

        public SerendipityEvent(string name, IEventSource source, IEventTrigger trigger, IEventAction action)
        {
            this.name = name;
            this.source = source;
            this.trigger = trigger;
            this.action = action;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IEventSource Source
        {
            get { return source; }
        }

        public IEventTrigger Trigger
        {
            get { return trigger; }
        }

        public IEventAction Action
        {
            get { return action; }
        }

        /// <summary>
        /// The command that defines the event on the devices:
        /// evtdef "name" source trigger action.
        /// </summary>
        public string CommandString
        {
            get { return string.Join(" ", DeviceChain.CommandText("evtdef", name), source.GenerateCommand(this), trigger.GenerateCommand(this), action.GenerateCommand(this)); }
        }

        /// <summary>
        /// Same source, trigger and action, whatever the names.
        /// </summary>
        public bool Matches(SerendipityEvent other)
        {
            return source.Matches(other.source) && trigger.Matches(other.trigger) && action.Matches(other.action);
        }

        public bool HasCLinkCodecAsSource(int busID)
        {
            DeviceParameterEventSourceAndSink device = source as DeviceParameterEventSourceAndSink;
            return device != null && device.BusID == busID;
        }

        public bool HasCLinkCodecAsAction(int busID)
        {
            MapParameterEventAction map = action as MapParameterEventAction;
            DeviceParameterEventSourceAndSink device = map == null ? null : map.MappedParameter as DeviceParameterEventSourceAndSink;
            return device != null && device.BusID == busID;
        }

        /// <summary>
        /// True when the source parameter is one of those given and the action maps it onto the
        /// same parameter elsewhere.
        /// </summary>
        public bool SourceParameterMatchesActionMapParameter(string[] parameters)
        {
            IParameterEventSourceOrMapping parameter = source as IParameterEventSourceOrMapping;
            MapParameterEventAction map = action as MapParameterEventAction;
            return parameter != null && map != null && Array.IndexOf(parameters, parameter.Parameter) >= 0 && map.MappedParameter.Parameter == parameter.Parameter;
        }
    }
}
