/*
 * Tests that the network settings hold Ethernet text unchanged, and that system event generation
 * builds its presets and events for a chain with amplifier, phone, IR remote and codec channels.
 * Commands are captured rather than sent. The generation test runs three times on the same chain.
 * A first run defines everything. A second run with no changes sends no event commands. A third
 * run, after a channel removal and a rename, undefines the stale events and sends the changed ones
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Controls;
using Dratavia.BRABEVIO.Devices;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class VoipAndEventsTests
    {
        /// <summary>
        /// DeviceChain whose command output lands in Sent, in call order. Tests can then compare
        /// the exact text and order of each outgoing command.
        /// </summary>
        private class SentChain : DeviceChain
        {
            public List<string> Sent = new List<string>();

            protected override void SendCommand(string command)
            {
                Sent.Add(command);
            }
        }

        /// <summary>
        /// Builds a definition with both float arguments at 0 and a null last argument, so each
        /// test states only the name, types, signal class and signal direction.
        /// </summary>
        private static VirtualChannelDefinition Def(string name, VirtualChannelType vcType, PhysicalChannelType[] pcTypes, SignalClass signalClass, SignalInput input, SignalOutput output)
        {
            return new VirtualChannelDefinition(name, vcType, pcTypes, signalClass, input, output, 0f, 0f, null);
        }

        [Fact]
        public void EthernetSettingsGoThroughTheNetworkSettingsUnchanged()
        {
            string text = "mode='static' ip='10.0.0.5' mask='255.0.0.0' dns2='8.8.4.4'";
            NetworkSettings settings = new NetworkSettings();
            settings.EthernetSettings = text;
            // The getter must return the quoted key='value' text character for character. The
            // shorter value after it must replace the old text entirely, leaving no keys from the
            // first string.
            Assert.Equal(text, settings.EthernetSettings);
            settings.EthernetSettings = "mode='dhcp'";
            Assert.Equal("mode='dhcp'", settings.EthernetSettings);
        }

        [Fact]
        public void SystemEventsAndPresetsForCodecRemoteAndPhoneAreStoredAndSentOnce()
        {
            SentChain chain = new SentChain();
            ChannelManager mgr = chain.ChannelManager;
            // The TEL1 card goes on the first C8 only. The second C8 is added bare.
            mgr.AddPlugin(mgr.AddDevice(SerendipityDeviceDescription.Find("C8")), SerendipityPluginCardDescription.Find("TEL1"));
            mgr.AddDevice(SerendipityDeviceDescription.Find("C8"));
            mgr.RequestAddChannel(Def("Amplifier", VirtualChannelType.Mono, new[] { PhysicalChannelType.AnalogOut }, SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier), 1);
            mgr.RequestAddChannel(Def("Phone", VirtualChannelType.Mono, new[] { PhysicalChannelType.AnalogLocalPhoneCheck, PhysicalChannelType.AnalogTelecomPhoneCheck },
                SignalClass.AnalogTelephone, SignalInput.Telephone, SignalOutput.Telephone), 1);
            mgr.RequestAddChannel(Def("IR", VirtualChannelType.ControlSurface, new[] { PhysicalChannelType.RemoteControl }, SignalClass.RemoteControl, SignalInput.HDXRemoteControl, SignalOutput.None), 1);
            mgr.RequestAddCompositeChannels(new[] { Def("Codec", VirtualChannelType.Stereo, new[] { PhysicalChannelType.AVBus }, SignalClass.CLinkCodec, SignalInput.HDXCodecIn, SignalOutput.None) },
                1, Application.HDXCodecName);
            // Clears the commands sent while the channels were set up, so the assertions below see
            // only what event generation sent.
            chain.Sent.Clear();

            EventGenerator.GenerateSystemEvents(chain);
            Assert.Equal(new[] { "_Increment Active Call Count", "_Decrement Active Call Count" }, chain.Presets.Select(p => p.Name));
            // The sum is 30, the count the second and unchanged run must keep.
            Assert.Equal(4 + 4 + 20 + 2, chain.Events.Count);
            // The preset definition is the first command sent, ahead of every evtdef. It
            // increments clink_local_call_active at indexes 1 and 2 by 1 each.
            Assert.Equal("presetdef \"_Increment Active Call Count\" \"inc clink_local_call_active 1 1;inc clink_local_call_active 2 1\"", chain.Sent[0]);
            Assert.Contains("evtdef \"_CLink Mute Link 2 To 1\" param clink_mute 2 always map param clink_mute 1", chain.Sent);
            Assert.Contains("evtdef \"_HDX Codec 1 Call Active\" param clink_call_active 1 equals \"1\" run \"_Increment Active Call Count\"", chain.Sent);
            // The exec argument nests a quoted fader name. In the C# literal, \\\" yields a
            // backslash and a quote, so the sent text reads \"Amplifier 1\".
            Assert.Contains("evtdef \"_IR 1 Vol Up Held\" param ir_key_held \"IR 1\" equals \"59\" exec \"inc fader \\\"Amplifier 1\\\" 1\"", chain.Sent);
            Assert.Contains(chain.Sent, c => c.StartsWith("evtdef \"_IR 1 Preset Press\"") && c.EndsWith(" run \"IR 1 Preset\""));
            // Calls the remote event factory directly with a preset name of its own choosing. At
            // least one created event must end by running that preset.
            Assert.Contains(HDXRemoteEvents.CreateHDXRemoteEvents("IR 1", "Mics", "Evening", "Amp", "Phone"), evt => evt.CommandString.EndsWith(" run \"Evening\""));
            Assert.Contains("evtdef \"_Phone 1 Out Call Disconnect\" param phone_connect \"Phone 1 Out\" equals \"0\" run \"_Decrement Active Call Count\"", chain.Sent);
            // Each stored event must have produced exactly one evtdef, with no duplicates and none
            // skipped.
            Assert.Equal(chain.Events.Count, chain.Sent.Count(c => c.StartsWith("evtdef")));

            chain.Sent.Clear();
            // Second run with nothing changed. The event and preset counts stay the same and no
            // evtdef or evtundef is sent, so events already defined are not sent again.
            EventGenerator.GenerateSystemEvents(chain);
            Assert.Equal(30, chain.Events.Count);
            Assert.Equal(2, chain.Presets.Count);
            Assert.DoesNotContain(chain.Sent, c => c.StartsWith("evtdef") || c.StartsWith("evtundef"));

            // Removes the phone output and renames the amplifier. The third run must then drop
            // events that name the removed channel and follow the new fader name.
            mgr.RequestRemoveChannel("Phone 1 Out");
            mgr.RequestRenameChannel("Amplifier 1", "Amp");
            chain.Sent.Clear();
            EventGenerator.GenerateSystemEvents(chain);
            Assert.Equal(chain.Events.Count, chain.Events.Select(evt => evt.Name).Distinct().Count());
            Assert.DoesNotContain(chain.Events, evt => evt.CommandString.Contains("Phone 1 Out"));
            // Of all the commands sent, the only ones naming the removed channel are the two
            // evtundef lines, in connect then disconnect order.
            Assert.Equal(new[] { "evtundef \"_Phone 1 Out Call Connect\"", "evtundef \"_Phone 1 Out Call Disconnect\"" }, chain.Sent.Where(c => c.Contains("Phone 1 Out")));
            // The IR volume event is sent again with the new fader name in place of "Amplifier 1".
            Assert.Contains("evtdef \"_IR 1 Vol Up Held\" param ir_key_held \"IR 1\" equals \"59\" exec \"inc fader \\\"Amp\\\" 1\"", chain.Sent);
        }

        [Fact]
        public void CallCountPresetWithIndexZeroIsNotOne()
        {
            // Unlike the generated increment preset, which uses indexes 1 and 2, this preset uses
            // indexes 0 and 1. The check for call count 1 must not accept it.
            Preset preset = new Preset("p", "<parameters><parameter name=\"clink_local_call_active\" action=\"inc\" index1=\"0\" value=\"1\" />"
                + "<parameter name=\"clink_local_call_active\" action=\"inc\" index1=\"1\" value=\"1\" /></parameters>");
            preset.PresetType = PresetType.Logic;
            Assert.False(CLinkCallActiveEvents.IsLocalCallActivePreset(1, preset, SerendipityCommandAction.Inc));
        }
    }
}
