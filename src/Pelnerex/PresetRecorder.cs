/*
 * Records device parameter commands into an in-memory queue while the recorder is active, then
 * turns them into a partial preset for the device chain. Control comes in through OnNotify, which
 * changes the recorder state and dispatches start, pause, save, cancel, undo, redo and channel
 * remove or rename messages. It also comes in through RecordCommand, which parses each command
 * string it is given, filters it, and either appends it or merges it into the previous entry.
 * recordingQueue and recordingQueueLength are shared by every method: the length acts as a cursor,
 * so undo and redo move it without deleting entries, and a new recording drops any entries past
 * it. Separately, attribute changes from registered stores feed an undo snapshot, whose commands
 * are sent through the chain and then cleared when a recording is saved or cancelled.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// This class recevies notification events, processes recordable events, and creates partial presets
    /// </summary>
    public class PresetRecorder
    {
        /// <summary>
        /// Sent as the last-command text after a save, and by undo, redo or compaction when no live
        /// commands remain.
        /// </summary>
        private const string LastCommandEmptyValue = "<none>";
        private DeviceChain devChain;
        /// <summary>
        /// Stays null until the first command is recorded, so every reader checks for null first.
        /// Entries at or beyond recordingQueueLength are undone commands that are kept for redo.
        /// </summary>
        private List<SerendipityCommand> recordingQueue = null;
        private PresetRecorderState state = PresetRecorderState.Stopped;
        /// <summary>
        /// Cursor into recordingQueue that counts the live commands, ranging from 0 to
        /// recordingQueue.Count. Undo and redo change only this value, never the list.
        /// </summary>
        private int recordingQueueLength = 0;
        private SerendipityCommandParser parser = new SerendipityCommandParser();
        /// <summary>
        /// When true, consecutive commands for the same parameter and target collapse into a single
        /// entry that holds the latest value.
        /// </summary>
        private bool storeOnlyFinalParameterValues = true;
        /// <summary>
        /// Filled from attribute changes while recording. Its commands are sent through the chain
        /// and the snapshot is cleared on save and on cancel.
        /// </summary>
        private UndoContext undoContext = new UndoContext();
        private UndoRegistry undoRegistry = new UndoRegistry();
        /// <summary>
        /// Each entry is matched with StartsWith against the whole command string, and any command
        /// beginning with one of them is neither recorded nor added to the undo snapshot. Because
        /// this is a plain prefix test, "vc" rejects every command whose text starts with those two
        /// letters.
        /// </summary>
        private readonly string[] ignoreCommandForRecordingPrefixes = new string[]{"vc", "mtr", "evt", "run", "get", "attr",
            "cfgsave", "set voip_eth_settings", "set voip_prov_serv_type", "set voip_prov_serv_address", "set voip_prov_serv_user", 
            "set voip_prov_serv_password", "set voip_dhcp_boot_serv", "set voip_dhcp_boot_serv_opt", "set voip_dhcp_boot_serv_type", 
            "set voip_dhcp_option_60_type", "set voip_eth_vlan_id", "inc voip_eth_vlan_id", "dec voip_eth_vlan_id", "set voip_net_cfg_save" };

        public PresetRecorder()
        {
            // The registry raises this event for attribute changes in stores passed to
            // RegisterForUndo. UndoUpdate reuses the same handler for changes the stores do not
            // report.
            undoRegistry.RegistreeAttributeChanged += new AttributeChangedEvent(undoRegistry_RegistreeAttributeChanged);
        }

        /// <summary>
        /// Most messages carry a chain in Parameters[0] and are ignored unless it is this
        /// recorder's chain. Until the DeviceChain property is set, devChain is null, so those
        /// messages are dropped.
        /// </summary>
        public void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.PresetRecorderStart:
                    if ((DeviceChain)notification.Parameters[0] != devChain)
                        break;

                    // Starting does not clear the queue, so a start that follows a pause resumes
                    // with the commands already recorded.
                    State = PresetRecorderState.Recording;

                    devChain.SendNotify(NotificationMessage.PresetRecorderSavedPreset, new object[2] { devChain, string.Empty});
                    break;
                case NotificationMessage.PresetRecorderPause:
                    if ((DeviceChain)notification.Parameters[0] != devChain)
                        break;

                    State = PresetRecorderState.Paused;
                    break;
                case NotificationMessage.PresetRecorderSavePreset:
                    if ((DeviceChain)notification.Parameters[0] != devChain)
                        break;

                    // Stopped is set before the snapshot commands are sent below. If sending them
                    // raises attribute changes, the handler ignores them because the state is no
                    // longer Recording.
                    State = PresetRecorderState.Stopped;

                    string presetName = string.Empty;
                    string appendPresetName = string.Empty;

                    // Names are read only when at least three parameters arrive. Otherwise both
                    // stay empty, and SaveRecordedPreset picks a free name and appends nothing.
                    if (notification.Parameters.Length > 2)
                    {
                        presetName = (string)notification.Parameters[1];
                        appendPresetName = (string)notification.Parameters[2];
                    }

                    SaveRecordedPreset(presetName, appendPresetName);
                    // The snapshot goes out only after the preset has been built from the queue.
                    // It is then cleared so the next recording starts from an empty snapshot.
                    devChain.SendCommands(undoContext.SnapshotCommands);
                    undoContext.ClearSnapshot();
                    break;
                case NotificationMessage.PresetRecorderCancel:
                    if ((DeviceChain)notification.Parameters[0] != devChain)
                        break;

                    // Cancel discards the whole queue, including redo entries, without writing a
                    // preset, but it still sends and clears the snapshot exactly as save does.
                    State = PresetRecorderState.Stopped;

                    if (recordingQueue != null)
                        recordingQueue.Clear();

                    recordingQueueLength = 0;

                    devChain.SendCommands(undoContext.SnapshotCommands);
                    undoContext.ClearSnapshot();
                    break;
                case NotificationMessage.PresetRecorderStoreOnlyFinalParameterValues:
                    // No chain is checked here, so the switch applies to this recorder whatever
                    // chain sent it. The setter may compact the live queue.
                    StoreOnlyFinalParameterValues = (bool)notification.Parameters[0];
                    break;
                case NotificationMessage.PresetRecorderUndoCommand:
                    if ((DeviceChain)notification.Parameters[0] != devChain)
                        break;

                    UndoLastRecordedCommand();
                    break;
                case NotificationMessage.PresetRecorderRedoCommand:
                    if ((DeviceChain)notification.Parameters[0] != devChain)
                        break;

                    RedoLastRecordedCommand();
                    break;
                case NotificationMessage.ChannelRemoved:
                    // The removal is forwarded only when Parameters[3] is false, whereas group
                    // removals are always forwarded. Parameters[0] holds the removed name.
                    if (!(bool)notification.Parameters[3])
                        this.ChannelRemoved((string)notification.Parameters[0]);
                    break;
                case NotificationMessage.ChannelGroupRemoved:
                    this.ChannelRemoved((string)notification.Parameters[0]);
                    break;
                case NotificationMessage.ChannelRenamed:
                case NotificationMessage.ChannelGroupRenamed:
                    // Parameters[0] is the old name and Parameters[1] is the new name, for both
                    // channels and channel groups.
                    this.ChannelRenamed((string)notification.Parameters[0], (string)notification.Parameters[1]);
                    break;
                // These are the recorder's own outgoing messages and are ignored here.
                case NotificationMessage.PresetRecorderSavedPreset:
                case NotificationMessage.PresetRecorderLastCommand:
                case NotificationMessage.PresetRecorderCommandCount:
                    break;
            }
        }

        /// <summary>
        /// Drops recorded commands that target the removed channel. For matrix parameters that
        /// means token 0 or token 1 matches; for vchannel parameters it means token 0 matches or,
        /// for aec_ref commands, the last token does. Only the live part of the queue is scanned,
        /// so redo entries past the cursor are left untouched.
        /// </summary>
        private void ChannelRemoved(string name)
        {
            if (State != PresetRecorderState.Stopped)
            {
                bool updated = false;

                SerendipityCommandParameters pm = SerendipityCommandParameters.Instance;

                for (int i = 0; i < recordingQueueLength; i++)
                {
                    SerendipityCommandParameter param = pm.GetParameter(recordingQueue[i].CommandName);

                    if (param.ChannelType == SerendipityCommandChannelType.Matrix)
                    {
                        if (recordingQueue[i].Tokens[0].Value == name || recordingQueue[i].Tokens[1].Value == name)
                        {
                            // After RemoveAt the next entry shifts into index i, so the length
                            // shrinks and i steps back to re-check that slot. Example: with length
                            // 3 and entries 0 and 1 both matching, entry 0 is removed (length 2),
                            // the loop revisits index 0, removes it too (length 1), then checks
                            // the survivor.
                            recordingQueue.RemoveAt(i);
                            recordingQueueLength--;
                            i--;
                            updated = true;
                        }
                    }
                    else if (param.ChannelType == SerendipityCommandChannelType.VChannel)
                    {
                        if (recordingQueue[i].Tokens[0].Value == name || (recordingQueue[i].CommandName.StartsWith("aec_ref") &&
                            recordingQueue[i].Tokens[recordingQueue[i].Tokens.Count - 1].Value == name))
                        {
                            recordingQueue.RemoveAt(i);
                            recordingQueueLength--;
                            i--;
                            updated = true;
                        }
                    }
                }

                if (updated)
                {
                    // Listeners are told the new last command and count only if something was
                    // removed. An emptied queue reports an empty string here.
                    if (recordingQueueLength > 0)
                        devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, recordingQueue[recordingQueueLength - 1].CommandString });
                    else
                        devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, string.Empty });

                    devChain.SendNotify(NotificationMessage.PresetRecorderCommandCount, new object[2] { devChain, recordingQueueLength });
                }
            }

            // undo snapshot
            undoContext.RemoveFromSnapshot(matchCmd =>
                {
                    SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(matchCmd.CommandName);
                    if (param.ChannelType == SerendipityCommandChannelType.Matrix)
                        return (matchCmd.Channels[0] == name) || (matchCmd.Channels[1] == name);
                    else if (param.ChannelType == SerendipityCommandChannelType.VChannel)
                    {
                        if (matchCmd.CommandName.StartsWith("aec_ref") && matchCmd.Tokens[matchCmd.Tokens.Count - 1].Value == name)
                            return true;
                        return (matchCmd.Channels[0] == name);
                    }
                    else
                        return false;
                });
        }

        /// <summary>
        /// Renames tokens in place instead of removing commands. In the matrix case only the first
        /// of tokens 0 and 1 that matches is changed. When the recorder is stopped, neither the
        /// queue nor the snapshot is touched.
        /// </summary>
        private void ChannelRenamed(string oldName, string newName)
        {
            if (State != PresetRecorderState.Stopped)
            {
                bool updated = false;

                SerendipityCommandParameters pm = SerendipityCommandParameters.Instance;

                for (int i = 0; i < recordingQueueLength; i++)
                {
                    SerendipityCommandParameter param = pm.GetParameter(recordingQueue[i].CommandName);

                    if (param.ChannelType == SerendipityCommandChannelType.Matrix)
                    {
                        if (recordingQueue[i].Tokens[0].Value == oldName)
                        {
                            recordingQueue[i].Tokens[0].Value = newName;
                            updated = true;
                        }
                        else if (recordingQueue[i].Tokens[1].Value == oldName)
                        {
                            recordingQueue[i].Tokens[1].Value = newName;
                            updated = true;
                        }
                    }
                    else if (param.ChannelType == SerendipityCommandChannelType.VChannel)
                    {
                        if (recordingQueue[i].Tokens[0].Value == oldName)
                        {
                            recordingQueue[i].Tokens[0].Value = newName;
                            updated = true;
                        }
                        if (recordingQueue[i].CommandName.StartsWith("aec_ref") && 
                            recordingQueue[i].Tokens[recordingQueue[i].Tokens.Count - 1].Value == oldName)
                        {
                            recordingQueue[i].Tokens[recordingQueue[i].Tokens.Count - 1].Value = newName;
                            updated = true;
                        }
                    }
                }

                if (updated)
                {
                    if (recordingQueueLength > 0)
                        devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, recordingQueue[recordingQueueLength - 1].CommandString });
                    else
                        devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, string.Empty });
                }

                // undo snapshot
                undoContext.UpdateSnapshot((matchCmd) =>
                    {
                        bool affectedCmd = false;
                        SerendipityCommandParameter param = SerendipityCommandParameters.Instance.GetParameter(matchCmd.CommandName);
                        if (param.ChannelType == SerendipityCommandChannelType.Matrix)
                        {
                            if (matchCmd.Channels[0] == oldName)
                            {
                                matchCmd.Channels[0] = newName;
                                affectedCmd = true;
                            }
                            else if (matchCmd.Channels[1] == oldName)
                            {
                                matchCmd.Channels[1] = newName;
                                affectedCmd = true;
                            }
                        }
                        else if (param.ChannelType == SerendipityCommandChannelType.VChannel)
                        {
                            if (matchCmd.Channels[0] == oldName)
                            {
                                matchCmd.Channels[0] = newName;
                                affectedCmd = true;
                            }
                            if (matchCmd.CommandName.StartsWith("aec_ref") && matchCmd.Tokens[matchCmd.Tokens.Count - 1].Value == oldName)
                            {
                                matchCmd.Tokens[matchCmd.Tokens.Count - 1].Value = newName;
                                affectedCmd = true;
                            }
                        }
                        return affectedCmd;
                    });
            }
        }

        /// <summary>
        /// Commands are recorded only in the Recording state, so a paused recorder drops them, and
        /// only when no ignore prefix matches.
        /// </summary>
        public void RecordCommand(string command)
        {
            if (state != PresetRecorderState.Recording || !AllowPresetRecording(command))
                return;

            if (recordingQueue == null)
                recordingQueue = new List<SerendipityCommand>();

            // Recording after an undo discards the redo tail. Example: with Count 5 and length 3,
            // the entries at indices 3 and 4 are removed, and the new command lands at index 3,
            // making the length 4.
            if (recordingQueueLength < recordingQueue.Count)
                recordingQueue.RemoveRange(recordingQueueLength, recordingQueue.Count - recordingQueueLength);

            SerendipityCommand cmd = new SerendipityCommand();
            SerendipityCommand prevCmd = null;

            // Only the newest live command can absorb the new one.
            if (recordingQueueLength > 0)
                prevCmd = recordingQueue[recordingQueueLength - 1];

            // Strings that fail to parse are dropped without notification.
            if (parser.Parse(command, null, cmd) == ParseResult.Success)
            {
                SerendipityCommandParameter commandParam = SerendipityCommandParameters.Instance.GetParameter(cmd.CommandName);

                // Only parameters marked External that are not dev-debug are recorded.
                if (commandParam == null || commandParam.Visibility != SerendipityCommandVisibility.External || commandParam.DevDebug)
                    return;
                else
                {
                    // On a merge, the earlier entry takes the new command's contents through Copy
                    // and the count is unchanged. Example: two successive changes to one parameter
                    // on the same channels and indices leave one entry, while a change on another
                    // channel appends a second.
                    if (storeOnlyFinalParameterValues && prevCmd != null && cmd.CommandName == prevCmd.CommandName && 
                        cmd.Limit == prevCmd.Limit && CommandTokensMatch(cmd, prevCmd))
                        prevCmd.Copy(cmd);
                    else
                    {
                        recordingQueue.Add(cmd);
                        recordingQueueLength++;
                    }

                    // The raw command string is reported even when it was merged into an existing
                    // entry.
                    devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, command });
                    devChain.SendNotify(NotificationMessage.PresetRecorderCommandCount, new object[2] { devChain, recordingQueueLength });
                }
            }
        }

        // called externally from DeviceChain, in cases where an attribute changes, but we don't get an attribute changed notification from the attribute store
        public void UndoUpdate(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            // Feeds the change through the same filter as registry events, so an unreported change
            // enters the snapshot on the same terms.
            undoRegistry_RegistreeAttributeChanged(attributeStore, att, isDeviceUpdate);
        }

        void undoRegistry_RegistreeAttributeChanged(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            // Changes are skipped while paused or stopped, when the update comes from the device,
            // or when the attribute's command is not recordable.
            if (State != PresetRecorderState.Recording || isDeviceUpdate || !AllowPresetRecording(att))
                return;
            
            // command is keyed to recordable parameter attribute changes, so supporting methods MUST include this first check
            undoContext.AddToSnapshot(att);
        }

        /// <summary>
        /// An attribute with no device command, or one flagged DoNotSend, is never recordable.
        /// Otherwise its command string goes through the prefix filter.
        /// </summary>
        private bool AllowPresetRecording(IAttribute att)
        {
            if (att.DeviceCommand == null)
                return false;

            if ((att.Flags & AttributeFlag.DoNotSend) == AttributeFlag.DoNotSend)
                return false;

            return AllowPresetRecording(att.DeviceCommand.CommandString);
        }

        private bool AllowPresetRecording(string command)
        {
            foreach (string ignoreCommand in ignoreCommandForRecordingPrefixes)
            {
                if (command.StartsWith(ignoreCommand))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the live queue as a partial preset, optionally after the parameter elements of an
        /// existing preset. It then resets the queue and reports an empty recorder whatever the
        /// outcome.
        /// </summary>
        private void SaveRecordedPreset(string presetName, string appendPresetName)
        {
            if (recordingQueue != null && recordingQueue.Count > 0 && recordingQueueLength > 0)
            {
                bool newDevicePreset = false;

                // A null or empty name gets a free name built from "Recorded Preset", and the
                // preset counts as new, as does a supplied name that does not exist yet.
                if (presetName == string.Empty || presetName == null)
                {
                    presetName = devChain.Presets.GetFreePresetName("Recorded Preset");
                    newDevicePreset = true;
                }
                else if (!devChain.Presets.PresetExists(presetName))
                    newDevicePreset = true;

                StringWriter sw = new StringWriter();
                XmlTextWriter eventWriter = new XmlTextWriter(sw);
                eventWriter.Formatting = Formatting.Indented;

                eventWriter.WriteStartElement("parameters");

                // Parameter elements from the preset being appended are copied first, so recorded
                // parameters follow them inside the single parameters element.
                if (appendPresetName != string.Empty)
                {
                    if (devChain.Presets.PresetExists(appendPresetName))
                    {
                        StringReader reader = new StringReader(devChain.Presets.GetPreset(appendPresetName).Xml);

                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.IgnoreComments = true;
                        settings.IgnoreWhitespace = true;

                        XmlReader xmlReader = XmlReader.Create(reader, settings);

                        // WriteNode copies the current parameter element with its subtree and
                        // moves the reader past it, so Read is called only for other nodes to keep
                        // the loop advancing.
                        while (!xmlReader.EOF)
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "parameter")
                                eventWriter.WriteNode(xmlReader, true);
                            else
                                xmlReader.Read();
                        }

                        xmlReader.Close();
                    }
                }

                SerendipityCommand cmd = null;
                SerendipityCommand prevCmd = null;

                for (int i = 0; i < recordingQueueLength; i++)
                {
                    cmd = recordingQueue[i];

                    // Mirrors the merge in RecordCommand: each run of commands sharing name, limit
                    // and matching tokens writes only its last entry. Example: for A, A', B where
                    // A' matches A, A' is written when B arrives and B is written after the loop,
                    // giving two parameter nodes.
                    if (storeOnlyFinalParameterValues)
                    {
                        if (prevCmd != null)
                        {
                            // This condition reduces to: the names differ, the limits differ, or
                            // the tokens do not match.
                            if (((cmd.CommandName == prevCmd.CommandName) && (cmd.Limit != prevCmd.Limit)) ||
                                ((cmd.CommandName != prevCmd.CommandName) || !CommandTokensMatch(cmd, prevCmd)))
                            {
                                ProjectSerializer.WritePartialPresetNodeAndAttributesFromCommand(prevCmd, eventWriter);
                            }
                        }

                        prevCmd = cmd;
                    }
                    else
                        ProjectSerializer.WritePartialPresetNodeAndAttributesFromCommand(cmd, eventWriter);
                }

                // Flushes the final run, which the loop never writes because no later command
                // follows it.
                if (storeOnlyFinalParameterValues && prevCmd != null)
                    ProjectSerializer.WritePartialPresetNodeAndAttributesFromCommand(prevCmd, eventWriter);

                eventWriter.WriteEndElement();     // </parameters> - end of Preset
                eventWriter.Flush();

                string data = sw.ToString();

                eventWriter.Close();

                if (data != string.Empty)
                {
                    devChain.Presets.SavePreset(presetName, PresetType.DevicePartialPreset, false, data);
                    devChain.SendAllPresets();
                    devChain.SendNotify(NotificationMessage.SystemMessage, new object[] { new SystemMessage(string.Format("Saved partial preset \"{0}\".", presetName)) });
                    devChain.SendNotify(NotificationMessage.PresetSaved, new object[2] { devChain, presetName });
                    // PresetCreated is sent only when the name was generated or did not exist
                    // before; overwrites send only PresetSaved.
                    if (newDevicePreset)
                        devChain.SendNotify(NotificationMessage.PresetCreated, new object[2] { devChain, presetName });

                    devChain.SendNotify(NotificationMessage.PresetRecorderSavedPreset, new object[2] { devChain, presetName });
                }
                else
                {
                    devChain.SendNotify(NotificationMessage.PresetRecorderSavedPreset, new object[2] { devChain, string.Empty });
                }
            }
            else if (recordingQueueLength == 0)
            {
                devChain.SendNotify(NotificationMessage.PresetRecorderSavedPreset, new object[2] { devChain, string.Empty });
            }

            // The queue and cursor are reset in every case, so redo history does not survive a
            // save.
            if (recordingQueue != null)
                recordingQueue.Clear();

            recordingQueueLength = 0;

            devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, LastCommandEmptyValue });
            devChain.SendNotify(NotificationMessage.PresetRecorderCommandCount, new object[2] { devChain, 0 });
        }

        /// <summary>
        /// Hides the newest live command by moving the cursor back, leaving the entry in place for
        /// redo. It also works while paused.
        /// </summary>
        public void UndoLastRecordedCommand()
        {
            if (state == PresetRecorderState.Stopped || recordingQueue == null || recordingQueue.Count <= 0 || recordingQueueLength <= 0)
                return;

            recordingQueueLength--;

            devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, recordingQueueLength == 0 ? LastCommandEmptyValue : this.LastCommand });
            devChain.SendNotify(NotificationMessage.PresetRecorderCommandCount, new object[2] { devChain, recordingQueueLength });
        }

        /// <summary>
        /// Re-exposes the next hidden entry, stopping once the cursor reaches Count.
        /// </summary>
        public void RedoLastRecordedCommand()
        {
            if (state == PresetRecorderState.Stopped || recordingQueue == null || recordingQueue.Count <= 0 || recordingQueueLength >= recordingQueue.Count)
                return;

            recordingQueueLength++;

            devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, recordingQueueLength == 0 ? LastCommandEmptyValue : this.LastCommand });
            devChain.SendNotify(NotificationMessage.PresetRecorderCommandCount, new object[2] { devChain, recordingQueueLength });
        }

        /// <summary>
        /// Decides whether two commands target the same parameter instance: channels and indices
        /// must match exactly, and all tokens except the last must match by value and argument
        /// type. The last token is left out, so commands differing only in it still match. Example:
        /// with three tokens, only indices 0 and 1 are compared; with one token, none are.
        /// </summary>
        private static bool CommandTokensMatch(SerendipityCommand cmd1, SerendipityCommand cmd2)
        {
            if (cmd1.Channels.Count != cmd2.Channels.Count)
                return false;

            for (int i = 0; i < cmd1.Channels.Count; i++)
            {
                if (cmd1.Channels[i] != cmd2.Channels[i])
                    return false;
            }

            if (cmd1.Indices.Count != cmd2.Indices.Count)
                return false;

            for (int i = 0; i < cmd1.Indices.Count; i++)
            {
                if (cmd1.Indices[i] != cmd2.Indices[i])
                    return false;
            }

            if (cmd1.Tokens.Count != cmd2.Tokens.Count)
                return false;

            for (int i = 0; i < cmd1.Tokens.Count - 1; i++)
            {
                if (cmd1.Tokens[i].Value != cmd2.Tokens[i].Value ||
                    cmd1.Tokens[i].ArgumentType != cmd2.Tokens[i].ArgumentType)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The instance of DeviceChain that created this object
        /// </summary>
        public DeviceChain DeviceChain
        {
            get { return devChain; }
            set { devChain = value; }
        }

        public PresetRecorderState State
        {
            get { return state; }
            set { state = value; }
        }

        public string LastCommand
        {
            get { return (recordingQueue != null) && recordingQueueLength > 0 ? recordingQueue[recordingQueueLength - 1].CommandString : string.Empty; }
        }

        public int CommandCount
        {
            // Reports the cursor, not the list size, so undone commands are not counted.
            get { return (recordingQueue != null) ? (recordingQueue.Count > 0 ? recordingQueueLength : 0) : 0; }
        }

        public bool CanUndo
        {
            get { return (recordingQueue == null) ? false : (((recordingQueue.Count > 0) && (recordingQueueLength > 0)) ? true : false); }
        }

        public bool CanRedo
        {
            // True while any undone entries sit past the cursor.
            get { return (recordingQueue == null) ? false : ((recordingQueueLength < recordingQueue.Count) ? true : false); }
        }

        public bool StoreOnlyFinalParameterValues
        {
            get { return storeOnlyFinalParameterValues; }
            set 
            {
                bool prevStoreOnlyFinalValuesMode = storeOnlyFinalParameterValues;
                storeOnlyFinalParameterValues = value;

                // Compaction happens only when switching from false to true while not stopped.
                // Turning the mode off, or setting it while stopped, only changes the flag, and
                // already merged entries stay merged.
                if (this.State != PresetRecorderState.Stopped && !prevStoreOnlyFinalValuesMode)
                {
                    if (value)
                    {
                        List<SerendipityCommand> _recordingQueue = new List<SerendipityCommand>();

                        int _recordingQueueLength = 0;

                        SerendipityCommand cmd = null;
                        SerendipityCommand prevCmd = null;

                        // Only the live part is scanned, so replacing the list drops the redo
                        // tail. Each run keeps its last entry: for example, A, A', B becomes A', B
                        // with a length of 2.
                        for (int i = 0; i < recordingQueueLength; i++)
                        {
                            cmd = recordingQueue[i];

                            if (prevCmd != null)
                            {
                                if (((cmd.CommandName == prevCmd.CommandName) && (cmd.Limit != prevCmd.Limit)) ||
                                    ((cmd.CommandName != prevCmd.CommandName) || !CommandTokensMatch(cmd, prevCmd)))
                                {
                                    _recordingQueue.Add(prevCmd);
                                    _recordingQueueLength++;
                                }
                            }

                            prevCmd = cmd;
                        }

                        if (prevCmd != null)
                        {
                            _recordingQueue.Add(prevCmd);
                            _recordingQueueLength++;
                        }

                        // Clearing the old list does not affect the command objects that now live
                        // in the new list.
                        if (recordingQueue != null)
                            recordingQueue.Clear();

                        recordingQueue = _recordingQueue;
                        recordingQueueLength = _recordingQueueLength;

                        devChain.SendNotify(NotificationMessage.PresetRecorderLastCommand, new object[2] { devChain, recordingQueueLength > 0 ? recordingQueue[recordingQueueLength - 1].CommandString : LastCommandEmptyValue });
                        devChain.SendNotify(NotificationMessage.PresetRecorderCommandCount, new object[2] { devChain, recordingQueueLength });
                    }
                }
            }
        }

        /// <summary>
        /// Once registered, the store's attribute changes reach the snapshot handler through the
        /// registry event.
        /// </summary>
        public void RegisterForUndo(IAttributeStore attStore)
        {
            undoRegistry.RegisterForUndo(attStore);
        }

        public void UnregisterForUndo(IAttributeStore attStore)
        {
            undoRegistry.UnregisterForUndo(attStore);
            // Enumerating the store yields attribute keys, and each attribute is removed from the
            // snapshot so that nothing from an unregistered store remains in it.
            foreach (string s in attStore)
                undoContext.RemoveFromSnapshot(attStore[s]);
        }
    }
}
