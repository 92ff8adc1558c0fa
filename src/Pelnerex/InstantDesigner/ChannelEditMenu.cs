/*
 * Builds the list of channel types a user can add in the designer. The result is a dictionary of
 * top-level menu items keyed by menu name, and each item holds its own dictionary of sub-items
 * keyed the same way. One static method reads bit flags to pick which families of menus to build.
 * It then creates them in a fixed order: microphones, program audio, assistive listening,
 * amplifiers, recording, hybrids and codecs, submixes, signal generator, remote and touch
 * controls, and logic inputs and outputs. Each sub-item wraps one or more channel definitions and
 * a count read from the channel manager, while this code supplies the fixed names, signal kinds,
 * gain arguments and description texts. Each call builds new dictionaries and new definition
 * objects.
 */
using System;
using System.Collections.Generic;
using Dratavia.BRABEVIO.Devices;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
	/// <summary>
	/// Has no fields and only one static factory method, so nothing needs to be created or
	/// initialised before calling it, and calls do not share state.
	/// </summary>
	public class ChannelEditMenu
	{
		/// <summary>
		/// Returns a new dictionary keyed by menu name. Each value carries a category string
		/// (Inputs, Outputs, Hybrids/Codecs, Submix, Other, IR Control, Touch Control, Logic Inputs
		/// or Logic Outputs) and a sub-item dictionary. Each flag enables one independent block.
		/// With no flags set, the result is empty and channelMgr is never read; any enabled block
		/// reads at least one Max property from it. All seventeen menu keys across the blocks are
		/// distinct, so any combination of flags builds without a duplicate-key exception.
		/// </summary>
		public static Dictionary<string, ChannelEditMenuItem> CreateMenuItems(SignalsPageInitFlags initFlags, IChannelManager channelMgr)
		{
			// Dictionary.Add throws ArgumentException on a repeated key, so a menu name added in
			// one block must not be reused in any other block. Each flag test below uses
			// (initFlags & X) == X, which is true only when every bit of X is also set in
			// initFlags.
			Dictionary<string, ChannelEditMenuItem> menuItems = new Dictionary<string, ChannelEditMenuItem>();
			// Reused for every menu. Each block assigns a fresh dictionary, passes it to the new
			// menu item's constructor, and then adds that menu's sub-items to it. Every
			// subItems.Add between two reassignments therefore goes into the dictionary handed to
			// the most recently created menu item.
			Dictionary<string, ChannelEditSubMenuItem> subItems;
			// Also reused, but each assignment creates a new definition object, and its
			// Description is set before it is wrapped in a sub-item. No two sub-items in this
			// method share a definition object.
			VirtualChannelDefinition channelDef;

			// Are the inputs needed
			bool bInputs = ((initFlags & SignalsPageInitFlags.Inputs) == SignalsPageInitFlags.Inputs);

			// Are the outputs needed
			bool bOutputs = ((initFlags & SignalsPageInitFlags.Outputs) == SignalsPageInitFlags.Outputs);

			// Are the bidirectionals needed
			bool bBidirectionals = ((initFlags & SignalsPageInitFlags.Bidirectionals) == SignalsPageInitFlags.Bidirectionals);

			// Are the submixes needed
			bool bSubmixes = ((initFlags & SignalsPageInitFlags.Submixes) == SignalsPageInitFlags.Submixes);

			// Is the signal generator needed
			bool bSignalGenerator = ((initFlags & SignalsPageInitFlags.SignalGenerator) == SignalsPageInitFlags.SignalGenerator);

			// Are the remote controls needed
			bool bRemoteControls = ((initFlags & SignalsPageInitFlags.RemoteControls) == SignalsPageInitFlags.RemoteControls);

			// Are the logic inputs needed
			bool bLogicInputs = ((initFlags & SignalsPageInitFlags.LogicInputs) == SignalsPageInitFlags.LogicInputs);

			// Are the logic outputs needed
			bool bLogicOutputs = ((initFlags & SignalsPageInitFlags.LogicOutputs) == SignalsPageInitFlags.LogicOutputs);

			// Are the touch controls needed
			bool bTouchControls = ((initFlags & SignalsPageInitFlags.TouchControls) == SignalsPageInitFlags.TouchControls);

			// Starts as an empty list rather than null. Only the Inputs block replaces it with the
			// microphones group, and every later block sets it to null before building
			// definitions, so this empty list is never passed to any definition.
			List<VirtualChannelGroupDefinition> channelGroups = new List<VirtualChannelGroupDefinition>();
			// Inputs block: builds the Microphone and Program Audio menus, both under the Inputs
			// category. Only the microphone definitions are given a channel group; the program
			// sources get null.
			if (bInputs)
			{
				// Channel group definitions
				channelGroups = new List<VirtualChannelGroupDefinition>(new VirtualChannelGroupDefinition[]
				{
					new VirtualChannelGroupDefinition(Application.MicsGroupName, true),
				});

				/////////////////////
				// Menu Microphone //
				/////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				// Every microphone definition below receives the same list instance, which holds a
				// single group named by Application.MicsGroupName. The second float argument is 0
				// for every input definition in this block.
				menuItems.Add("Microphone", new ChannelEditMenuItem("Microphone", "Inputs", subItems));

				// Ceiling
				channelDef = new VirtualChannelDefinition("Ceiling Mic", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CeilingMicrophone, SignalOutput.None, InstantDesignerChannelManager.MicLevelGain + 25f, 0f, channelGroups);
				// For the wired analog microphones, the first float argument is
				// InstantDesignerChannelManager.MicLevelGain plus a fixed offset: 25 for the
				// ceiling mic, 10 for the lectern and 15 for the table mic. For example, a
				// MicLevelGain of 30 would give 55 here, 40 for the lectern and 45 for the table
				// mic.
				channelDef.Description = "A microphone located on the ceiling.";
				// Single-definition microphone sub-items take their count from channelMgr.MaxMics.
				// The dictionary key and the name argument are the same literal, so editing one
				// without the other would make the lookup key differ from the name the sub-item
				// carries.
				subItems.Add("Ceiling", new ChannelEditSubMenuItem("Ceiling", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Lectern
				channelDef = new VirtualChannelDefinition("Lectern Mic", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.LecternMicrophone, SignalOutput.None, InstantDesignerChannelManager.MicLevelGain + 10f, 0f, channelGroups);
				// Same constructor pattern as the ceiling mic. Only the SignalInput member, the
				// gain offset and the text differ.
				channelDef.Description = "A microphone located on a lectern that can be reinforced throughout the room.";
				subItems.Add("Lectern", new ChannelEditSubMenuItem("Lectern", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Dratavia Ceiling
				VirtualChannelDefinition[] drataviaCeilingDefs = new VirtualChannelDefinition[]{
					new VirtualChannelDefinition("Ceiling Mic", "A", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CLinkCeilingMicrophone, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Ceiling Mic", "B", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CLinkCeilingMicrophone, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Ceiling Mic", "C", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CLinkCeilingMicrophone, SignalOutput.None, 0f, 0f, channelGroups),
				};
				// Only element 0 of the three-definition array gets a Description. The B and C
				// definitions keep whatever the constructor gives them, and all three pass 0 for
				// both gain arguments instead of a MicLevelGain offset.
				drataviaCeilingDefs[0].Description = "A Dratavia digital microphone array located on the ceiling.  Multiple microphone channels are created.";
				// A single sub-item carries all three A, B and C definitions. Its count comes from
				// MaxCLinkMics rather than MaxMics.
				subItems.Add("Dratavia Ceiling Mic", new ChannelEditSubMenuItem("Dratavia Ceiling Mic", drataviaCeilingDefs, channelMgr.MaxCLinkMics));

				// Dratavia Table
				VirtualChannelDefinition[] drataviaTableDefs = new VirtualChannelDefinition[]{
					new VirtualChannelDefinition("Table Mic", "A", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CLinkTableMicrophone, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Table Mic", "B", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CLinkTableMicrophone, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Table Mic", "C", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.CLinkTableMicrophone, SignalOutput.None, 0f, 0f, channelGroups),
				};
				// The table array mirrors the ceiling array: three definitions with suffixes A to
				// C, SignalInput.CLinkTableMicrophone, zero gains, and a description on element 0
				// only.
				drataviaTableDefs[0].Description = "A Dratavia digital microphone array located on the table top.  Multiple microphone channels are created.";
				// Uses the same MaxCLinkMics value as the ceiling array sub-item. Each of the two
				// sub-items is handed the full value, not a share of it.
				subItems.Add("Dratavia Table Mic", new ChannelEditSubMenuItem("Dratavia Table Mic", drataviaTableDefs, channelMgr.MaxCLinkMics));

				// Table
				channelDef = new VirtualChannelDefinition("Table Mic", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, InstantDesignerChannelManager.MicLevelGain + 15f, 0f, channelGroups);
				// The table mic uses MicLevelGain plus 15, which falls between the lectern offset
				// of 10 and the ceiling offset of 25.
				channelDef.Description = "A microphone located on the table top.";
				subItems.Add("Table", new ChannelEditSubMenuItem("Table", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Wireless
				channelDef = new VirtualChannelDefinition("Wireless Mic", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWireless, SignalInput.WirelessMicrophone, SignalOutput.None, 10f, 0f, channelGroups);
				// The line-level wireless mic passes a fixed 10 as its first float argument, while
				// the mic-level wireless mic below passes MicLevelGain plus 10. Both use
				// SignalClass.MicrophoneWireless rather than MicrophoneWired.
				channelDef.Description = "A wireless microphone set to output at line level that can be reinforced throughout the room.";
				// Both wireless variants build a channel named Wireless Mic, so the level in
				// parentheses is what keeps their sub-item keys distinct. Without it, the second
				// Add would throw.
				subItems.Add("Wireless (Line Level)", new ChannelEditSubMenuItem("Wireless (Line Level)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Wireless Mic Level
				channelDef = new VirtualChannelDefinition("Wireless Mic", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWireless, SignalInput.WirelessMicrophoneMicLevel, SignalOutput.None, InstantDesignerChannelManager.MicLevelGain + 10f, 0f, channelGroups);
				// Differs from the line-level variant only in
				// SignalInput.WirelessMicrophoneMicLevel, the MicLevelGain-based gain and the
				// description.
				channelDef.Description = "A wireless microphone set to output at microphone level that can be reinforced throughout the room.";
				subItems.Add("Wireless (Mic Level)", new ChannelEditSubMenuItem("Wireless (Mic Level)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				/////////////////////////
				// Menu Program Audio  //
				/////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				// Program Audio is also filed under the Inputs category, so two menu items share
				// that category string when this block runs.
				menuItems.Add("Program Audio", new ChannelEditMenuItem("Program Audio", "Inputs", subItems));

				// Setting the local variable to null leaves the microphone definitions above with
				// the list object they already received. Reassigning a variable does not change an
				// object that was passed earlier. Program sources built from here on get no group.
				channelGroups = null;
				// Mono
				channelDef = new VirtualChannelDefinition("Program Audio", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.Line, SignalInput.Program, SignalOutput.None, 10f, 0f, channelGroups);
				// Unbalanced program inputs use SignalInput.Program and a first gain argument of
				// 10. The balanced variants below use SignalInput.ProgramBalanced and 0.
				channelDef.Description = "A VCR or other mono audio source with consumer-grade (unbalanced) outputs.";
				// Mono program sources are counted against MaxMics, the same property as the
				// single microphones.
				subItems.Add("Mono", new ChannelEditSubMenuItem("Mono", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Stereo
				channelDef = new VirtualChannelDefinition("Program Audio", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.Line, SignalInput.Program, SignalOutput.None, 10f, 0f, channelGroups);
				channelDef.Description = "A VCR, DVD/CD player or other stereo audio source with consumer-grade (unbalanced) outputs.";
				// Stereo entries pass half the count using integer division. A MaxMics of 9 gives
				// 4, and the odd remainder is dropped.
				subItems.Add("Stereo", new ChannelEditSubMenuItem("Stereo", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics / 2));

				// Mono (Balanced)
				channelDef = new VirtualChannelDefinition("Program Audio", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.Line, SignalInput.ProgramBalanced, SignalOutput.None, 0f, 0f, channelGroups);
				// Apart from the SignalInput member, the first gain argument and the description
				// text, the balanced mono definition matches the unbalanced mono one.
				channelDef.Description = "A VCR or other mono audio source with professional-grade (balanced) outputs.";
				subItems.Add("Mono (Balanced)", new ChannelEditSubMenuItem("Mono (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Stereo (Balanced)
				channelDef = new VirtualChannelDefinition("Program Audio", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.Reserved }, SignalClass.Line, SignalInput.ProgramBalanced, SignalOutput.None, 0f, 0f, channelGroups);
				channelDef.Description = "A VCR, DVD/CD player or other stereo audio source with professional-grade (balanced) outputs.";
				// Balanced stereo also uses MaxMics / 2, the same as unbalanced stereo.
				subItems.Add("Stereo (Balanced)", new ChannelEditSubMenuItem("Stereo (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics / 2));
			}

			// Outputs block: Assistive Listening, Audio Amplifier Channel and Recording menus, all
			// in the Outputs category. Each has mono, stereo, balanced mono and balanced stereo
			// variants built on PhysicalChannelType.AnalogOut with SignalInput.None.
			if (bOutputs)
			{
				// Reset here so output definitions get no group, whether or not the Inputs block
				// ran.
				channelGroups = null;
				////////////////////
				// Output Virtual //
				////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Assistive Listening", new ChannelEditMenuItem("Assistive Listening", "Outputs", subItems));

				// Mono
				channelDef = new VirtualChannelDefinition("ALS", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.Assistive, 0f, -10f, channelGroups);
				// Throughout the outputs, the first float argument is 0. The second is -10 for the
				// unbalanced variants and 0 for the balanced ones.
				channelDef.Description = "A system providing assistive amplification for the hearing impaired with consumer-grade (unbalanced) mono inputs.";
				// Output counts come from MaxOuts, and stereo entries use MaxOuts / 2.
				subItems.Add("Mono", new ChannelEditSubMenuItem("Mono", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts));

				// Stereo
				channelDef = new VirtualChannelDefinition("ALS", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.Assistive, 0f, -10f, channelGroups);
				channelDef.Description = "A system providing assistive amplification for the hearing impaired with consumer-grade (unbalanced) stereo inputs.";
				// Integer division again: a MaxOuts of 8 gives 4 stereo entries, and 7 gives 3.
				subItems.Add("Stereo", new ChannelEditSubMenuItem("Stereo", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts / 2));

				// Mono (Balanced)
				channelDef = new VirtualChannelDefinition("ALS", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.AssistiveBalanced, 0f, 0f, channelGroups);
				channelDef.Description = "A system providing assistive amplification for the hearing impaired with professional-grade (balanced) mono inputs.";
				// Balanced assistive outputs switch SignalOutput to AssistiveBalanced. The
				// amplifier menu below has no separate balanced member, so there the second gain
				// argument is the only difference between balanced and unbalanced.
				subItems.Add("Mono (Balanced)", new ChannelEditSubMenuItem("Mono (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts));

				// Stereo (Balanced)
				channelDef = new VirtualChannelDefinition("ALS", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.AssistiveBalanced, 0f, 0f, channelGroups);
				channelDef.Description = "A system providing assistive amplification for the hearing impaired with professional-grade (balanced) stereo inputs.";
				subItems.Add("Stereo (Balanced)", new ChannelEditSubMenuItem("Stereo (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts / 2));

				//////////////////////////
				// Output Audio Channel //
				//////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				// Amplifier definitions use SignalClass.ExternalAmplifier where the assistive and
				// recording definitions use SignalClass.Line.
				menuItems.Add("Audio Amplifier Channel", new ChannelEditMenuItem("Audio Amplifier Channel", "Outputs", subItems));

				// Mono
				channelDef = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, -10f, channelGroups);
				channelDef.Description = "A mono audio amplifier channel with consumer-grade (unbalanced) intputs driving one or more speakers.";
				subItems.Add("Mono", new ChannelEditSubMenuItem("Mono", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts));

				// Stereo
				channelDef = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, -10f, channelGroups);
				channelDef.Description = "A stereo pair of audio amplifier channels with consumer-grade (unbalanced) inputs driving two or more speakers.";
				subItems.Add("Stereo", new ChannelEditSubMenuItem("Stereo", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts / 2));

				// Mono (Balanced)
				channelDef = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, 0f, channelGroups);
				// Apart from the description, this balanced mono definition is identical to the
				// unbalanced mono one except for its second gain argument of 0 instead of -10.
				channelDef.Description = "A mono audio amplifier channel with professional-grade (balanced) inputs driving one or more speakers.";
				subItems.Add("Mono (Balanced)", new ChannelEditSubMenuItem("Mono (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts));

				// Stereo (Balanced)
				channelDef = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, 0f, channelGroups);
				channelDef.Description = "A stereo pair of audio amplifier channels with professional-grade (balanced) inputs driving two or more speakers.";
				// Balanced stereo amplifiers keep the MaxOuts / 2 count used by the unbalanced
				// stereo entry.
				subItems.Add("Stereo (Balanced)", new ChannelEditSubMenuItem("Stereo (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts / 2));

				/////////////////////////
				//   Output Recording  //
				/////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				// Recording mirrors Assistive Listening: SignalClass.Line, with
				// SignalOutput.Recording for unbalanced variants and RecordingBalanced for
				// balanced ones.
				menuItems.Add("Recording", new ChannelEditMenuItem("Recording", "Outputs", subItems));

				// Mono
				channelDef = new VirtualChannelDefinition("Recording", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.Recording, 0f, -10f, channelGroups);
				channelDef.Description = "A system for recording mono audio with consumer-grade (unbalanced) inputs.";
				subItems.Add("Mono", new ChannelEditSubMenuItem("Mono", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts));

				// Stereo
				channelDef = new VirtualChannelDefinition("Recording", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.Recording, 0f, -10f, channelGroups);
				channelDef.Description = "A system for recording stereo audio with consumer-grade (unbalanced) inputs.";
				// Same halved MaxOuts count as the other stereo outputs.
				subItems.Add("Stereo", new ChannelEditSubMenuItem("Stereo", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts / 2));

				// Mono (Balanced)
				channelDef = new VirtualChannelDefinition("Recording", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.RecordingBalanced, 0f, 0f, channelGroups);
				channelDef.Description = "A system for recording mono audio with professional-grade (balanced) inputs.";
				subItems.Add("Mono (Balanced)", new ChannelEditSubMenuItem("Mono (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts));

				// Stereo (Balanced)
				channelDef = new VirtualChannelDefinition("Recording", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogOut }, SignalClass.Line, SignalInput.None, SignalOutput.RecordingBalanced, 0f, 0f, channelGroups);
				channelDef.Description = "A system for recording stereo audio with professional-grade (balanced) inputs.";
				// Last Add of the Outputs block. All four Recording sub-items sit in the
				// dictionary created for the Recording menu.
				subItems.Add("Stereo (Balanced)", new ChannelEditSubMenuItem("Stereo (Balanced)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxOuts / 2));
			}

			// Bidirectional block: five menus filed under Hybrids/Codecs, namely Headset Adapter,
			// the conference phone menu, Telephone, Video Codec and VoIP Interface. Apart from the
			// seven-channel codec unit, the definitions here list two physical channel types and
			// set both a SignalInput and a SignalOutput.
			if (bBidirectionals)
			{
				// Reset so none of the bidirectional definitions inherit the microphones group.
				channelGroups = null;
				/////////////////////////
				// Bidirectional Other //
				/////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Headset Adapter", new ChannelEditMenuItem("Headset Adapter", "Hybrids/Codecs", subItems));

				// Headset Adapter
				channelDef = new VirtualChannelDefinition("Headset Adapter", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Headset, SignalInput.Headset, SignalOutput.Headset, 40f, -30f, channelGroups);
				// The headset adapter passes the largest gain pair in the method, 40 for the first
				// float argument and -30 for the second. It is counted against MaxMics.
				channelDef.Description = "Desktop phone connected via the Dratavia Headset Interface Adapter.";
				subItems.Add("Headset Adapter", new ChannelEditSubMenuItem("Headset Adapter", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				/////////////////////////
				// Bidirectional Phone //
				/////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("SoundStation", new ChannelEditMenuItem("SoundStation", "Hybrids/Codecs", subItems));

				// SoundStation VTX 1000
				channelDef = new VirtualChannelDefinition("VTX 1000", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.VTX1000, SignalInput.VTX1000, SignalOutput.VTX1000, 10f, -10f, channelGroups);
				// This phone definition uses its own SignalClass, SignalInput and SignalOutput
				// members and passes gain arguments 10 and -10. It is also counted against
				// MaxMics.
				channelDef.Description = "A Dratavia SoundStation VTX 1000 wideband conferencing telephone with mono audio.";
				subItems.Add("SoundStation VTX 1000", new ChannelEditSubMenuItem("SoundStation VTX 1000", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				/////////////////////////
				// Bidirectional Phone //
				/////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Telephone", new ChannelEditMenuItem("Telephone", "Hybrids/Codecs", subItems));

				// Analog Telephone
				channelDef = new VirtualChannelDefinition("Phone", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogLocalPhoneCheck, PhysicalChannelType.AnalogTelecomPhoneCheck }, SignalClass.AnalogTelephone, SignalInput.Telephone, SignalOutput.Telephone, 0f, 0f, channelGroups);
				// The telephone lists AnalogLocalPhoneCheck and AnalogTelecomPhoneCheck instead of
				// Reserved plus AnalogOut, and passes 0 for both gain arguments.
				channelDef.Description = "A standard analog telephone line.";
				// Counted against MaxPhones, a separate property from the microphone count.
				subItems.Add("Analog", new ChannelEditSubMenuItem("Analog", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxPhones));

				/////////////////////////
				// Bidirectional Codec //
				/////////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Video Codec", new ChannelEditMenuItem("Video Codec", "Hybrids/Codecs", subItems));

				// Codec
				channelGroups = null;
				// A second list variable lets the output definitions of the unit take a group list
				// that is independent of the channelGroups passed to the input definitions.
				List<VirtualChannelGroupDefinition> codecOutputGroups = null;
				// Selecting this codec adds all seven definitions as one unit: four "In" channels
				// followed by three "Out" channels. The outputs use DigitalTDM and have
				// SignalInput.None, while the inputs have SignalOutput.None. Each output is passed
				// codecOutputGroups, which is null here, so the outputs get no group either.
				VirtualChannelDefinition[] bidirectionalCodecDefs = new VirtualChannelDefinition[]{
					new VirtualChannelDefinition("Codec Video Call", "In", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AVBus }, SignalClass.CLinkCodec, SignalInput.HDXCodecIn, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Codec Program", "In", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AVBus }, SignalClass.Line, SignalInput.HDXProgramIn, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Codec Voice Call", "In", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.AnalogPhoneTip }, SignalClass.AnalogTelephone, SignalInput.HDXPSTNIn, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Codec UI Audio", "In", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.AnalogPhoneTip }, SignalClass.LocalRoomOnly, SignalInput.HDXUIIn, SignalOutput.None, 0f, 0f, channelGroups),
					new VirtualChannelDefinition("Codec Line Mix", "Out", VirtualChannelType.Stereo, new PhysicalChannelType[] {PhysicalChannelType.DigitalTDM}, SignalClass.ProgramMixOnly, SignalInput.None, SignalOutput.HDXLineOut, 0f, 0f, codecOutputGroups),
					new VirtualChannelDefinition("Codec Voice Call Mix", "Out", VirtualChannelType.Mono, new PhysicalChannelType[] {PhysicalChannelType.DigitalTDM}, SignalClass.PhoneMixOnly, SignalInput.None, SignalOutput.HDXPSTNOut, 0f, 0f, codecOutputGroups),
					new VirtualChannelDefinition("Codec Stereo Mics", "Out", VirtualChannelType.Stereo, new PhysicalChannelType[] {PhysicalChannelType.DigitalTDM}, SignalClass.MicMixOnly, SignalInput.None, SignalOutput.HDXStereoMicsOut, 0f, 0f, codecOutputGroups),
				};
				// The seven definitions are described once, through element 0, the video call
				// input. The other six keep whatever description the constructor gives them.
				bidirectionalCodecDefs[0].Description = "A Dratavia HDX or RealPresence Group Series high-definition video conferencing system (codec) connected via ConferenceLink2.  Multiple input and output channels are created.  This codec is only compatible with C-series devices.";
				// The sub-item's name and key both come from Application.HDXCodecName. Its count
				// is MaxCLinkCodecs rather than MaxMics.
				ChannelEditSubMenuItem hdxCodecSubItem = new ChannelEditSubMenuItem(Application.HDXCodecName, bidirectionalCodecDefs, channelMgr.MaxCLinkCodecs);
				// This key shares the Video Codec dictionary with the six keys added below. If the
				// Application constant ever matched one of them, the later Add would throw.
				subItems.Add(Application.HDXCodecName, hdxCodecSubItem);


				// channelGroups is already null at this point, so this reset changes no value. The
				// codec and VoIP definitions that follow still receive null.
				channelGroups = null;
				// VSX 7000 Mono
				channelDef = new VirtualChannelDefinition("VSX 7000", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Codec, SignalInput.VSX7000, SignalOutput.VSX7000, 10f, -5f, channelGroups);
				// The first model-specific codec and the generic codec pass gain arguments 10 and
				// -5, while the second model-specific codec passes 0 and 0.
				channelDef.Description = "A Dratavia VSX 7000 video-conferencing system (codec) with mono audio.";
				subItems.Add("Dratavia VSX 7000 (Mono)", new ChannelEditSubMenuItem("Dratavia VSX 7000 (Mono)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// VSX 7000 Stereo
				channelDef = new VirtualChannelDefinition("VSX 7000", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Codec, SignalInput.VSX7000, SignalOutput.VSX7000, 10f, -5f, channelGroups);
				channelDef.Description = "A Dratavia VSX 7000 video-conferencing system (codec) with stereo audio.";
				// Stereo codec variants use MaxMics / 2, like stereo program audio, so 9 gives 4.
				subItems.Add("Dratavia VSX 7000 (Stereo)", new ChannelEditSubMenuItem("Dratavia VSX 7000 (Stereo)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics / 2));

				// VSX 8000 Mono
				channelDef = new VirtualChannelDefinition("VSX 8000", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Codec, SignalInput.VSX8000, SignalOutput.VSX8000, 0f, 0f, channelGroups);
				channelDef.Description = "A Dratavia VSX 8000 video-conferencing system (codec) with mono audio.";
				subItems.Add("Dratavia VSX 8000 (Mono)", new ChannelEditSubMenuItem("Dratavia VSX 8000 (Mono)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// VSX 8000 Stereo
				channelDef = new VirtualChannelDefinition("VSX 8000", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Codec, SignalInput.VSX8000, SignalOutput.VSX8000, 0f, 0f, channelGroups);
				channelDef.Description = "A Dratavia VSX 8000 video-conferencing system (codec) with stereo audio.";
				subItems.Add("Dratavia VSX 8000 (Stereo)", new ChannelEditSubMenuItem("Dratavia VSX 8000 (Stereo)", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics / 2));

				// Generic Codec Mono
				channelDef = new VirtualChannelDefinition("Codec", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Codec, SignalInput.Codec, SignalOutput.Codec, 10f, -5f, channelGroups);
				channelDef.Description = "A video-conferencing system (codec) with mono audio.";
				// The plain Mono and Stereo keys only need to be unique within the Video Codec
				// dictionary. Every menu has its own sub-item dictionary, which is why the same
				// keys can also appear under Program Audio and the output menus.
				subItems.Add("Mono", new ChannelEditSubMenuItem("Mono", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics));

				// Generic Codec Stereo
				channelDef = new VirtualChannelDefinition("Codec", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.Reserved, PhysicalChannelType.AnalogOut }, SignalClass.Codec, SignalInput.Codec, SignalOutput.Codec, 10f, -5f, channelGroups);
				channelDef.Description = "A video-conferencing system (codec) with stereo audio.";
				subItems.Add("Stereo", new ChannelEditSubMenuItem("Stereo", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxMics / 2));

				///////////////////////
				//Bidirectional Other//
				///////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				// VoIP gets its own menu in the same Hybrids/Codecs category as the previous four.
				menuItems.Add("VoIP Interface", new ChannelEditMenuItem("VoIP Interface", "Hybrids/Codecs", subItems));

				// VoIP
				channelDef = new VirtualChannelDefinition("VoIP", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.SipLocalCheck, PhysicalChannelType.SipTelecomCheck }, SignalClass.VoIP, SignalInput.SIP, SignalOutput.SIP, 0f, 0f, channelGroups);
				channelDef.Description = "A Voice-over-IP (VoIP) interface.";
				// VoIP lists SipLocalCheck and SipTelecomCheck, passes 0 for both gains, still
				// receives the null channelGroups, and is counted against MaxVoIP.
				subItems.Add("VoIP", new ChannelEditSubMenuItem("VoIP", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxVoIP));
			}

			// Submix block: one menu in the Submix category with mono and stereo mixes. Both
			// definitions use Submix as SignalClass, SignalInput, SignalOutput and physical
			// channel type, with zero gains.
			if (bSubmixes)
			{
				channelGroups = null;
				///////////////////////
				//   Submix Other    //
				///////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Submix", new ChannelEditMenuItem("Submix", "Submix", subItems));

				// Mono
				channelDef = new VirtualChannelDefinition("Mix", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.Submix }, SignalClass.Submix, SignalInput.Submix, SignalOutput.Submix, 0f, 0f, channelGroups);
				channelDef.Description = "An internal mono submix composed of any outputs from the matrix that can than be used as an input to the matrix.";
				subItems.Add("Mono", new ChannelEditSubMenuItem("Mono", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxSubmixes));

				// Stereo
				channelDef = new VirtualChannelDefinition("Mix", VirtualChannelType.Stereo, new PhysicalChannelType[] { PhysicalChannelType.Submix }, SignalClass.Submix, SignalInput.Submix, SignalOutput.Submix, 0f, 0f, channelGroups);
				channelDef.Description = "An internal stereo submix composed of any outputs from the matrix that can than be used as an input to the matrix.";
				// Stereo mixes use MaxSubmixes / 2, so 8 submixes allow 4 stereo entries and 7
				// allow 3.
				subItems.Add("Stereo", new ChannelEditSubMenuItem("Stereo", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxSubmixes / 2));
			}

			// Signal generator block: one menu in the Other category with a single input-only
			// definition.
			if (bSignalGenerator)
			{
				channelGroups = null;
				//////////////////////
				//Signal Generator Other//
				//////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Signal Generator", new ChannelEditMenuItem("Signal Generator", "Other", subItems));

				// Mono
				channelDef = new VirtualChannelDefinition("Sig Gen", VirtualChannelType.Mono, new PhysicalChannelType[] { PhysicalChannelType.SignalGenerator }, SignalClass.SignalGenerator, SignalInput.SignalGenerator, SignalOutput.None, -30f, 0f, channelGroups);
				// The generator passes SignalOutput.None and a first gain argument of -30, the
				// only negative first gain in the method.
				channelDef.Description = "An internal signal generator capable of producing a variety of diagnostic signals.";
				// The menu key and the sub-item key are both Signal Generator, which works because
				// they live in different dictionaries.
				subItems.Add("Signal Generator", new ChannelEditSubMenuItem("Signal Generator", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxSigGens));
			}

			// Remote and touch control blocks use the constructor overload without the two float
			// gain arguments, and VirtualChannelType.ControlSurface.
			if (bRemoteControls)
			{
				channelGroups = null;
				//////////////////////
				// Remote Controls //
				//////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Dratavia Remote Control", new ChannelEditMenuItem("Dratavia Remote Control", "IR Control", subItems));

				// IR Remote
				channelDef = new VirtualChannelDefinition("Dratavia IR Remote", VirtualChannelType.ControlSurface, new PhysicalChannelType[] { PhysicalChannelType.HDXRemote }, SignalClass.RemoteControl, SignalInput.HDXRemoteControl, SignalOutput.None, channelGroups);
				channelDef.Description = "A Dratavia HDX or RealPresence Group Series infrared remote control device that can be used with an external third-party infrared receiver to control a SoundStructure system including adjusting audio levels and mute, dialing a SoundStructure telephony interface, and more.";
				// Counted against MaxIRRemotes. The definition uses PhysicalChannelType.HDXRemote
				// and SignalInput.HDXRemoteControl, with no signal output.
				subItems.Add("Dratavia Remote Control", new ChannelEditSubMenuItem("Dratavia Remote Control", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxIRRemotes));
			}
			// This block runs before the two logic blocks even though its flag is tested last
			// above. The blocks are independent of each other, so their order only decides the
			// order of the Add calls.
			if (bTouchControls)
			{
				channelGroups = null;
				//////////////////////
				// Touch Controls //
				//////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Dratavia Touch Control", new ChannelEditMenuItem("Dratavia Touch Control", "Touch Control", subItems));

				// Touch Control
				channelDef = new VirtualChannelDefinition("Touch Control", VirtualChannelType.ControlSurface, new PhysicalChannelType[] { PhysicalChannelType.TouchControl }, SignalClass.TouchControl, SignalInput.TouchControl, SignalOutput.None, channelGroups);
				channelDef.Description = "A Dratavia Touch Control device that connects over Ethernet and can be used to control a SoundStructure system including adjusting audio levels and mute, dialing a SoundStructure telephony interface, and more.";
				// Counted against MaxTouchControls. The definition uses
				// PhysicalChannelType.TouchControl and SignalOutput.None.
				subItems.Add("Dratavia Touch Control", new ChannelEditSubMenuItem("Dratavia Touch Control", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxTouchControls));
			}

			// Logic inputs block: two menus, Digital Logic Input and Analog Logic Input, both
			// filed under the Logic Inputs category and built with the gainless constructor.
			if (bLogicInputs)
			{
				channelGroups = null;
				//////////////////////
				// Logic Inputs //
				//////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Digital Logic Input", new ChannelEditMenuItem("Digital Logic Input", "Logic Inputs", subItems));

				// Digital Logic Input
				channelDef = new VirtualChannelDefinition("Logic In", VirtualChannelType.LogicControlChannel, new PhysicalChannelType[] { PhysicalChannelType.LogicInput }, SignalClass.Logic, SignalInput.LogicDigitalInput, SignalOutput.None, channelGroups);
				channelDef.Description = "A logic input control signal to be used with a switch/contact closure that will either be open (1) or can be closed (0) when connected to ground.";
				// The single channel and the array below both use LogicDigitalInput and receive
				// the full MaxDigitalLogicInputs value. They differ only in VirtualChannelType:
				// LogicControlChannel versus LogicControlArray.
				subItems.Add("Digital Logic Input", new ChannelEditSubMenuItem("Digital Logic Input", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxDigitalLogicInputs));

				// Digital Logic Input Array
				channelDef = new VirtualChannelDefinition("Logic Array In", VirtualChannelType.LogicControlArray, new PhysicalChannelType[] { PhysicalChannelType.LogicInput }, SignalClass.Logic, SignalInput.LogicDigitalInput, SignalOutput.None, channelGroups);
				channelDef.Description = "An array of one or more logic input control signals that can be used with switch/contact closures that are either open (1) or closed (0) and the resulting binary number is interpreted as a numeric input.";
				// Added to the same Digital Logic Input dictionary as the single channel, before
				// subItems is reassigned for the analog menu.
				subItems.Add("Digital Logic Input Array", new ChannelEditSubMenuItem("Digital Logic Input Array", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxDigitalLogicInputs));

				//////////////////////
				// Logic Inputs (Analog) //
				//////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				// A new dictionary here keeps the analog logic input in its own menu instead of
				// the digital one.
				menuItems.Add("Analog Logic Input", new ChannelEditMenuItem("Analog Logic Input", "Logic Inputs", subItems));

				// Analog Logic Input
				channelDef = new VirtualChannelDefinition("Analog Logic In", VirtualChannelType.AnalogLogicControlChannel, new PhysicalChannelType[] { PhysicalChannelType.AnalogLogicInput }, SignalClass.Logic, SignalInput.LogicAnalogInput, SignalOutput.None, channelGroups);
				channelDef.Description = "An analog logic input control signal whose voltage is mapped to an integer value.";
				// Uses VirtualChannelType.AnalogLogicControlChannel,
				// PhysicalChannelType.AnalogLogicInput and its own count, MaxAnalogLogicInputs.
				subItems.Add("Analog Logic Input", new ChannelEditSubMenuItem("Analog Logic Input", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxAnalogLogicInputs));
			}

			// Logic outputs block: one menu in the Logic Outputs category with a single channel
			// and an array. Both use SignalInput.None and SignalOutput.LogicDigitalOutput.
			if (bLogicOutputs)
			{
				channelGroups = null;
				//////////////////////
				// Logic Outputs //
				//////////////////////
				subItems = new Dictionary<string, ChannelEditSubMenuItem>();
				menuItems.Add("Digital Logic Output", new ChannelEditMenuItem("Digital Logic Output", "Logic Outputs", subItems));

				// Digital Logic Output
				channelDef = new VirtualChannelDefinition("Logic Out", VirtualChannelType.LogicControlChannel, new PhysicalChannelType[] { PhysicalChannelType.LogicOutput }, SignalClass.Logic, SignalInput.None, SignalOutput.LogicDigitalOutput, channelGroups);
				channelDef.Description = "A logic output control signal whose on (1) or off (0) value indicates whether the logic output is connected to ground or not, respectively.";
				// Counted against MaxDigitalLogicOutputs.
				subItems.Add("Digital Logic Output", new ChannelEditSubMenuItem("Digital Logic Output", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxDigitalLogicOutputs));

				// Digital Logic Output Array
				channelDef = new VirtualChannelDefinition("Logic Array Out", VirtualChannelType.LogicControlArray, new PhysicalChannelType[] { PhysicalChannelType.LogicOutput }, SignalClass.Logic, SignalInput.None, SignalOutput.LogicDigitalOutput, channelGroups);
				channelDef.Description = "An array of one or more logic output control signals that maps a numeric input value into a binary representation using the logic output signals.";
				// The array receives the same full MaxDigitalLogicOutputs value as the single
				// channel above.
				subItems.Add("Digital Logic Output Array", new ChannelEditSubMenuItem("Digital Logic Output Array", new VirtualChannelDefinition[] { channelDef }, channelMgr.MaxDigitalLogicOutputs));
			}
			// The returned dictionary is never null. When no block ran, it is empty.
			return (menuItems);
		}
	}
}
