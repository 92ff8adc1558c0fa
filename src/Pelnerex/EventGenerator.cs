/*
 * Holds the parameter names and name prefixes shared by the event generators that derive from
 * EventGenerator, and rebuilds a chain's system events by calling those generators in turn.
 * GenerateSystemEvents first finds the needed active call presets and creates any that are
 * missing. It then hands their names to the codec and phone generators. Finally it compares the
 * new events with the old ones to decide which removals and commands reach the devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.Util;


namespace Dratavia.BRABEVIO.Pelnerex
{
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
        /// Any event whose name starts with this prefix is treated as system-generated:
        /// GenerateSystemEvents takes it out of the chain and keeps it only if it is made again.
        /// </summary>
        public static readonly string SystemEventNamePrefix = "_";
        public static readonly string SystemPresetNamePrefix = "_";
        /// <summary>
        /// This check and the C-Link one below are exact, case-sensitive comparisons against the
        /// parameter names.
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
            // Old system events are taken out of chain.Events before generating, so the
            // existing-event scan in CLinkCallActiveEvents.CreateLocalCallActiveEvents sees only
            // non-system events. The list is kept for the comparison at the end.
            List<SerendipityEvent> old = chain.Events.Where(evt => evt.Name.StartsWith(SystemEventNamePrefix)).ToList();
            chain.Events.RemoveAll(old.Contains);
            List<VirtualChannel> channels = chain.ChannelManager.Channels.OfType<VirtualChannel>().ToList();
            // Only the first amplifier channel is used; with none, the name passed on is empty.
            VirtualChannel amp = channels.FirstOrDefault(vc => vc.SignalClass == SignalClass.ExternalAmplifier || vc.SignalClass == SignalClass.InternalAmplifier);
            string ampName = amp == null ? string.Empty : amp.Name;
            List<VirtualChannel> codecs = channels.Where(vc => vc.SignalInput == SignalInput.HDXCodecIn).ToList();
            List<string> phoneOuts = channels.Where(vc => (vc.SignalClass == SignalClass.AnalogTelephone || vc.SignalClass == SignalClass.VoIP)
                && vc.SignalDirection == SignalDirection.Output).Select(vc => vc.Name).ToList();
            List<SerendipityEvent> events = new List<SerendipityEvent>(CLinkParameterChainEvents.CreateCLinkVolumeChainEvents(chain, true));
            events.AddRange(CLinkParameterChainEvents.CreateCLinkMuteChainEvents(chain, true));
            SerendipityCommandAction[] actions = { SerendipityCommandAction.Inc, SerendipityCommandAction.Dec };
            // callPresets lines up with actions: slot 0 holds the increment preset and slot 1 the
            // decrement preset found among the chain's presets, and a null slot marks one that was
            // not found.
            Preset[] callPresets = actions.Select(action => chain.Presets.Find(p => CLinkCallActiveEvents.IsLocalCallActivePreset(chain.Devices.Count, p, action))).ToArray();
            // Presets are made only when a codec or phone channel needs them. Both are created,
            // but each goes only into an empty slot, so an existing matching preset is kept and
            // the spare new one is dropped. All presets are then sent.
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
            // A name is empty here only when there is no codec or phone channel, and in that case
            // the codec and phone loops below do not run.
            string inc = callPresets[0] == null ? string.Empty : callPresets[0].Name;
            string dec = callPresets[1] == null ? string.Empty : callPresets[1].Name;
            foreach (VirtualChannel codec in codecs)
            {
                bool createdCallActiveEvents;
                // The out flag is not used.
                events.AddRange(HDXCodecEvents.CreateHDXCodecEvents(chain, codec.CompositeDevice, codec.BusID, ampName, inc, dec, out createdCallActiveEvents));
            }
            if (codecs.Count > 0)
                HDXCodecEvents.SetHDXCodecAmplifierLimits(amp, true);
            foreach (VirtualChannel remote in channels.Where(vc => PhysicalChannel.IsRemoteControl(vc.PhysicalChannelType)))
                events.AddRange(HDXRemoteEvents.CreateHDXRemoteEvents(remote.Name, Application.MicsGroupName, string.Format("{0} Preset", remote.Name), ampName, phoneOuts.FirstOrDefault() ?? string.Empty));
            foreach (string phoneOut in phoneOuts)
                events.AddRange(CLinkCallActiveEvents.CreateLocalCallActiveEvents(chain, phoneOut, inc, dec));
            // An event counts as unchanged when an old event has its name and every old event with
            // that name matches it. For example, if the old "_Line1 Call Connect" ran preset A and
            // the new one runs preset B, it is changed.
            Func<SerendipityEvent, bool> unchanged = evt => old.Any(o => o.Name == evt.Name) && old.All(o => o.Name != evt.Name || o.Matches(evt));
            // A removal is sent for each old name unless some new event with that name is
            // unchanged. These removals are all sent before any new event commands.
            foreach (string name in old.Select(evt => evt.Name).Distinct().Where(name => !events.Any(evt => evt.Name == name && unchanged(evt))))
                chain.SendRemoveEvent(name);
            // Events that EventsContainsMatch already finds are neither stored nor sent. Unchanged
            // events are stored again without a command, since no removal was sent for them.
            foreach (SerendipityEvent evt in events.Where(evt => !chain.ChannelManager.EventsContainsMatch(evt)))
            {
                chain.Events.Add(evt);
                if (!unchanged(evt))
                    chain.SendCommand(evt.CommandString);
            }
        }
    }
}
