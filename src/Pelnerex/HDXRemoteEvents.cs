namespace Dratavia.BRABEVIO.Pelnerex {
	using System;
	using System.Collections.Generic;
	using Dratavia.BRABEVIO.Commands;
	using Dratavia.BRABEVIO.Util;

	/// <summary>
	/// This class generates the serendipity events that we need to update the rp200 ui
	/// </summary>
	public class HDXRemoteEvents : EventGenerator {

		public HDXRemoteEvents() {
		}

		/// <summary>
		/// This picks which argument of CreateHDXRemoteEvents feeds a definition, or None when
		/// nothing is taken from them.
		/// </summary>
		private enum HDXRemoteEventParameter {
			None,
			MicsGroup,
			IRPreset,
			AmpChannel,
			PhoneOutChannel,
			Device1
		};

		private struct HDXRemoteEventDef {
			public string EventDefSuffix;
			public string SourceParam;
			public HDXRemoteButton TriggerButton;
			public HDXRemoteEventParameter PresetName;
			public SerendipityCommandAction CmdAction;
			public string CmdParameter;
			public HDXRemoteEventParameter CmdChannel;
			public string CmdArg;
			public SerendipityCommandArgumentType CmdArgType;

			/// <summary>
			/// PresetName is forced to None here, which is what sends this entry down the
			/// command-building branch.
			/// </summary>
			public HDXRemoteEventDef(string eventDefSuffix, string sourceParam, HDXRemoteButton triggerButton, SerendipityCommandAction cmdAction, string cmdParameter, HDXRemoteEventParameter cmdChannel, string cmdArg, SerendipityCommandArgumentType cmdArgType) {
				this.EventDefSuffix = eventDefSuffix;
				this.SourceParam = sourceParam;
				this.TriggerButton = triggerButton;
				this.PresetName = HDXRemoteEventParameter.None;
				this.CmdAction = cmdAction;
				this.CmdParameter = cmdParameter;
				this.CmdChannel = cmdChannel;
				this.CmdArg = cmdArg;
				this.CmdArgType = cmdArgType;
			}

			/// <summary>
			/// Preset entries carry no command. The command fields are set to None, Void and empty
			/// so the cmd branch is never taken for them.
			/// </summary>
			public HDXRemoteEventDef(string eventDefSuffix, string sourceParam, HDXRemoteButton triggerButton, HDXRemoteEventParameter presetName) {
				this.EventDefSuffix = eventDefSuffix;
				this.SourceParam = sourceParam;
				this.TriggerButton = triggerButton;
				this.PresetName = presetName;
				this.CmdAction = SerendipityCommandAction.None;
				this.CmdParameter = string.Empty;
				this.CmdChannel = HDXRemoteEventParameter.None;
				this.CmdArg = string.Empty;
				this.CmdArgType = SerendipityCommandArgumentType.Void;
			}
		}

		/// <summary>
		/// Entries are matched by button code and source parameter, so press and held events for
		/// the same button need separate rows. Volume up and down step by 1 on every press and on
		/// every held repeat.
		/// </summary>
		private static HDXRemoteEventDef[] eventDefs = new HDXRemoteEventDef[] {
			// Mute button in along the "Mute Mics" path
			new HDXRemoteEventDef(
				"Mute",
				ParamIRKeyPress,
				HDXRemoteButton.MuteMics,
				SerendipityCommandAction.Tog,
				ParamCLinkMute,
				HDXRemoteEventParameter.Device1,
				string.Empty,
				SerendipityCommandArgumentType.Void), 
			// Preset button in port "IR Preset"
			new HDXRemoteEventDef(
				"Preset Press",
				ParamIRKeyPress,
				HDXRemoteButton.Preset,
				HDXRemoteEventParameter.IRPreset),
			// Up button in port"AMO Fader"
			new HDXRemoteEventDef(
				"Vol Up Press",
				ParamIRKeyPress,
				HDXRemoteButton.VolumeUp,
				SerendipityCommandAction.Inc,
				ParamFader,
				HDXRemoteEventParameter.AmpChannel,
				"1",
				SerendipityCommandArgumentType.Integer),
			// Up button held in port"AMO Fader"
			new HDXRemoteEventDef(
				"Vol Up Held",
				ParamIRKeyHeld,
				HDXRemoteButton.VolumeUp,
				SerendipityCommandAction.Inc,
				ParamFader,
				HDXRemoteEventParameter.AmpChannel,
				"1",
				SerendipityCommandArgumentType.Integer),
			// Down button in port"AMO Fader"
			new HDXRemoteEventDef(
				"Vol Down Press",
				ParamIRKeyPress,
				HDXRemoteButton.VolumeDown,
				SerendipityCommandAction.Dec,
				ParamFader,
				HDXRemoteEventParameter.AmpChannel,
				"1",
				SerendipityCommandArgumentType.Integer),
			// Down button held in port"AMO Fader"
			new HDXRemoteEventDef(
				"Vol Down Held",
				ParamIRKeyHeld,
				HDXRemoteButton.VolumeDown,
				SerendipityCommandAction.Dec,
				ParamFader,
				HDXRemoteEventParameter.AmpChannel,
				"1",
				SerendipityCommandArgumentType.Integer),
			// Call button in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone Connect",
				ParamIRKeyPress,
				HDXRemoteButton.CallConnect,
				SerendipityCommandAction.Set,
				ParamPhoneConnect,
				HDXRemoteEventParameter.PhoneOutChannel,
				"1",
				SerendipityCommandArgumentType.Boolean),
			// Call Disconnect button in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone Disconnect",
				ParamIRKeyPress,
				HDXRemoteButton.CallDisconnect,
				SerendipityCommandAction.Set,
				ParamPhoneConnect,
				HDXRemoteEventParameter.PhoneOutChannel,
				"0",
				SerendipityCommandArgumentType.Boolean),
			// Keypad button 1 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 1",
				ParamIRKeyPress,
				HDXRemoteButton.Key1,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"1",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 2 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 2",
				ParamIRKeyPress,
				HDXRemoteButton.Key2,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"2",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 3 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 3",
				ParamIRKeyPress,
				HDXRemoteButton.Key3,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"3",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 4 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 4",
				ParamIRKeyPress,
				HDXRemoteButton.Key4,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"4",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 5 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 5",
				ParamIRKeyPress,
				HDXRemoteButton.Key5,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"5",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 6 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 6",
				ParamIRKeyPress,
				HDXRemoteButton.Key6,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"6",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 7 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 7",
				ParamIRKeyPress,
				HDXRemoteButton.Key7,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"7",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 8 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 8",
				ParamIRKeyPress,
				HDXRemoteButton.Key8,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"8",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 9 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 9",
				ParamIRKeyPress,
				HDXRemoteButton.Key9,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"9",
				SerendipityCommandArgumentType.UserString),
			// Keypad button 0 in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone 0",
				ParamIRKeyPress,
				HDXRemoteButton.Key0,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				"0",
				SerendipityCommandArgumentType.UserString),
			// Keypad button * in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone *",
				ParamIRKeyPress,
				HDXRemoteButton.KeyDotAsterisk,
				SerendipityCommandAction.Set,
				ParamPhoneDial,
				HDXRemoteEventParameter.PhoneOutChannel,
				@"*",
				SerendipityCommandArgumentType.UserString),
			// Keypad button # in "PhoneConnect"
			new HDXRemoteEventDef(
				"Phone #",
				ParamIRKeyPress,
				HDXRemoteButton.KeyPound, 
				SerendipityCommandAction.Set, 
				ParamPhoneDial, 
				HDXRemoteEventParameter.PhoneOutChannel,
				@"#",
				SerendipityCommandArgumentType.UserString),
		};
			
		/// <summary>
		/// micsGroup is accepted but never used, since no table entry maps to MicsGroup. Preset
		/// entries recall irPreset.
		/// </summary>
		public static SerendipityEvent[] CreateHDXRemoteEvents(string irRemoteChannel, string micsGroup, string irPreset, string ampChannel, string phoneOutChannel) {
			// Builds one event per entry in eventDefs, in table order, each named with the system
			// prefix, the IR remote channel and the entry's suffix. The result is always exactly
			// as long as the table.
			List<SerendipityEvent>	evs		= new List<SerendipityEvent>();
			SerendipityCommand		cmd		= new SerendipityCommand();
			string					cGroup	= string.Empty;

			// In each case, our serendipity event will be of the form:
			// when IP IR key press is 11 then compare device... 
			foreach(HDXRemoteEventDef def in eventDefs) {
				// establish the event action
				IEventAction	eventAction	= null;

				// Determine the parameter that we're going to use for our action statement
				switch (def.PresetName) {
					// Any entry whose PresetName is not None recalls the given preset.
					default:
						eventAction = new RunPresetEventAction(irPreset);
						break;
					case HDXRemoteEventParameter.None:	// cmd action
					{
						// The single cmd instance is reused for every entry, so it must be cleared
						// first; otherwise channels, indices and tokens from the previous entry
						// would pile up in this command string.
						cmd.Clear();
						cmd.Action = def.CmdAction;
						cmd.CommandName = def.CmdParameter;
						// A CmdChannel with no matching case, including None and IRPreset, adds
						// neither a channel nor an index to the command.
						switch (def.CmdChannel) {
							case HDXRemoteEventParameter.AmpChannel:
								cmd.Channels.Add(ampChannel);
								break;

							case HDXRemoteEventParameter.MicsGroup:
								cmd.Channels.Add(micsGroup);
								break;

							case HDXRemoteEventParameter.PhoneOutChannel:
								cmd.Channels.Add(phoneOutChannel);
								break;

							// Device1 addresses the command by index 1 rather than by a named
							// channel, so no channel string is added for the mute toggle.
							case HDXRemoteEventParameter.Device1:
								cmd.Indices.Add(1);
								break;
						}
						// An empty CmdArg means the action takes no argument, as with the mute
						// toggle, so no token is added. Every other table entry carries one.
						if (def.CmdArg != string.Empty)
							cmd.Tokens.Add(new SerendipityCommandToken(def.CmdArg, def.CmdArgType));

						// The command text is read out here, while cmd still holds this entry's
						// settings, because the next pass clears and refills the same object.
						eventAction = new ExecuteCommandEventAction(cmd.CommandString);
						break;
					}
				}

				// Register STUDIO's internal event
				evs.Add(
					new SerendipityEvent(
					EventGenerator.SystemEventNamePrefix + irRemoteChannel + " " + def.EventDefSuffix, 
					new ChannelParameterEventSourceAndSink(irRemoteChannel, def.SourceParam),
					new EqualsEventTrigger(InvariantCultureFormat.IntToString((int)def.TriggerButton)), 
					eventAction));
			}
			return evs.ToArray();
		}
	}
}
