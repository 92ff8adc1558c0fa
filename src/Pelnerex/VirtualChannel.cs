using Dratavia.BRABEVIO.Devices;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A channel of the design: its kinds, where it sits on the devices once mapped, and the
    /// attributes of the parameters the command definitions give its kinds.
    /// </summary>
    public class VirtualChannel : ChannelBase
    {
        private VirtualChannelType virtualChannelType;
        private PhysicalChannelType physicalChannelType;
        private SignalClass signalClass;
        private SignalInput signalInput;
        private SignalOutput signalOutput;
        private SignalDirection signalDirection;
        private string complementName = string.Empty;
        private string compositeDevice = string.Empty;
        private int busID;
        private int physicalChannelIndex;

        public VirtualChannel(string name, VirtualChannelType vcType, PhysicalChannelType pcType, SignalClass signalClass,
            SignalInput signalInput, SignalOutput signalOutput, SignalDirection signalDirection)
            : base(name)
        {
            virtualChannelType = vcType;
            physicalChannelType = pcType;
            this.signalClass = signalClass;
            this.signalInput = signalInput;
            this.signalOutput = signalOutput;
            this.signalDirection = signalDirection;
            AddChannelParameters(vcType, pcType);
        }

        public VirtualChannelType VirtualChannelType
        {
            get { return virtualChannelType; }
        }

        /// <summary>
        /// Reserved until the channel is mapped to a device input, then Analog.
        /// </summary>
        public PhysicalChannelType PhysicalChannelType
        {
            get { return physicalChannelType; }
            set { physicalChannelType = value; }
        }

        public SignalClass SignalClass
        {
            get { return signalClass; }
        }

        public SignalInput SignalInput
        {
            get { return signalInput; }
        }

        public SignalOutput SignalOutput
        {
            get { return signalOutput; }
        }

        public SignalDirection SignalDirection
        {
            get { return signalDirection; }
        }

        /// <summary>
        /// The other side of a two-sided channel (e.g. "Phone 1 Out" for "Phone 1 In"), else empty.
        /// </summary>
        public string ComplementName
        {
            get { return complementName; }
            set { complementName = value; }
        }

        /// <summary>
        /// The name of the unit whose channels were added together (e.g. "HDX Codec 1"), else empty.
        /// </summary>
        public string CompositeDevice
        {
            get { return compositeDevice; }
            set { compositeDevice = value; }
        }

        /// <summary>
        /// The device the channel is mapped to, 0 while unmapped.
        /// </summary>
        public int BusID
        {
            get { return busID; }
            set { busID = value; }
        }

        /// <summary>
        /// The first physical channel of its kind the channel uses, counted over the devices in
        /// bus order from 1; 0 while unmapped.
        /// </summary>
        public int PhysicalChannelIndex
        {
            get { return physicalChannelIndex; }
            set { physicalChannelIndex = value; }
        }

        /// <summary>
        /// Physical channels the channel takes: two for stereo.
        /// </summary>
        public int Slots
        {
            get { return virtualChannelType == VirtualChannelType.Stereo || virtualChannelType == VirtualChannelType.StereoCrossover ? 2 : 1; }
        }

        /// <summary>
        /// A digital microphone array channel, which takes no device input.
        /// </summary>
        public bool IsMicrophoneArray
        {
            get { return signalInput == SignalInput.CLinkCeilingMicrophone || signalInput == SignalInput.CLinkTableMicrophone; }
        }
    }
}
