/*
 * Holds a parameter name and its index list and turns them into a param command, which serves both
 * as the event source's command and as the mapping target's command. Subclasses supply the address
 * and display name; Matches compares commands as text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A parameter (of a channel or a device) as an event source or as the parameter an action
    /// maps onto; its command is param name address indices...
    /// </summary>
    public abstract class ParameterEventSourceAndSink : IParameterEventSourceOrMapping
    {
        private string parameter;
        private List<int> indices;

        protected ParameterEventSourceAndSink(string parameter, List<int> indices)
        {
            this.parameter = parameter;
            // A null list becomes an empty one, so MapCommand and serialization can always walk
            // it.
            this.indices = indices ?? new List<int>();
        }

        public string Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        public List<int> Indices
        {
            get { return indices; }
            set { indices = value; }
        }

        public abstract string DisplayName { get; }

        public string DisplayParameter
        {
            get { return parameter; }
        }

        public abstract string GenerateMapCommand();

        protected string MapCommand(object address)
        {
            // For example, parameter gain with address 2 and indices 1 and 3 passes 2, 1, 3 as the
            // arguments after param gain.
            return DeviceChain.CommandText("param " + parameter, new object[] { address }.Concat(indices.Cast<object>()).ToArray());
        }

        public string GenerateCommand(SerendipityEvent evt)
        {
            return GenerateMapCommand();
        }

        public abstract IEventSource Copy();

        public bool Matches(IEventSource other)
        {
            return other != null && other.GenerateCommand(null) == GenerateMapCommand();
        }
    }
}
