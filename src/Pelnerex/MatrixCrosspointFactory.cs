/*
 * Builds matrix crosspoint objects that link an input channel to an output channel. Each
 * crosspoint gets the matrix parameters that fit its channel types and, when asked, default mute
 * and gating settings. CreateCrosspoint looks both channel names up, picks a plain or group
 * crosspoint depending on whether each side is a single virtual channel or a group, and gathers
 * the distinct virtual and physical channel types on each side. Those type lists decide which
 * parameters become attributes. Then, for a single virtual input only, the input's signal class
 * picks a helper that may unmute, gate or set the gating type, and last the triune type is derived
 * from the gate attributes.
 */
using System;
using System.Collections.Generic;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Attribute = Dratavia.BRABEVIO.Data.Attribute;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Keeps no per-call state; its only field is the routing switch, so every caller of the shared
    /// instance sees the same setting.
    /// </summary>
    public class MatrixCrosspointFactory
    {
        /// <summary>
        /// Single shared instance; the constructor is private, so callers always reach the factory
        /// through this field.
        /// </summary>
        public static readonly MatrixCrosspointFactory Instance = new MatrixCrosspointFactory();

        /// <summary>
        /// When false, CreateCrosspoint still builds the crosspoint and its attributes and still
        /// derives the triune type, but skips the signal-class defaults such as unmuting and
        /// gating.
        /// </summary>
        private bool enableCrosspointRouting = true;
        #region Constructors
        private MatrixCrosspointFactory()
        {
        }
        #endregion

        #region Properties
        public bool EnableCrosspointRouting
        {
            get
            {
                return enableCrosspointRouting;
            }
            set
            {
                enableCrosspointRouting = value;
            }
        }

        #endregion



        #region Methods

        /// <summary>
        /// Same as the six-argument overload with generateCommand false. Any defaults are written
        /// straight into the attribute store as device values instead of going through the
        /// crosspoint's Mute, Gate and GateType properties.
        /// </summary>
        public MatrixCrosspoint CreateCrosspoint(IChannelManager chanMgr, MatrixDataSource dataSource, string inputChannel, string outputChannel, bool initCrosspoint)
        {
            return CreateCrosspoint(chanMgr, dataSource, inputChannel, outputChannel, initCrosspoint, false);
        }

        /// <summary>
        /// Returns null when the looked-up channels are not one of the four virtual channel /
        /// virtual channel group pairings. In that case the attribute and triune steps return at
        /// once and nothing is built. Only a pair of single VirtualChannels gets a plain
        /// MatrixCrosspoint; if either side is a group, the result is a MatrixGroupCrosspoint.
        /// </summary>
        public MatrixCrosspoint CreateCrosspoint(IChannelManager chanMgr, MatrixDataSource dataSource, string inputChannel, string outputChannel, bool initCrosspoint, bool generateCommand)
        {            
            MatrixCrosspoint crosspoint = null;            
            IChannel inChan = chanMgr.LookupChannel(inputChannel);
            IChannel outChan = chanMgr.LookupChannel(outputChannel);
            // Stay null when the matching side is a group. A null inVC later skips all routing
            // defaults, and a null outVC makes the helpers that take it leave the crosspoint
            // unchanged.
            VirtualChannel inVC = null;
            VirtualChannel outVC = null;

            // Distinct types found on each side. A single channel adds one entry; a group adds one
            // entry per distinct type among its members. The attribute matcher only needs some
            // overlap with these lists.
            List<VirtualChannelType> vcTypesIn = new List<VirtualChannelType>();
            List<VirtualChannelType> vcTypesOut = new List<VirtualChannelType>();

            List<PhysicalChannelType> pcTypesIn = new List<PhysicalChannelType>();
            List<PhysicalChannelType> pcTypesOut = new List<PhysicalChannelType>();

            if (inChan is VirtualChannel && outChan is VirtualChannel)
            {
                crosspoint = new MatrixCrosspoint(dataSource, inputChannel, outputChannel);
                inVC = inChan as VirtualChannel;
                outVC = outChan as VirtualChannel;

                vcTypesIn.Add(inVC.VirtualChannelType);
                pcTypesIn.Add(inVC.PhysicalChannelType);
                vcTypesOut.Add(outVC.VirtualChannelType);
                pcTypesOut.Add(outVC.PhysicalChannelType);
            }
            else if (inChan is VirtualChannelGroup && outChan is VirtualChannel)
            {
                crosspoint = new MatrixGroupCrosspoint(dataSource, inputChannel, outputChannel);
                VirtualChannelGroup vcgIn = inChan as VirtualChannelGroup;
                // The Contains checks keep each list free of duplicates. For example, a group of
                // three members that share one virtual type adds that type once.
                foreach (VirtualChannel vcIn in vcgIn.Channels)
                {
                    if (!vcTypesIn.Contains(vcIn.VirtualChannelType))
                        vcTypesIn.Add(vcIn.VirtualChannelType);
                    if (!pcTypesIn.Contains(vcIn.PhysicalChannelType))
                        pcTypesIn.Add(vcIn.PhysicalChannelType);
                }
                outVC = outChan as VirtualChannel;
                vcTypesOut.Add(outVC.VirtualChannelType);
                pcTypesOut.Add(outVC.PhysicalChannelType);
            }
            else if (inChan is VirtualChannel && outChan is VirtualChannelGroup)
            {
                crosspoint = new MatrixGroupCrosspoint(dataSource, inputChannel, outputChannel);
                VirtualChannelGroup vcgOut = outChan as VirtualChannelGroup;
                foreach (VirtualChannel vcOut in vcgOut.Channels)
                {
                    if (!vcTypesOut.Contains(vcOut.VirtualChannelType))
                        vcTypesOut.Add(vcOut.VirtualChannelType);
                    if (!pcTypesOut.Contains(vcOut.PhysicalChannelType))
                        pcTypesOut.Add(vcOut.PhysicalChannelType);
                }
                inVC = inChan as VirtualChannel;
                vcTypesIn.Add(inVC.VirtualChannelType);
                pcTypesIn.Add(inVC.PhysicalChannelType);
            }
            else if (inChan is VirtualChannelGroup && outChan is VirtualChannelGroup)
            {
                crosspoint = new MatrixGroupCrosspoint(dataSource, inputChannel, outputChannel);
                VirtualChannelGroup vcgIn = inChan as VirtualChannelGroup;
                VirtualChannelGroup vcgOut = outChan as VirtualChannelGroup;
                foreach (VirtualChannel vcIn in vcgIn.Channels)
                {
                    if (!vcTypesIn.Contains(vcIn.VirtualChannelType))
                        vcTypesIn.Add(vcIn.VirtualChannelType);
                    if (!pcTypesIn.Contains(vcIn.PhysicalChannelType))
                        pcTypesIn.Add(vcIn.PhysicalChannelType);
                }
                foreach (VirtualChannel vcOut in vcgOut.Channels)
                {
                    if (!vcTypesOut.Contains(vcOut.VirtualChannelType))
                        vcTypesOut.Add(vcOut.VirtualChannelType);
                    if (!pcTypesOut.Contains(vcOut.PhysicalChannelType))
                        pcTypesOut.Add(vcOut.PhysicalChannelType);
                }
            }
            
            // Called even when crosspoint is null, for example when the channels matched no
            // pairing; it returns at once in that case.
            CreateCrosspointAttributes(inputChannel, vcTypesIn, pcTypesIn, outputChannel, vcTypesOut, pcTypesOut, crosspoint);

            // Defaults apply only when the input is a single virtual channel; a group input gets
            // attributes but never routing defaults.
            if (inVC != null && crosspoint != null)
            {
                if (initCrosspoint && EnableCrosspointRouting)
                {
                    // The input's signal class picks the helper; unlisted classes fall to default
                    // and leave the crosspoint as the attribute step made it. The phone and codec
                    // helpers receive the raw channels and do their own type check, so a group
                    // output makes them return without change.
                    switch (inVC.SignalClass)
                    {
                        case SignalClass.MicrophoneWired:
                        case SignalClass.MicrophoneWireless:
                            CreateMicrophoneCrosspoint(inVC, outVC, crosspoint, generateCommand);
                            break;
                        case SignalClass.Line:
                            CreateProgramCrosspoint(inVC, outVC, crosspoint, generateCommand);
                            break;
                        case SignalClass.AnalogTelephone:
                        case SignalClass.VoIP:
                        case SignalClass.VTX1000:
                        case SignalClass.Headset:
                            CreatePhoneCrosspoint(inChan, outChan, crosspoint, generateCommand);
                            break;
                        case SignalClass.Codec:
                        case SignalClass.CLinkCodec:
                            CreateCodecCrosspoint(inChan, outChan, crosspoint, generateCommand);
                            break;
                        case SignalClass.LocalRoomOnly:
                            CreateLocalOnlyCrosspoint(inVC, outVC, crosspoint, generateCommand);
                            break;
                        default:
                            break;
                    }
                }
            }
            
            // Derives matrix_triune_type from the gate attributes after any defaults above have
            // been applied; returns at once for a null crosspoint.
            InitCrosspointAttributes(crosspoint);

            return crosspoint;
        }

        /// <summary>
        /// Adds one attribute per matrix parameter whose row and column type sets fit this
        /// crosspoint. It adds a min and a max attribute as well when the parameter has user
        /// limits. For example, a group input whose members have virtual types A and B fits a
        /// parameter whose row virtual types are {B}, because one overlap is enough on each of the
        /// four checks.
        /// </summary>
        private void CreateCrosspointAttributes(string channelIn, List<VirtualChannelType> vcTypesIn, List<PhysicalChannelType> pcTypesIn,
            string channelOut, List<VirtualChannelType> vcTypesOut, List<PhysicalChannelType> pcTypesOut, MatrixCrosspoint crosspoint)
        {
            if (crosspoint == null)
                return;

            // Parameters of any other channel type are skipped; only Matrix ones become crosspoint
            // attributes.
            foreach (SerendipityCommandParameter scp in SerendipityCommandParameters.Instance)
            {
                if (scp.ChannelType == SerendipityCommandChannelType.Matrix)
                {
                    bool rowTypeFound = false;
                    bool rowPhysTypeFound = false;
                    bool colTypeFound = false;
                    bool colPhysTypeFound = false;

                    foreach (VirtualChannelType vct in vcTypesIn)
                    {
                        if (scp.rowVCTypes.Contains(vct))
                        {
                            rowTypeFound = true;
                            break;
                        }
                    }
                    foreach (VirtualChannelType vct in vcTypesOut)
                    {
                        if (scp.colVCTypes.Contains(vct))
                        {
                            colTypeFound = true;
                            break;
                        }
                    }
                    foreach (PhysicalChannelType pct in pcTypesIn)
                    {
                        if (scp.rowPCTypes.Contains(pct))
                        {
                            rowPhysTypeFound = true;
                            break;
                        }
                    }
                    foreach (PhysicalChannelType pct in pcTypesOut)
                    {
                        if (scp.colPCTypes.Contains(pct))
                        {
                            colPhysTypeFound = true;
                            break;
                        }
                    }

                    // The nesting amounts to requiring all four flags: row and column virtual
                    // types and row and column physical types. If any one is missing, this
                    // parameter is dropped for this crosspoint.
                    if (rowTypeFound)
                    {
                        if (colTypeFound)
                        {
                                if (rowPhysTypeFound)
                                {
                                        if (colPhysTypeFound)
                                        {
                                                // The main attribute is keyed by the parameter name.
                                                // It carries a Set command addressed to the input
                                                // channel first and the output channel second, and
                                                // it starts with the parameter's default value.
                                                SerendipityCommand command = new SerendipityCommand();
                                                command.Action = SerendipityCommandAction.Set;
                                                command.CommandName = scp.Name;
                                                command.Channels.Add(channelIn);
                                                command.Channels.Add(channelOut);

                                                AttributeFlag flag = AttributeFlag.None;
                                                // Pelnerex-visibility parameters are kept only
                                                // locally: they are not serialized or sent, and they
                                                // are marked Linked.
                                                if (scp.Visibility == SerendipityCommandVisibility.Pelnerex)
                                                    flag |= AttributeFlag.DoNotSerialize | AttributeFlag.DoNotSend | AttributeFlag.Linked;

                                                // Read/write modes other than these two add no flag,
                                                // so such a parameter keeps only the visibility
                                                // flags, if any.
                                                switch (scp.ReadWriteMode)
                                                {
                                                    case SerendipityCommandReadWriteMode.WriteOnly:
                                                        flag |= AttributeFlag.WriteOnly;
                                                        break;
                                                    case SerendipityCommandReadWriteMode.ReadOnly:
                                                        flag |= AttributeFlag.ReadOnly;
                                                        break;
                                                }
                                                IAttribute attribute = new Attribute(scp.Name, command, AttributeValueUtility.CreateAttributeValue(scp.DefaultValue), flag);
                                                crosspoint.AttributeStore.AddAttribute(attribute);

                                                // The limit attributes are keyed by the command's
                                                // AttributeString, not the bare name, so they sit
                                                // beside the main attribute under their own keys.
                                                // They are created without flags.
                                                if (scp.HasUserLimits)
                                                {
                                                    command = new SerendipityCommand();
                                                    command.Action = SerendipityCommandAction.Set;
                                                    command.CommandName = scp.Name;
                                                    command.Limit = SerendipityCommandLimit.Min;
                                                    command.Channels.Add(channelIn);
                                                    command.Channels.Add(channelOut);
                                                    // The Min attribute starts at UserLimits.Minimum;
                                                    // the Max attribute below mirrors it with
                                                    // UserLimits.Maximum.
                                                    attribute = new Attribute(command.AttributeString, command, AttributeValueUtility.CreateAttributeValue(scp.UserLimits.Minimum));
                                                    crosspoint.AttributeStore.AddAttribute(attribute);

                                                    command = new SerendipityCommand();
                                                    command.Action = SerendipityCommandAction.Set;
                                                    command.CommandName = scp.Name;
                                                    command.Limit = SerendipityCommandLimit.Max;
                                                    command.Channels.Add(channelIn);
                                                    command.Channels.Add(channelOut);
                                                    attribute = new Attribute(command.AttributeString, command, AttributeValueUtility.CreateAttributeValue(scp.UserLimits.Maximum));
                                                    crosspoint.AttributeStore.AddAttribute(attribute);
                                                }
                                        }
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the store has a matrix_triune_type attribute, and then expects
        /// matrix_gate to hold a bool. Gate off sets none. Gate on sets cr_gating for gate type
        /// conf, sr_gating for gate type sr, and sr_gating when there is no gate-type attribute at
        /// all. Any other gate-type value leaves the triune type as it was; for example,
        /// matrix_gate true with matrix_gate_type sr yields sr_gating.
        /// </summary>
        void InitCrosspointAttributes(MatrixCrosspoint crosspoint)
        {
            if (crosspoint == null)
                return;

            IAttributeStore store = crosspoint.AttributeStore;
            if (store["matrix_triune_type"] != null)
            {
                if ((bool)store.GetValue("matrix_gate"))
                {
                    if (store["matrix_gate_type"] != null)
                    {
                        switch ((string)store.GetValue("matrix_gate_type"))
                        {
                            case "conf":
                                store.SetValue("matrix_triune_type", "cr_gating");
                                break;
                            case "sr":
                                store.SetValue("matrix_triune_type", "sr_gating");
                                break;
                        }
                    }
                    else
                    {
                        store.SetValue("matrix_triune_type", "sr_gating");
                    }
                }
                else
                {
                    store.SetValue("matrix_triune_type", "none");
                }
            }
        }

        /// <summary>
        /// A microphone input into any listed output class is unmuted, gated and given conferencing
        /// gating, in that order. Unlike the other helpers it does no complement check. Other
        /// output classes, and a null output from a group, get nothing.
        /// </summary>
        private void CreateMicrophoneCrosspoint(VirtualChannel vcIn, VirtualChannel vcOut, MatrixCrosspoint crosspoint, bool generateCommand)
        {
            if (vcOut != null)
            {
                switch (vcOut.SignalClass)
                {
                    case SignalClass.Codec:
                    case SignalClass.Line:
                    case SignalClass.AnalogTelephone:
                    case SignalClass.VoIP:
                    case SignalClass.VTX1000:
                    case SignalClass.Headset:
                    case SignalClass.CLinkCodec:
                    case SignalClass.MicMixOnly:
                        Unmute(crosspoint, generateCommand);
                        SetGated(crosspoint, generateCommand);
                        SetConferencingGating(crosspoint, generateCommand);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Line input defaults: the mix-only outputs Submix, MicMixOnly and PhoneMixOnly stay as
        /// created. Every other output class is unmuted unless it is the input's complement.
        /// </summary>
        private void CreateProgramCrosspoint(VirtualChannel vcIn, VirtualChannel vcOut, MatrixCrosspoint crosspoint, bool generateCommand)
        {
            if (vcOut != null)
            {
                switch (vcOut.SignalClass)
                {
                    case SignalClass.Submix:
                    case SignalClass.MicMixOnly:
                    case SignalClass.PhoneMixOnly:
                        break;
                    default:
                        if (IsNotComplement(vcIn, vcOut))
                            Unmute(crosspoint, generateCommand);
                        break;
                }
            }
        }

        #region Codec

        /// <summary>
        /// Returns without change unless both sides are single virtual channels. Since
        /// CreateCrosspoint calls it only with a virtual input, in practice this skips a group
        /// output.
        /// </summary>
        private void CreateCodecCrosspoint(IChannel inChan, IChannel outChan, MatrixCrosspoint crosspoint, bool generateCommand)
        {
            VirtualChannel vcIn = null;
            VirtualChannel vcOut = null;

            if (inChan is VirtualChannel && outChan is VirtualChannel)
            {
                vcIn = inChan as VirtualChannel;
                vcOut = outChan as VirtualChannel;
            }
            else
            {
                return;
            }

            if (vcOut != null)
            {
                // Listed outputs are unmuted unless they are the input's complement; any other
                // output class is left alone.
                switch (vcOut.SignalClass)
                {
                    case SignalClass.Codec:
                    case SignalClass.Line:
                    case SignalClass.AnalogTelephone:
                    case SignalClass.VoIP:
                    case SignalClass.InternalAmplifier:
                    case SignalClass.ExternalAmplifier:
                    case SignalClass.VTX1000:
                    case SignalClass.Headset:
                    case SignalClass.CLinkCodec:
                    case SignalClass.ProgramMixOnly:
                        if (IsNotComplement(vcIn, vcOut))
                            Unmute(crosspoint, generateCommand);
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Telephone

        /// <summary>
        /// Same guard as the codec helper: both channels must be single virtual channels, or
        /// nothing changes.
        /// </summary>
        private void CreatePhoneCrosspoint(IChannel inChan, IChannel outChan, MatrixCrosspoint crosspoint, bool generateCommand)
        {
            VirtualChannel vcIn = null;
            VirtualChannel vcOut = null;

            if (inChan is VirtualChannel && outChan is VirtualChannel)
            {
                vcIn = inChan as VirtualChannel;
                vcOut = outChan as VirtualChannel;
            }
            else
            {
                return;
            }

            if (vcOut != null)
            {
                // All three case groups take the same action, unmuting unless the output is the
                // input's complement; unlisted output classes stay as created.
                switch (vcOut.SignalClass)
                {
                    case SignalClass.Line:
                    case SignalClass.InternalAmplifier:
                    case SignalClass.ExternalAmplifier:
                        if (IsNotComplement(vcIn, vcOut))
                            Unmute(crosspoint, generateCommand);
                        break;
                    case SignalClass.AnalogTelephone:
                    case SignalClass.VoIP:
                    case SignalClass.VTX1000:
                    case SignalClass.Headset:
                    case SignalClass.PhoneMixOnly:
                        if (IsNotComplement(vcIn, vcOut))
                            Unmute(crosspoint, generateCommand);
                        break;
                    case SignalClass.Codec:
                    case SignalClass.CLinkCodec:
                        if (IsNotComplement(vcIn, vcOut))
                            Unmute(crosspoint, generateCommand);
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion



        /// <summary>
        /// A local-room-only input is unmuted only toward internal or external amplifiers, and
        /// never toward its complement.
        /// </summary>
        private void CreateLocalOnlyCrosspoint(VirtualChannel vcIn, VirtualChannel vcOut, MatrixCrosspoint crosspoint, bool generateCommand)
        {
            if (vcOut != null)
            {
                switch (vcOut.SignalClass)
                {
                    case SignalClass.InternalAmplifier:
                    case SignalClass.ExternalAmplifier:
                        if (IsNotComplement(vcIn, vcOut))
                            Unmute(crosspoint, generateCommand);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// With generateCommand, the change goes through the crosspoint's Mute property, and only
        /// if the crosspoint reports HasMute. Without it, false is written into the store with
        /// SetDeviceValue, with no such check.
        /// </summary>
        private void Unmute(MatrixCrosspoint crosspoint, bool generateCommand)
        {
            if (generateCommand)
            {
                if (crosspoint.HasMute)
                {
                    crosspoint.Mute = false;
                }
            }
            else
            {
                crosspoint.AttributeStore.SetDeviceValue("matrix_mute", false);
            }
        }

        /// <summary>
        /// Same split as Unmute: the Gate property is set only when HasGate is true; otherwise
        /// matrix_gate is written as a device value.
        /// </summary>
        private void SetGated(MatrixCrosspoint crosspoint, bool generateCommand)
        {
            if (generateCommand)
            {
                if (crosspoint.HasGate)
                {
                    crosspoint.Gate = MatrixCrosspointGating.Gated;
                }
            }
            else
            {
                crosspoint.AttributeStore.SetDeviceValue("matrix_gate", true);
            }
        }

        /// <summary>
        /// Same split again: GateType is set only when HasGateType is true; otherwise
        /// matrix_gate_type is written as conf.
        /// </summary>
        private void SetConferencingGating(MatrixCrosspoint crosspoint, bool generateCommand)
        {
            if (generateCommand)
            {
                if (crosspoint.HasGateType)
                {
                    crosspoint.GateType = MatrixCrosspointGatingType.Conferencing;
                }
            }
            else
            {
                crosspoint.AttributeStore.SetDeviceValue("matrix_gate_type", "conf");
            }
        }
        /// <summary>
        /// Returns false when the output is paired with the input, which keeps that crosspoint
        /// muted. If the output names a complement, only an exact name match counts and the
        /// composite device is not checked. Only when the complement name is empty does a shared,
        /// non-empty composite device count as a pair. For example, complement Mic1 with input Mic1
        /// gives false, while complement Mic2 with input Mic1 gives true even if both share a
        /// composite device.
        /// </summary>
        private bool IsNotComplement(VirtualChannel vcIn, VirtualChannel vcOut)
        {
            if (vcOut.ComplementName != String.Empty)
            {
                if (vcOut.ComplementName.Equals(vcIn.Name))
                    return false;
            }
            else if (vcOut.CompositeDevice != String.Empty && vcOut.CompositeDevice.Equals(vcIn.CompositeDevice))
                return false;

            return true;
        }
            
        #endregion
    }
}
