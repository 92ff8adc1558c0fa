using System;

namespace Dratavia.BRABEVIO.Devices
{
    /// <summary>
    /// A device type, named by its count of microphone inputs (C8, C12, C16), with the channels
    /// each device of the type offers.
    /// </summary>
    public class SerendipityDeviceDescription : IDevice
    {
        public static readonly SerendipityDeviceDescription[] Descriptions = new SerendipityDeviceDescription[]
        {
            new SerendipityDeviceDescription("C8", 8),
            new SerendipityDeviceDescription("C12", 12),
            new SerendipityDeviceDescription("C16", 16),
        };

        /// <summary>
        /// Digital microphone arrays a device takes on its ConferenceLink port.
        /// </summary>
        public const int MicrophoneArrays = 4;

        private string deviceType;
        private int inputs;

        public SerendipityDeviceDescription(string deviceType, int inputs)
        {
            this.deviceType = deviceType;
            this.inputs = inputs;
        }

        /// <summary>
        /// The description of a type name, or null for an unknown name.
        /// </summary>
        public static SerendipityDeviceDescription Find(string deviceType)
        {
            return Array.Find(Descriptions, desc => desc.deviceType == deviceType);
        }

        public string DeviceType
        {
            get { return deviceType; }
        }

        public string PluginType
        {
            get { return string.Empty; }
        }

        public int BusID
        {
            get { return 0; }
        }

        /// <summary>
        /// As many analog outputs as inputs; the ConferenceLink port carries one HDX codec (4
        /// AV bus, 3 phone tip and 5 TDM slots).
        /// </summary>
        public int Capacity(PhysicalChannelType pcType)
        {
            switch (pcType)
            {
                case PhysicalChannelType.Reserved:
                case PhysicalChannelType.Analog:
                case PhysicalChannelType.AnalogOut:
                    return inputs;
                case PhysicalChannelType.Submix:
                    return 8;
                case PhysicalChannelType.DigitalLogicInput:
                case PhysicalChannelType.DigitalLogicOutput:
                    return 11;
                case PhysicalChannelType.AnalogLogicInput:
                    return 2;
                case PhysicalChannelType.SignalGenerator:
                case PhysicalChannelType.RemoteControl:
                case PhysicalChannelType.TouchControl:
                    return 1;
                case PhysicalChannelType.AVBus:
                    return 4;
                case PhysicalChannelType.AnalogPhoneTip:
                    return 3;
                case PhysicalChannelType.DigitalTDM:
                    return 5;
                default:
                    return 0;
            }
        }
    }
}
