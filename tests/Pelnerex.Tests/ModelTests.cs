/*
 * Tests the channel model through DeviceChain and its ChannelManager. They add, rename and remove
 * virtual channels against the chain's devices, build the display list from channels and groups,
 * and save and reopen a project. RecordingChain keeps every command given to SendCommand and every
 * notification, each as an array of the message followed by its parameters, so a test can assert
 * on the last one. The four channel definitions are shared static values. The project test starts
 * the application and destroys the DocViewFactory in finally, so the global state it creates does
 * not outlive it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Every channel made from this definition goes into the "Mics" group, which the tests then
        /// look up by name.
        /// </summary>
        private static readonly VirtualChannelDefinition Mic = new VirtualChannelDefinition("Table Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
            SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, new List<VirtualChannelGroupDefinition> { new VirtualChannelGroupDefinition("Mics", true) });
        private static readonly VirtualChannelDefinition StereoIn = new VirtualChannelDefinition("Program Audio", VirtualChannelType.Stereo, new[] { PhysicalChannelType.Reserved },
            SignalClass.Line, SignalInput.Program, SignalOutput.None, 0f, 0f, null);
        private static readonly VirtualChannelDefinition Amp = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Mono, new[] { PhysicalChannelType.AnalogOut },
            SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, 0f, null);
        /// <summary>
        /// Has two physical channel types and both an input and an output signal, and the display
        /// test expects it to appear twice, as "Phone 1 In" and "Phone 1 Out".
        /// </summary>
        private static readonly VirtualChannelDefinition Phone = new VirtualChannelDefinition("Phone", VirtualChannelType.Mono,
            new[] { PhysicalChannelType.AnalogLocalPhoneCheck, PhysicalChannelType.AnalogTelecomPhoneCheck }, SignalClass.AnalogTelephone, SignalInput.Telephone, SignalOutput.Telephone, 0f, 0f, null);

        /// <summary>
        /// Overrides SendCommand so commands are only recorded and never passed to the base.
        /// </summary>
        private class RecordingChain : DeviceChain
        {
            public List<string> Sent = new List<string>();
            public List<object[]> Notes = new List<object[]>();

            public RecordingChain()
            {
                // Flattening each notification to [Message, parameters...] lets a whole
                // notification be compared with one Assert.Equal against an object array.
                Notify += delegate(INotification n) { Notes.Add(new object[] { n.Message }.Concat(n.Parameters).ToArray()); };
            }

            protected override void SendCommand(string command)
            {
                Sent.Add(command);
            }
        }

        private static string[] Names(IEnumerable<IChannel> channels)
        {
            return channels.Select(ch => ch.Name).ToArray();
        }

        [Fact]
        public void ManagerKeepsNamesUniqueAndChannelsWithinTheDevices()
        {
            RecordingChain chain = new RecordingChain();
            ChannelManager mgr = chain.ChannelManager;
            // With no device on the chain, the request is refused.
            Assert.False(mgr.RequestAddChannel(Mic, 1));
            mgr.AddDevice(SerendipityDeviceDescription.Find("C8"));
            // A count of 7 yields "Table Mic 1" through "Table Mic 7", so skipping six group
            // members leaves only the seventh.
            Assert.True(mgr.RequestAddChannel(Mic, 7));
            Assert.Equal(new[] { "Table Mic 7" }, Names(((VirtualChannelGroup)mgr.LookupChannel("Mics")).Channels.Skip(6)));
            Assert.Equal(new object[] { NotificationMessage.ChannelGroupAddedChannel, "Mics", "Table Mic 7", true }, chain.Notes.Last());

            // Each refusal here must leave the model untouched, which the counts after them check:
            // still seven channels and one group.
            Assert.False(mgr.RequestAddChannel(StereoIn, 1));
            // Names must be unique across channels and groups together, so a channel can't take a
            // group's name and a group can't take a channel's (next lines). A whitespace-only name
            // is refused too.
            Assert.False(mgr.RequestRenameChannel("Table Mic 1", "Mics"));
            Assert.False(mgr.RequestRenameChannel("Table Mic 1", " "));
            Assert.False(mgr.RequestAddChannelGroup("Table Mic 2", true, null));
            Assert.Equal(7, mgr.Channels.Count);
            Assert.Single(mgr.ChannelGroups);

            Assert.True(mgr.RequestRenameChannel("Table Mic 1", "Lectern"));
            Assert.Equal(new object[] { NotificationMessage.ChannelRenamed, "Table Mic 1", "Lectern" }, chain.Notes.Last());
            // Setting an attribute sends a set command quoted with the channel's current name,
            // which shows the rename reached the command layer.
            mgr.LookupChannel("Lectern").AttributeStore.SetValue("fader", -10f);
            Assert.Equal("set fader \"Lectern\" -10", chain.Sent.Last());
            Assert.True(mgr.RequestRemoveChannel("Lectern"));
            // The removal notification carries a flag at index 4 of the flattened array, expected
            // false here.
            Assert.False((bool)chain.Notes.Last()[4]);
            Assert.Equal(6, ((VirtualChannelGroup)mgr.LookupChannel("Mics")).Channels.Count);

            Assert.True(mgr.RequestAddChannel(Amp, 1));
            // An amplifier channel can't join Mics, and the refusal is announced as
            // ChannelGroupError with the group and channel names.
            Assert.False(mgr.RequestAddChannelToGroup("Mics", "Amplifier 1", true));
            Assert.Equal(new object[] { NotificationMessage.ChannelGroupError, "Mics", "Amplifier 1" }, chain.Notes.Last());
            // A second C8 adds room for the two stereo inputs that were refused earlier.
            mgr.AddDevice(SerendipityDeviceDescription.Find("C8"));
            Assert.True(mgr.RequestAddChannel(StereoIn, 2));
            // IndexOf returns -1 for a command never sent, so the lower bound of 0 demands the
            // vcdef was sent at all, and the upper bound demands it came before any command naming
            // both Program Audio 2 and Amplifier 1.
            Assert.InRange(chain.Sent.IndexOf("vcdef \"Program Audio 2\" stereo analog 2 11"), 0, chain.Sent.FindIndex(line => line.Contains("\"Program Audio 2\" \"Amplifier 1\"")));
            // Six remaining mics plus two stereo inputs counted as two each give 10.
            Assert.Equal(10, mgr.ChannelCount(PhysicalChannelType.Reserved));
            VirtualChannel second = (VirtualChannel)mgr.LookupChannel("Program Audio 2");
            // The vcdef text "analog 2 11" matches these fields, so the vcdef format is bus then
            // physical channel index.
            Assert.Equal(new[] { 2, 11 }, new[] { second.BusID, second.PhysicalChannelIndex });
            // The channel was requested as Reserved but reports Analog once it is placed.
            Assert.Equal(PhysicalChannelType.Analog, second.PhysicalChannelType);
            Assert.Equal(2, ((VirtualChannel)mgr.LookupChannel("Table Mic 2")).PhysicalChannelIndex);
            // The freed name "Table Mic 1" is reused, and its vcdef places it on bus 1 channel 1.
            Assert.True(mgr.RequestAddChannel(Mic, 1));
            Assert.Contains("vcdef \"Table Mic 1\" mono analog 1 1", chain.Sent);
            // Without the second device the channels no longer all fit, so mapping fails and the
            // existing BusID of Program Audio 2 stays 2.
            mgr.RemoveDevice(mgr.Devices[1]);
            Assert.False(mgr.MapChannelsToDevices());
            Assert.Equal(2, second.BusID);
        }

        [Fact]
        public void CaptionRenameIsRefusedForATakenName()
        {
            DeviceChain chain = new DeviceChain();
            chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C12"));
            chain.ChannelManager.RequestAddChannel(Mic, 2);
            IChannel mic = chain.ChannelManager.LookupChannel("Table Mic 1");
            // Setting the name attribute to a name another channel holds is ignored, while a free
            // name is applied and shows in Name.
            mic.AttributeStore.SetValue("name", "Table Mic 2");
            Assert.Equal("Table Mic 1", mic.AttributeStore.GetValue("name"));
            mic.AttributeStore.SetValue("name", "Podium");
            Assert.Equal("Podium", mic.Name);
        }

        [Fact]
        public void DisplayListGroupsThenParts()
        {
            DeviceChain chain = new DeviceChain();
            // Unlike ChannelManager in the first test, this manager accepts channels before any
            // device exists, and AutoSelectDevices then picks the hardware for them.
            IChannelManager mgr = chain.InstantDesignerChannelManager;
            mgr.RequestAddChannel(Amp, 1);
            mgr.RequestAddChannel(Mic, 1);
            mgr.RequestAddChannel(StereoIn, 1);
            mgr.RequestAddChannel(Phone, 1);
            Assert.Equal(3, mgr.ChannelCount(PhysicalChannelType.Analog));
            mgr.AutoSelectDevices();
            Assert.Equal("C8 TEL1", mgr.Devices[0].DeviceType + " " + mgr.Devices[0].PluginType);
            // Copies the designed channels and groups, with the chain's devices, into the chain's
            // main ChannelManager before the display list is built from the chain.
            chain.ChannelManager.Init(mgr.Channels, mgr.ChannelGroups, chain.Devices, chain);
            chain.ChannelDisplayFlags = ChannelDisplayFlags.Groups | ChannelDisplayFlags.Inputs | ChannelDisplayFlags.Outputs;
            chain.RebuildChannelDisplayList();
            // Groups with their members come first, then ungrouped inputs under an "Inputs"
            // heading and outputs under "Outputs".
            Assert.Equal(new[] { "Mics", "Table Mic 1", "Inputs", "Program Audio 1", "Phone 1 In", "Outputs", "Amplifier 1", "Phone 1 Out" }, Names(chain.ChannelDisplayList));
            // Headings are NullChannelGroup entries in the list, not channels.
            Assert.IsType<NullChannelGroup>(chain.ChannelDisplayList[2]);
            // With Groups cleared, the grouped mic falls into the Inputs section ahead of the
            // other inputs.
            DeviceChain.SetChannelDisplayFlag(ref chain.ChannelDisplayFlags, ChannelDisplayFlags.Groups, false);
            chain.RebuildChannelDisplayList();
            Assert.Equal(new[] { "Inputs", "Table Mic 1", "Program Audio 1", "Phone 1 In" }, Names(chain.ChannelDisplayList.Take(4)));
        }

        [Fact]
        public void ProjectSavesAndOpensAndRefusesOldOrBadFiles()
        {
            Program.Start(new string[0]);
            string path = Path.GetTempFileName();
            try
            {
                Application app = AppView.Application;
                DeviceChain chain = Application.CurrentDeviceChain;
                chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C16"));
                chain.ChannelManager.RequestAddChannel(Mic, 2);
                chain.ChannelManager.LookupChannel("Table Mic 2").AttributeStore.SetValue("fader", -12.5f);
                // The preset is saved before the event that runs it is added.
                chain.SaveFullPreset("All");
                chain.Events.Add(new SerendipityEvent("E", new ChannelParameterEventSourceAndSink("Table Mic 1", "mute"), new EqualsEventTrigger("1"), new RunPresetEventAction("All")));
                // SaveProject and OpenProject return null on success and a message string on
                // failure.
                Assert.Null(app.SaveProject(Application.CurrentProject, path));
                app.NewProject();
                Assert.Empty(Application.CurrentDeviceChain.ChannelManager.Channels);

                Assert.Null(app.OpenProject(path));
                chain = Application.CurrentDeviceChain;
                Assert.Equal(new[] { "Table Mic 1", "Table Mic 2" }, Names(((VirtualChannelGroup)chain.ChannelManager.LookupChannel("Mics")).Channels));
                Assert.Equal(-12.5f, chain.ChannelManager.LookupChannel("Table Mic 2").AttributeStore.GetValue("fader"));
                // The saved preset still holds the fader value of -12.5 after the round trip.
                Assert.Contains("set fader \"Table Mic 2\" -12.5", ProjectSerializer.CommandsFromPresetXml(chain.Presets.GetPreset("All").Xml));
                Assert.Equal("evtdef \"E\" param mute \"Table Mic 1\" equals \"1\" run \"All\"", chain.Events.Single().CommandString);

                // Lowering the version attribute in the saved file makes OpenProject refuse it
                // with a message naming the oldest accepted version.
                File.WriteAllText(path, File.ReadAllText(path).Replace("version=\"1.0.0.0\"", "version=\"0.9\""));
                Assert.Contains("older than version 1.0.0.0", app.OpenProject(path));
                // XML that isn't a project and an empty path both give an error message.
                File.WriteAllText(path, "<notes/>");
                Assert.NotNull(app.OpenProject(path));
                Assert.NotNull(app.OpenProject(""));
                // Failed opens leave the last successfully opened chain as the current one.
                Assert.Same(chain, Application.CurrentDeviceChain);
            }
            finally
            {
                File.Delete(path);
                DocViewFactory.Instance.Destroy();
            }
        }
    }
}
