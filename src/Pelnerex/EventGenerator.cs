using System;
using System.Collections.Generic;
using System.Linq;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Devices;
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
        /// <summary>
        /// Makes the system events for what the chain holds: the C-Link volume and mute links
        /// between its devices; per HDX codec its volume and call state events (and the
        /// amplifier's fader limits); per IR remote its key events; per phone line its call
        /// events; with a codec or a phone the active call count presets. Events and presets the
        /// chain lacks are stored in it and sent to the devices. The chain's system events are set
        /// aside meanwhile, so all are made again: one of the same name replaces an old one that
        /// differs, and one no longer made is removed.
        /// </summary>
        public static void GenerateSystemEvents(DeviceChain chain)
        {
            List<SerendipityEvent> old = chain.Events.Where(evt => evt.Name.StartsWith(SystemEventNamePrefix)).ToList();
            chain.Events.RemoveAll(old.Contains);
            List<VirtualChannel> channels = chain.ChannelManager.Channels.OfType<VirtualChannel>().ToList();
            VirtualChannel amp = channels.FirstOrDefault(vc => vc.SignalClass == SignalClass.ExternalAmplifier || vc.SignalClass == SignalClass.InternalAmplifier);
            string ampName = amp == null ? string.Empty : amp.Name;
            List<VirtualChannel> codecs = channels.Where(vc => vc.SignalInput == SignalInput.HDXCodecIn).ToList();
            List<string> phoneOuts = channels.Where(vc => (vc.SignalClass == SignalClass.AnalogTelephone || vc.SignalClass == SignalClass.VoIP)
                && vc.SignalDirection == SignalDirection.Output).Select(vc => vc.Name).ToList();
            List<SerendipityEvent> events = new List<SerendipityEvent>(CLinkParameterChainEvents.CreateCLinkVolumeChainEvents(chain, true));
            events.AddRange(CLinkParameterChainEvents.CreateCLinkMuteChainEvents(chain, true));
            SerendipityCommandAction[] actions = { SerendipityCommandAction.Inc, SerendipityCommandAction.Dec };
            Preset[] callPresets = actions.Select(action => chain.Presets.Find(p => CLinkCallActiveEvents.IsLocalCallActivePreset(chain.Devices.Count, p, action))).ToArray();
            if ((codecs.Count > 0 || phoneOuts.Count > 0) && callPresets.Contains(null))
            {
                Preset[] made = CLinkCallActiveEvents.CreateLocalCallActivePresets(chain);
                for (int i = 0; i < callPresets.Length; i++)
                {
                    if (callPresets[i] == null)
                        chain.Presets.Add(callPresets[i] = made[i]);
                }
                chain.SendAllPresets();
            }
            string inc = callPresets[0] == null ? string.Empty : callPresets[0].Name;
            string dec = callPresets[1] == null ? string.Empty : callPresets[1].Name;
            foreach (VirtualChannel codec in codecs)
            {
                bool createdCallActiveEvents;
                events.AddRange(HDXCodecEvents.CreateHDXCodecEvents(chain, codec.CompositeDevice, codec.BusID, ampName, inc, dec, out createdCallActiveEvents));
            }
            if (codecs.Count > 0)
                HDXCodecEvents.SetHDXCodecAmplifierLimits(amp, true);
            foreach (VirtualChannel remote in channels.Where(vc => PhysicalChannel.IsRemoteControl(vc.PhysicalChannelType)))
                events.AddRange(HDXRemoteEvents.CreateHDXRemoteEvents(remote.Name, Application.MicsGroupName, string.Format("{0} Preset", remote.Name), ampName, phoneOuts.FirstOrDefault() ?? string.Empty));
            foreach (string phoneOut in phoneOuts)
                events.AddRange(CLinkCallActiveEvents.CreateLocalCallActiveEvents(chain, phoneOut, inc, dec));
            Func<SerendipityEvent, bool> unchanged = evt => old.Any(o => o.Name == evt.Name) && old.All(o => o.Name != evt.Name || o.Matches(evt));
            foreach (string name in old.Select(evt => evt.Name).Distinct().Where(name => !events.Any(evt => evt.Name == name && unchanged(evt))))
                chain.SendRemoveEvent(name);
            foreach (SerendipityEvent evt in events.Where(evt => !chain.ChannelManager.EventsContainsMatch(evt)))
            {
                chain.Events.Add(evt);
                if (!unchanged(evt))
                    chain.SendCommand(evt.CommandString);
            }
        }
    }
}
namespace Dratavia.BRABEVIO.Pelnerex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dratavia.BRABEVIO.Serendipity;

    public class HDXCodecEvents : EventGenerator
    {
        // HDX codec must be have amp fader max of 20 and min of -31 to support consistency
        private const float HDXCodecAmpFaderMax = 20f;
        private const float HDXCodecAmpFaderMin = -31f;

        /// <summary>
        /// Returns only events not already in the chain; createdCallActiveEvents is true when at
        /// least one call-state event is new. Empty names or presets fall back to defaults.
        /// </summary>
        public static SerendipityEvent[] CreateHDXCodecEvents( DeviceChain devChain, string codecName, int busIDLinkedToCodec, string ampChannel,
                                                               string incCallActivePresetName, string decCallActivePresetName, out bool createdCallActiveEvents )
        {
            createdCallActiveEvents = false;
            List<SerendipityEvent> events = new List<SerendipityEvent>();
            // An empty amp channel means volume events are skipped, while call-state events are
            // still built.
            bool haveAmpChannel = ampChannel != string.Empty;
            bool haveCallActiveIncPreset = incCallActivePresetName != string.Empty;
            bool haveCallActiveDecPreset = decCallActivePresetName != string.Empty;

            // An empty codec name falls back to the application's HDX codec name, which is used in
            // the event names.
            if ( codecName == string.Empty )
            {
                codecName = Application.HDXCodecName;
            }

            // If amp channel specified then create volume events
            if (haveAmpChannel)
            {
                // Only include events if the user doesn't have an exiting HDX event
                SerendipityEvent[] volumeEvents = CreateHDXVolumeEvents( codecName, busIDLinkedToCodec, ampChannel );
                // Each volume event is checked on its own, so one direction can be added while the
                // other already exists.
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

            return events.ToArray();
        }

        public static SerendipityEvent[] CreateHDXVolumeEvents( string codecName, int busIDLinkedToCodec, string ampChannel )
        {
            // Index 0 maps codec volume onto the amp fader and index 1 maps the fader back, so the
            // two stay linked in both directions.
            SerendipityEvent[] HDXVolumeEvents = new SerendipityEvent[2];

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

            // An event counts when the codec volume is its source or, failing that, the target of
            // a map action, which covers both directions built by CreateHDXVolumeEvents.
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
            // Fires the preset when the codec's call-active parameter becomes "1"; null is
            // returned if a matching event already exists.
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
            // Fires the preset when the call-active parameter becomes "0"; null is returned if a
            // matching event already exists.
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
        /// Empty preset names are replaced by the default increment and decrement call-active
        /// presets.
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

        public static void SetHDXCodecAmplifierLimits( VirtualChannel ampChannel, bool generateCommand )
        {
            if ( ampChannel == null )
            {
                return;
            }

            // The stored fader attribute is cast directly to float, so it must already hold a
            // float.
            float initialValueFader = (float)ampChannel.AttributeStore.GetValue("fader");

            // Getting bounds checking on amp fader to guarantee compatibility with HDX Codec
            float faderEndValue = initialValueFader;
            // Values outside -31 to 20 are clamped, e.g. 25 becomes 20 and -40 becomes -31; values
            // already in range are left unwritten.
            if ( initialValueFader > HDXCodecEvents.HDXCodecAmpFaderMax )
            {
                faderEndValue = HDXCodecEvents.HDXCodecAmpFaderMax;
            }
            if ( initialValueFader < HDXCodecEvents.HDXCodecAmpFaderMin )
            {
                faderEndValue = HDXCodecEvents.HDXCodecAmpFaderMin;
            }
            if ( initialValueFader != faderEndValue )
            {
                // SetValue is used when a command should be generated; SetDeviceValue is used
                // otherwise.
                if ( generateCommand )
                {
                    ampChannel.AttributeStore.SetValue(ParamFader, faderEndValue);
                }
                else
                {
                    ampChannel.AttributeStore.SetDeviceValue(ParamFader, faderEndValue);
                }
            }

            // The max and min limits are written every time, even when the fader itself needed no
            // change.
            if ( generateCommand )
            {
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

        /// <summary>
        /// Sends the same -31 to 20 limits used by SetHDXCodecAmplifierLimits.
        /// </summary>
        public static void SendHDXCodecAmplifierLimits(DeviceChain devChain, string ampChannel)
        {
            devChain.SendFaderLimits(ampChannel, HDXCodecEvents.HDXCodecAmpFaderMin, HDXCodecEvents.HDXCodecAmpFaderMax);
        }

        public static readonly string[] HDXEventParameters = new string[] {ParamCLinkVolume, ParamCLinkMute, ParamCLinkCallActive};

    }

    public class CLinkParameterChainEvents : EventGenerator
    {
        #region Static Methods

        public static SerendipityEvent[] CreateCLinkVolumeChainEvents( DeviceChain devChain, bool generateCommands )
        {
            return (CreateCLinkParameterChainEvents(devChain, ParamCLinkVolume, EventLabelCLinkVolume, generateCommands));
        }

        public static SerendipityEvent[] CreateCLinkMuteChainEvents( DeviceChain devChain, bool generateCommands )
        {
            return (CreateCLinkParameterChainEvents(devChain, ParamCLinkMute, EventLabelCLinkMute, generateCommands));
        }

        private static SerendipityEvent[] CreateCLinkParameterChainEvents( DeviceChain devChain, string param, string evtLabel,
                                                                           bool generateCommands )
        {
            // An empty array, not null, is returned when nothing needs creating.
            SerendipityEvent[] chainEvent = new SerendipityEvent[0];
            bool allDevicesHaveEvents = false;
            List<string> existingEventsNames = GetExistingCLinkParameterChainEventNames(devChain, param, out allDevicesHaveEvents);
            if ( allDevicesHaveEvents )
            {
                return chainEvent;
            }

            // Every existing link event for this parameter is removed before the ring is rebuilt,
            // so a partial or stale chain is never kept alongside the new one.
            CleanupCLinkParameterChainEvents(devChain, param, generateCommands);

            List<Dratavia.BRABEVIO.Devices.SerendipityDevice> devList = devChain.Devices;
            if ( devList == null )
            {
                return chainEvent;
            }
            // A single device gets no events, since mapping it to itself would only echo its own
            // value; the empty array is returned.
            if ( devList.Count > 1)
            {
                chainEvent = new SerendipityEvent[devList.Count];
                for (int i = 0; i < devList.Count; i++ )
                {
                    // Device bus IDs are 1-based and the chain wraps: with 3 devices the events
                    // are 1 To 2, 2 To 3 and 3 To 1.
                    int mapDeviceID = i+2;
                    if ( mapDeviceID > devList.Count )
                    {
                        mapDeviceID = 1;
                    }
                    chainEvent[i] = new SerendipityEvent(string.Format("{0} {1} To {2}", evtLabel, i+1, mapDeviceID),
                                                                 new DeviceParameterEventSourceAndSink(i+1, param, null),
                                                                 AlwaysEventTrigger.Instance,
                                                                 new MapParameterEventAction(new DeviceParameterEventSourceAndSink(mapDeviceID, param, null)));
                }
            }

            return chainEvent;
        }

        private static List<string> GetExistingCLinkParameterChainEventNames( DeviceChain devChain, string param, out bool allDevicesHaveEvents )
        {
            List<string> existingEventsNames = new List<string>();
            string[] chainParam = new string[] { param };

            // With no devices this starts false, so an empty chain is never reported as complete.
            allDevicesHaveEvents = devChain.Devices.Count > 0;  // false if there are no devices!
            for (int i = 0; i < devChain.Devices.Count; i++)
            {
                bool foundBeginningChainKey = false;
                bool foundEndChainKey = false;

                int sourceCodecBusID = devChain.Devices[i].BusID;
                // The expected target is the next bus ID, wrapping to 1 after the last device,
                // mirroring the ring built for the chain.
                int mapCodecBusID = devChain.Devices[i].BusID + 1;
                if ( mapCodecBusID > devChain.Devices.Count )
                {
                    mapCodecBusID = 1;
                }

                foreach ( SerendipityEvent evt in devChain.Events )
                {
                    if ( evt.SourceParameterMatchesActionMapParameter(chainParam) && 
                         evt.HasCLinkCodecAsSource(sourceCodecBusID) && evt.HasCLinkCodecAsAction(mapCodecBusID) )
                    {
                        foundBeginningChainKey = true;
                        existingEventsNames.Add(evt.Name);
                    }
                    // For the last device the same test also sets the end flag, so a matching
                    // event there is added to the name list twice.
                    if ( i == devChain.Devices.Count-1 && 
                         evt.SourceParameterMatchesActionMapParameter(chainParam) && 
                         evt.HasCLinkCodecAsSource(sourceCodecBusID) && evt.HasCLinkCodecAsAction(mapCodecBusID) )
                    {
                        foundEndChainKey = true;
                        existingEventsNames.Add(evt.Name);
                    }
                }

                // One missing link for any device makes the whole chain count as incomplete and
                // triggers a rebuild.
                allDevicesHaveEvents &= foundBeginningChainKey;
                if ( i == devChain.Devices.Count-1 )
                {
                    allDevicesHaveEvents &= foundEndChainKey;
                }
            }

            return existingEventsNames;
        }

        private static void CleanupCLinkParameterChainEvents( DeviceChain devChain, string param, bool generateCommands )
        {
            List<string> cleanUpEventNames = new List<string>();
            string[] chainParam = new string[] { param };

            foreach (SerendipityEvent evt in devChain.Events)
            {
                if (evt.SourceParameterMatchesActionMapParameter(chainParam))
                {
                    cleanUpEventNames.Add(evt.Name);
                }
            }

            foreach (string evtName in cleanUpEventNames)
            {
                // With generateCommands the removal is sent to the device chain; otherwise only
                // the local event list is edited.
                if ( generateCommands )
                {
                    devChain.SendRemoveEvent(evtName);
                }
                else
                {
                    devChain.Events.RemoveEvent(evtName);
                }
            }
        }

        public static bool IsCLinkParameterChainEvent( SerendipityEvent evt )
        {
            return (evt.SourceParameterMatchesActionMapParameter(CLinkChainParams));
        }

        #endregion // Static Methods

        #region Statics

        private static readonly string EventLabelCLinkVolume = SystemEventNamePrefix + "CLink Volume Link";
        private static readonly string EventLabelCLinkMute = SystemEventNamePrefix + "CLink Mute Link";
        private static readonly string[] CLinkChainParams = new string[] { ParamCLinkMute, ParamCLinkVolume };

        #endregion // Statics
    }
}
