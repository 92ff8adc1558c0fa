using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A device parameter of one device, addressed by its bus ID as the first index.
    /// </summary>
    public class DeviceParameterEventSourceAndSink : ParameterEventSourceAndSink
    {
        private int busID;

        /// <summary>
        /// Indices are those after the bus ID; null for none.
        /// </summary>
        public DeviceParameterEventSourceAndSink(int busID, string parameter, List<int> indices)
            : base(parameter, indices)
        {
            this.busID = busID;
        }

        public int BusID
        {
            get { return busID; }
        }

        public override string DisplayName
        {
            get { return "Device " + busID; }
        }

        public override string GenerateMapCommand()
        {
            return MapCommand(busID);
        }

        public override IEventSource Copy()
        {
            return new DeviceParameterEventSourceAndSink(busID, Parameter, new List<int>(Indices));
        }
    }
}
