namespace Dratavia.BRABEVIO.Devices
{
    /// <summary>
    /// The kind of device channel a virtual channel uses. The last four names are other names
    /// the files use for the same kinds.
    /// </summary>
    public enum PhysicalChannelType
    {
        Reserved,
        Analog,
        AnalogOut,
        Usb,
        AVBus,
        DigitalTDM,
        AnalogPhoneTip,
        AnalogLocalPhoneCheck,
        AnalogTelecomPhoneCheck,
        SipLocalCheck,
        SipTelecomCheck,
        Submix,
        SignalGenerator,
        DigitalLogicInput,
        DigitalLogicOutput,
        AnalogLogicInput,
        RemoteControl,
        TouchControl,
        OutputMix = Submix,
        LogicInput = DigitalLogicInput,
        LogicOutput = DigitalLogicOutput,
        HDXRemote = RemoteControl
    }
}
