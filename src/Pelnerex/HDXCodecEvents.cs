/*
 * Builds the Serendipity events that link an HDX codec on a given bus ID to an amplifier channel
 * and to call-active presets, and restricts that channel's fader range. CreateHDXCodecEvents is
 * the full entry point. It fills a blank codec name from Application.HDXCodecName, adds the two
 * volume-mirroring events when an amp channel is given, and adds a call-active and a call-inactive
 * event. Each candidate is dropped when the chain already holds a matching event.
 * AddHDXCallActiveEvents builds only the call events. SetHDXCodecAmplifierLimits and
 * SendHDXCodecAmplifierLimits apply the -31 to 20 fader range, to a channel object or through the
 * device chain.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dratavia.BRABEVIO.Serendipity;

    /// <summary>
    /// Every member is static or constant, so no state is kept between calls.
    /// </summary>
    public class HDXCodecEvents : EventGenerator
    {
        // HDX codec must be have amp fader max of 20 and min of -31 to support consistency
        private const float HDXCodecAmpFaderMax = 20f;
        private const float HDXCodecAmpFaderMin = -31f;

        /// <summary>
        /// Returns only the events that are not already in devChain.Events. createdCallActiveEvents
        /// is true when at least one call event is in the result, and blank preset names fall back
        /// to the CLinkCallActiveEvents defaults.
        /// </summary>
        public static SerendipityEvent[] CreateHDXCodecEvents( DeviceChain devChain, string codecName, int busIDLinkedToCodec, string ampChannel,
                                                               string incCallActivePresetName, string decCallActivePresetName, out bool createdCallActiveEvents )
        {
            createdCallActiveEvents = false;
            List<SerendipityEvent> events = new List<SerendipityEvent>();
            // Only string.Empty counts as blank: a null argument compares unequal to string.Empty
            // and counts as present.
            bool haveAmpChannel = ampChannel != string.Empty;
            bool haveCallActiveIncPreset = incCallActivePresetName != string.Empty;
            bool haveCallActiveDecPreset = decCallActivePresetName != string.Empty;

            // The codec name appears in every event name, so a blank one is replaced before any
            // event is built.
            if ( codecName == string.Empty )
            {
                codecName = Application.HDXCodecName;
            }

            // If amp channel specified then create volume events
            if (haveAmpChannel)
            {
                // Only include events if the user doesn't have an exiting HDX event
                SerendipityEvent[] volumeEvents = CreateHDXVolumeEvents( codecName, busIDLinkedToCodec, ampChannel );
                // Each volume candidate is compared with every event already in the chain. If the
                // chain already holds the codec-to-SST event, only the SST-to-codec event is
                // added.
                foreach ( SerendipityEvent evt in volumeEvents )
                {
                    bool hdxEventExists = false;
                    foreach ( SerendipityEvent tmpEvt in devChain.Events )
                    {
                        if ( tmpEvt.Matches(evt) )
                        {
                            hdxEventExists = true;
                            break;
                        }
                    }
                    if ( !hdxEventExists )
                    {
                        events.Add( evt );
                    }
                }
            }

            // Only include additional events if the user doesn't have an exiting HDX event
            SerendipityEvent evtHdxCallActiveInc = AddHDXCallActiveEvent( devChain, codecName, busIDLinkedToCodec,
                                                                          haveCallActiveIncPreset ? incCallActivePresetName : CLinkCallActiveEvents.PresetNameIncLocalCallActive );
            if ( evtHdxCallActiveInc != null )
            {
                createdCallActiveEvents = true;
                events.Add( evtHdxCallActiveInc );
            }

            SerendipityEvent evtHdxCallActiveDec = AddHDXCallInactiveEvent( devChain, codecName, busIDLinkedToCodec,
                                                                            haveCallActiveDecPreset ? decCallActivePresetName : CLinkCallActiveEvents.PresetNameDecLocalCallActive );
            if (evtHdxCallActiveDec != null)
            {
                createdCallActiveEvents = true;
                events.Add( evtHdxCallActiveDec );
            }

            // The result can be empty when every candidate already exists or was not requested.
            return events.ToArray();
        }

        public static SerendipityEvent[] CreateHDXVolumeEvents( string codecName, int busIDLinkedToCodec, string ampChannel )
        {
            // Element 0 maps the codec's volume parameter onto the channel fader and element 1
            // maps the fader back onto the codec volume, both with AlwaysEventTrigger.Instance.
            // For a codec named "X", the names end in "X to SST Volume" and "SST to X Volume".
            SerendipityEvent[] HDXVolumeEvents = new SerendipityEvent[2];

            // This public method defaults the codec name itself, because callers can reach it
            // without going through CreateHDXCodecEvents.
            if ( codecName == string.Empty )
            {
                codecName = Application.HDXCodecName;
            }
            HDXVolumeEvents[0] = new SerendipityEvent(string.Format("{0}{1} to SST Volume", SystemEventNamePrefix, codecName),
                                                      new DeviceParameterEventSourceAndSink(busIDLinkedToCodec, ParamCLinkVolume, null),
                                                      AlwaysEventTrigger.Instance,
                                                      new MapParameterEventAction(new ChannelParameterEventSourceAndSink(ampChannel, ParamFader)));

            HDXVolumeEvents[1] = new SerendipityEvent(string.Format("{0}SST to {1} Volume", SystemEventNamePrefix, codecName),
                                                      new ChannelParameterEventSourceAndSink(ampChannel, ParamFader),
                                                      AlwaysEventTrigger.Instance,
                                                      new MapParameterEventAction(new DeviceParameterEventSourceAndSink(busIDLinkedToCodec, ParamCLinkVolume, null)));

            return HDXVolumeEvents;
        }

        public static bool IsHDXVolumeEvent( SerendipityEvent evt, int busIDLinkedToCodec )
        {
            bool isHDXVolumeEvent = false;

            // Recognizes either direction: the source side for the codec-to-fader event and the
            // mapped parameter for the fader-to-codec event. Both need the same bus ID and
            // ParamCLinkVolume. A device source on another bus returns false without the action
            // being checked.
            if (evt.Source is DeviceParameterEventSourceAndSink)
            {
                DeviceParameterEventSourceAndSink dpSS = (DeviceParameterEventSourceAndSink)evt.Source;
                isHDXVolumeEvent = (dpSS.BusID == busIDLinkedToCodec) && (dpSS.Parameter == ParamCLinkVolume);
            }
            else if (evt.Action is MapParameterEventAction)
            {
                MapParameterEventAction mapEvt = (MapParameterEventAction)evt.Action;
                if ( mapEvt.MappedParameter is DeviceParameterEventSourceAndSink )
                {
                    DeviceParameterEventSourceAndSink dpSS = (DeviceParameterEventSourceAndSink)mapEvt.MappedParameter;
                    isHDXVolumeEvent = (dpSS.BusID == busIDLinkedToCodec) && (dpSS.Parameter == ParamCLinkVolume);
                }
            }

            return isHDXVolumeEvent;
        }

        private static SerendipityEvent AddHDXCallActiveEvent( DeviceChain devChain, string codecName, int busIDLinkedToCodec, string incCallActivePresetName )
        {
            // Fires when the codec's call-active parameter equals "1" and runs the given preset;
            // the method returns null instead when the chain already holds a matching event.
            SerendipityEvent evtNew = new SerendipityEvent(string.Format("{0}{1} Call Active", SystemEventNamePrefix, codecName),
                                                             new DeviceParameterEventSourceAndSink(busIDLinkedToCodec, ParamCLinkCallActive, null),
                                                             new EqualsEventTrigger("1"),
                                                             new RunPresetEventAction(incCallActivePresetName));

            bool hdxEventExists = false;
            foreach (SerendipityEvent evt in devChain.Events)
            {
                if ( evt.Matches(evtNew) )
                {
                    hdxEventExists = true;
                    break;
                }
            }
            if ( hdxEventExists )
            {
                evtNew = null;
            }

            return evtNew;
        }

        private static SerendipityEvent AddHDXCallInactiveEvent( DeviceChain devChain, string codecName, int busIDLinkedToCodec, string decCallActivePresetName )
        {
            // The counterpart of the call-active event: it fires on "0" and runs the given preset,
            // and is also null when a match already exists.
            SerendipityEvent evtNew = new SerendipityEvent(string.Format("{0}{1} Call Inactive", SystemEventNamePrefix, codecName),
                                                             new DeviceParameterEventSourceAndSink(busIDLinkedToCodec, ParamCLinkCallActive, null),
                                                             new EqualsEventTrigger("0"),
                                                             new RunPresetEventAction(decCallActivePresetName));

            bool hdxEventExists = false;
            foreach ( SerendipityEvent evt in devChain.Events )
            {
                if ( evt.Matches(evtNew) )
                {
                    hdxEventExists = true;
                    break;
                }
            }
            if ( hdxEventExists )
            {
                evtNew = null;
            }

            return evtNew;
        }

        /// <summary>
        /// Unlike CreateHDXCodecEvents, this method does not replace a blank codec name, so an
        /// empty name goes into the event names as it is.
        /// </summary>
        public static SerendipityEvent[] AddHDXCallActiveEvents( DeviceChain devChain, string codecName, int busIDLinkedToCodec, string incCallActivePresetName, string decCallActivePresetName )
        {
            bool haveIncCallActiveName = incCallActivePresetName != string.Empty;
            bool haveDecCallActiveName = decCallActivePresetName != string.Empty;

            string incPresetName = haveIncCallActiveName ? incCallActivePresetName : CLinkCallActiveEvents.PresetNameIncLocalCallActive;
            string decPresetName = haveDecCallActiveName ? decCallActivePresetName : CLinkCallActiveEvents.PresetNameDecLocalCallActive;

            List<SerendipityEvent> newEvents = new List<SerendipityEvent>();
            SerendipityEvent evtNew = AddHDXCallActiveEvent(devChain, codecName, busIDLinkedToCodec, incPresetName);
            if (evtNew != null)
            {
                newEvents.Add(evtNew);
            }
            evtNew = AddHDXCallInactiveEvent( devChain, codecName, busIDLinkedToCodec, decPresetName);
            if (evtNew != null)
            {
                newEvents.Add(evtNew);
            }

            return newEvents.ToArray();
        }

        /// <summary>
        /// A null channel is ignored. Otherwise the current fader is clamped into the -31 to 20
        /// range and the max and min limit attributes are written; generateCommand picks SetValue
        /// over SetDeviceValue for every write.
        /// </summary>
        public static void SetHDXCodecAmplifierLimits( VirtualChannel ampChannel, bool generateCommand )
        {
            if ( ampChannel == null )
            {
                return;
            }

            // The unboxing cast throws unless the stored "fader" value is a float.
            float initialValueFader = (float)ampChannel.AttributeStore.GetValue("fader");

            // Getting bounds checking on amp fader to guarantee compatibility with HDX Codec
            float faderEndValue = initialValueFader;
            // Values above the range are clamped to 20 and values below it to -31: 25 becomes 20,
            // -40 becomes -31, and 0 stays 0.
            if ( initialValueFader > HDXCodecEvents.HDXCodecAmpFaderMax )
            {
                faderEndValue = HDXCodecEvents.HDXCodecAmpFaderMax;
            }
            if ( initialValueFader < HDXCodecEvents.HDXCodecAmpFaderMin )
            {
                faderEndValue = HDXCodecEvents.HDXCodecAmpFaderMin;
            }
            // The fader is written only when clamping changed it; the limits below are written on
            // every call.
            if ( initialValueFader != faderEndValue )
            {
                if ( generateCommand )
                {
                    ampChannel.AttributeStore.SetValue(ParamFader, faderEndValue);
                }
                else
                {
                    ampChannel.AttributeStore.SetDeviceValue(ParamFader, faderEndValue);
                }
            }

            if ( generateCommand )
            {
                // The attribute names for the limits come from ParamFader combined with
                // SerendipityCommandLimit.Max or Min through AttributeNameFromCommand.
                ampChannel.AttributeStore.SetValue( Commands.SerendipityCommand.AttributeNameFromCommand(ParamFader, Commands.SerendipityCommandLimit.Max,  null),
                                                    HDXCodecEvents.HDXCodecAmpFaderMax );
            }
            else
            {
                ampChannel.AttributeStore.SetDeviceValue( Commands.SerendipityCommand.AttributeNameFromCommand(ParamFader, Commands.SerendipityCommandLimit.Max,  null),
                                                          HDXCodecEvents.HDXCodecAmpFaderMax);
            }

            if (generateCommand)
            {
                ampChannel.AttributeStore.SetValue(Commands.SerendipityCommand.AttributeNameFromCommand(ParamFader, Commands.SerendipityCommandLimit.Min, null),
                                                    HDXCodecEvents.HDXCodecAmpFaderMin);
            }
            else
            {
                ampChannel.AttributeStore.SetDeviceValue( Commands.SerendipityCommand.AttributeNameFromCommand(ParamFader, Commands.SerendipityCommandLimit.Min, null),
                                                          HDXCodecEvents.HDXCodecAmpFaderMin);
            }        
        }

        public static void SendHDXCodecAmplifierLimits(DeviceChain devChain, string ampChannel)
        {
            // Here the channel is named by a string and the limits go through the device chain,
            // with the minimum passed before the maximum.
            devChain.SendFaderLimits(ampChannel, HDXCodecEvents.HDXCodecAmpFaderMin, HDXCodecEvents.HDXCodecAmpFaderMax);
        }

        /// <summary>
        /// Lists the codec's volume, mute and call-active parameters; no event built in this class
        /// uses the mute parameter.
        /// </summary>
        public static readonly string[] HDXEventParameters = new string[] {ParamCLinkVolume, ParamCLinkMute, ParamCLinkCallActive};

    }
}
