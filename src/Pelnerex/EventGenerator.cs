using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Util;


namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Base for classes that generate system presets and events; holds the parameter and meter
    /// names they share.
    /// </summary>
    public class EventGenerator
    {
        protected static readonly string MeterAMGate = "am_gate";
        protected static readonly string ParamCLinkCallActive = "clink_call_active";
        protected static readonly string ParamCLinkLocalCallActive = "clink_local_call_active";
        protected static readonly string ParamCLinkMute = "clink_mute";
        protected static readonly string ParamCLinkVolume = "clink_volume";
        protected static readonly string ParamDigitalGPIOState = "digital_gpio_state";
        protected static readonly string ParamFader = "fader";
        protected static readonly string ParamIRKeyHeld = "ir_key_held";
        protected static readonly string ParamIRKeyPress = "ir_key_press";
        protected static readonly string ParamMute = "mute";
        protected static readonly string ParamPhoneConnect = "phone_connect";
        protected static readonly string ParamPhoneDial = "phone_dial";
        public static readonly string LogicEventLabelBase = "Event";
        /// <summary>
        /// System events and presets are marked by this leading underscore so they can be told
        /// apart from user-created ones.
        /// </summary>
        public static readonly string SystemEventNamePrefix = "_";
        public static readonly string SystemPresetNamePrefix = "_";
        /// <summary>
        /// Exact, case-sensitive comparison against the plain mute parameter name.
        /// </summary>
        public static bool IsMuteParameter(string parameter)
        {
            return (parameter == ParamMute);
        }
        public static bool IsCLinkMuteParameter(string parameter)
        {
            return (parameter == ParamCLinkMute);
        }
    }
}
