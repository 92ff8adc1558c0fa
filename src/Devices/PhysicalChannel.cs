using System;

namespace Dratavia.BRABEVIO.Devices
{
    /// <summary>
    /// Tests on physical channel kinds, and their names in the command definitions file.
    /// </summary>
    public class PhysicalChannel
    {
        /// <summary>
        /// The file names a kind in lower case with underscores, e.g. "analog_out" or "av_bus";
        /// an unknown or missing name gives Reserved.
        /// </summary>
        public static PhysicalChannelType PCTypeFromString(string pcTypeString)
        {
            PhysicalChannelType pcType;
            if (pcTypeString != null && Enum.TryParse(pcTypeString.Replace("_", ""), true, out pcType))
                return pcType;
            return PhysicalChannelType.Reserved;
        }

        public static bool IsTelephone(PhysicalChannelType pcType)
        {
            // The phone kinds stand together in PhysicalChannelType.
            return pcType >= PhysicalChannelType.AnalogPhoneTip && pcType <= PhysicalChannelType.SipTelecomCheck;
        }

        public static bool IsInput(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.Reserved || pcType == PhysicalChannelType.Analog || pcType == PhysicalChannelType.Usb || pcType == PhysicalChannelType.AVBus;
        }

        public static bool IsOutput(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.AnalogOut || pcType == PhysicalChannelType.DigitalTDM;
        }

        public static bool IsSignalGenerator(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.SignalGenerator;
        }

        public static bool IsSubmix(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.Submix;
        }

        public static bool IsLogicInput(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.DigitalLogicInput || pcType == PhysicalChannelType.AnalogLogicInput;
        }

        public static bool IsLogicOutput(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.DigitalLogicOutput;
        }

        public static bool IsRemoteControl(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.RemoteControl;
        }

        public static bool IsTouchControl(PhysicalChannelType pcType)
        {
            return pcType == PhysicalChannelType.TouchControl;
        }
    }
}
