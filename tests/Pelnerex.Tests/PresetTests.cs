/*
 * Tests the preset recorder of DeviceChain. Recording builds a chain with Mic 1 and Mic 2 on a C8
 * device and starts the recorder, and Note sends the recorder notifications with the chain as
 * their first parameter. SendingChain logs each command and still passes it to the base
 * SendCommand. Saved sends the save notification and reads the stored preset back as command
 * strings through ProjectSerializer, which lets the tests compare what was kept against what was
 * done.
 */
using System.Collections.Generic;
using System.Reflection;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class PresetTests
    {
        private class SendingChain : DeviceChain
        {
            public List<string> Sent = new List<string>();

            protected override void SendCommand(string command)
            {
                Sent.Add(command);
                // Forwarding to the base keeps the chain's own handling of each command while the
                // test inspects the log.
                base.SendCommand(command);
            }
        }

        /// <summary>
        /// A chain with Mic 1 and Mic 2, recording.
        /// </summary>
        private static SendingChain Recording()
        {
            SendingChain chain = new SendingChain();
            chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C8"));
            chain.ChannelManager.RequestAddChannel(new VirtualChannelDefinition("Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
                SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, null), 2);
            Note(chain, NotificationMessage.PresetRecorderStart);
            return chain;
        }

        private static void Note(DeviceChain chain, NotificationMessage message, params object[] more)
        {
            // The recorder notifications take the chain first, followed by any further arguments.
            List<object> parameters = new List<object> { chain };
            parameters.AddRange(more);
            chain.SendNotify(message, parameters.ToArray());
        }

        private static void Set(DeviceChain chain, string channel, string name, object value)
        {
            chain.ChannelManager.LookupChannel(channel).AttributeStore.SetValue(name, value);
        }

        private static List<string> Saved(DeviceChain chain, string name)
        {
            // Saving takes the preset name and an empty string, and the result must be a Normal
            // preset.
            Note(chain, NotificationMessage.PresetRecorderSavePreset, name, string.Empty);
            Assert.Equal(PresetType.Normal, chain.Presets.GetPreset(name).PresetType);
            return ProjectSerializer.CommandsFromPresetXml(chain.Presets.GetPreset(name).Xml);
        }

        [Fact]
        public void RecorderKeepsOnlyShownParameterChangesWhileRecording()
        {
            SendingChain chain = Recording();
            // Of these five commands only the set mute of Mic 1 may be kept. The get, the
            // vcrename, the set of an unknown parameter without a channel and the delay_in_msec
            // set are not recorded.
            chain.SendCommands(new[] { "get fader \"Mic 1\"", "vcrename \"Mic 1\" \"A\"", "set delay_in_msec \"Mic 1\" 5", "set nothing 1", "set mute \"Mic 1\" 1" });
            Note(chain, NotificationMessage.PresetRecorderPause);
            // While paused, the change to Mic 2 is not recorded, so the count stays 1.
            Set(chain, "Mic 2", "mute", true);
            Assert.Equal(1, chain.PresetRecorder.CommandCount);
            Assert.Equal("set mute \"Mic 1\" 1", chain.PresetRecorder.LastCommand);
        }

        [Fact]
        public void RepeatedChangesFoldToTheirFinalValueUnlessAllValuesAreKept()
        {
            SendingChain chain = Recording();
            // Fader -1 then -2 fold into one entry, mute follows, and the later -4 starts a new
            // entry because mute came between them, giving 3.
            foreach (object[] change in new[] { new object[] { "fader", -1f }, new object[] { "fader", -2f }, new object[] { "mute", true }, new object[] { "fader", -4f } })
                Set(chain, "Mic 1", (string)change[0], change[1]);
            Assert.Equal(3, chain.PresetRecorder.CommandCount);

            // With folding off, -5 and -6 append, giving 5. Turning it back on folds -4, -5 and -6
            // into the final -6 seen in the saved preset.
            chain.SendNotify(NotificationMessage.PresetRecorderStoreOnlyFinalParameterValues, new object[] { false });
            Set(chain, "Mic 1", "fader", -5f);
            Set(chain, "Mic 1", "fader", -6f);
            Assert.Equal(5, chain.PresetRecorder.CommandCount);
            chain.SendNotify(NotificationMessage.PresetRecorderStoreOnlyFinalParameterValues, new object[] { true });
            Assert.Equal(new[] { "set fader \"Mic 1\" -2", "set mute \"Mic 1\" 1", "set fader \"Mic 1\" -6" }, Saved(chain, "P"));
            // Saving sends a presetdef whose body begins with the recorded fader command.
            Assert.Contains(chain.Sent, line => line.StartsWith("presetdef \"P\" \"set fader"));
        }

        [Fact]
        public void StopPutsBackWhatChangedWhileRecordingAndCancelSavesNothing()
        {
            SendingChain chain = Recording();
            Set(chain, "Mic 1", "fader", -7f);
            Set(chain, "Mic 2", "mute", true);
            // Two undos empty the recording, so LastCommand is an empty string. Two redos then one
            // undo leave only the fader change.
            Note(chain, NotificationMessage.PresetRecorderUndoCommand);
            Assert.Equal("set fader \"Mic 1\" -7", chain.PresetRecorder.LastCommand);
            Note(chain, NotificationMessage.PresetRecorderUndoCommand);
            Assert.Equal(string.Empty, chain.PresetRecorder.LastCommand);
            Note(chain, NotificationMessage.PresetRecorderRedoCommand);
            Note(chain, NotificationMessage.PresetRecorderRedoCommand);
            Note(chain, NotificationMessage.PresetRecorderUndoCommand);
            Note(chain, NotificationMessage.PresetRecorderPause);
            // The mute is made while paused and so is not in the saved preset.
            Set(chain, "Mic 1", "mute", true);
            chain.Sent.Clear();
            Assert.Equal(new[] { "set fader \"Mic 1\" -7" }, Saved(chain, "P"));
            // After the save the changes made while recording are put back in reverse order, Mic
            // 2's mute and then Mic 1's fader. This includes the undone mute, which still changed
            // the channel.
            Assert.Equal(new[] { "set mute \"Mic 2\" 0", "set fader \"Mic 1\" 0" }, chain.Sent.GetRange(1, 2));

            Note(chain, NotificationMessage.PresetRecorderStart);
            Set(chain, "Mic 2", "fader", -3f);
            chain.Sent.Clear();
            // Cancel puts the fader change back and stores nothing, so only preset "P" exists.
            Note(chain, NotificationMessage.PresetRecorderCancel);
            Assert.Equal(new[] { "set fader \"Mic 2\" 0" }, chain.Sent);
            Assert.Single(chain.Presets);
        }

        [Fact]
        public void RecordedCommandsFollowRenamedAndRemovedChannels()
        {
            SendingChain chain = Recording();
            Set(chain, "Mic 1", "fader", -3f);
            Set(chain, "Mic 2", "mute", true);
            // A rename rewrites the recorded command to the new name, and removing Mic 2 drops its
            // mute, so only the Lectern fader is saved and later put back.
            chain.ChannelManager.RequestRenameChannel("Mic 1", "Lectern");
            chain.ChannelManager.RequestRemoveChannel("Mic 2");
            Assert.Equal("set fader \"Lectern\" -3", chain.PresetRecorder.LastCommand);
            chain.Sent.Clear();
            Assert.Equal(new[] { "set fader \"Lectern\" -3" }, Saved(chain, "P"));
            Assert.Equal("set fader \"Lectern\" 0", chain.Sent[1]);
        }

        [Fact]
        public void SelectPresetViewSavesTheSettingsToANewFullPreset()
        {
            Program.Start(new string[0]);
            try
            {
                DeviceChain chain = Application.CurrentDeviceChain;
                chain.SaveFullPreset("Morning");
                SelectPresetView view = (SelectPresetView)DocViewFactory.Instance.CreateView("SelectPresetView", chain, null);
                // Raising the notification directly is what the view expects when a new preset
                // named "Evening" is requested, and it becomes the one selected item in the list.
                view.RaiseNotify(new DocViewNotification(chain, NotificationMessage.PresetSelectionCreateNewPreset, new object[] { "Evening" }));
                view.Show();
                Assert.Equal("Evening", ((System.Windows.Forms.ListViewItem)Assert.Single(WizardTests.Field<System.Windows.Forms.ListView>(view, "presetsList").SelectedItems)).Text);
                // saveButton_Click is private, so it is invoked through reflection with null
                // sender and arguments. It must close the dialog with OK and store Evening as a
                // Full preset.
                typeof(SelectPresetView).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, null });
                Assert.Equal(ViewDialogResult.OK, view.ViewDialogResult);
                Assert.Equal(PresetType.Full, chain.Presets.GetPreset("Evening").PresetType);
            }
            finally
            {
                DocViewFactory.Instance.Destroy();
            }
        }
    }
}
