/*
 * Declares the enumerations shared across the namespace. They cover preset actions, logic options,
 * crosspoint gating, channel index scope, plugin card conversion, preset recording, config and
 * parameter reads, and signal classes, directions, inputs and outputs. They also cover
 * configuration sync direction and VoIP call, dial, line, function and UI states. Twenty of the
 * twenty-four start at zero, so a default value lands on their first member. SignalClass starts at
 * 1, and the VoIP call event, function and UI enums start at -1.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum LastPresetAction
    {
        None,
        Save,
        Run
    }

    public enum LogicInputOption
    {
        None,
        ToggleMicMute,
        ToggleAllMicsMute,
        PushToMute,
        PushToTalk,
    }

    public enum LogicOutputOption
    {
        None,
        ActivateOnMute,
        ActivateOnUnmute,
        ActivateOnGate,
    }

    /// <summary>
    /// Ungated is 0, so a gating value left at its default reads as Ungated.
    /// </summary>
    public enum MatrixCrosspointGating
    {
        Ungated = 0,
        Gated,
    };

    public enum MatrixCrosspointGatingType
    {
        Conferencing = 0,
        SoundReinforcement,
    };

    public enum PhysicalChannelIndexType
    {
        Local = 0,
        Global,
    };

    public enum PluginCardConversionResult
    {
        /// <summary>
        /// Success is 0, so a result that was never assigned reads as Success.
        /// </summary>
        Success = 0,

        Canceled,

        FirmwareUpdateRequired,
    };

    public enum PresetRecorderState
    {
        Stopped = 0,
        Recording,
        Paused
    }

    public enum ReadConfigInitOptions
    {
        RestoreCurrentSettings = 0,
        RestorePowerOnPreset
    }

    public enum ReadParameterOptions
    {
        All = 0,
        ExcludePowerOnToDefault
    }

    public enum ReadParameterTypes
    {
        All = 0,
        MinMaxOnly,
        AllButMinMax
    }

    public enum SignalClass
    {
        /// <summary>
        /// Members run from 1 to 20 with no zero, so default(SignalClass) and a cast from 0 give an
        /// unnamed value.
        /// </summary>
        MicrophoneWired = 1,
        MicrophoneWireless = 2,
        Codec = 3,
        Line = 4,
        AnalogTelephone = 5,
        VoIP = 6,
        InternalAmplifier = 7,
        ExternalAmplifier = 8,
        VTX1000 = 9,
        Headset = 10,
        CLinkCodec = 11,
        Submix = 12,
        SignalGenerator = 13,
        LocalRoomOnly = 14,
        MicMixOnly = 15,
        ProgramMixOnly = 16,
        PhoneMixOnly = 17,
        RemoteControl = 18,
        Logic = 19,
        TouchControl = 20,
    }

    public enum SignalDirection
    {
        Input = 0,
        Output,
        Submix,
    }

    /// <summary>
    /// Backed explicitly by int, which is already the default underlying type for an enum.
    /// </summary>
    public enum SignalInput : int
    {
        None = 0,
        Telephone,
        Program,
        ProgramBalanced,
        Codec,
        IP500,
        IP600,
        Cisco7900,
        VTX1000,
        
        /// <summary>
        /// Pinned to 13, which leaves 9 to 12 unused. The members from here to Onyx, plus SIP and
        /// Submix, then carry the same numbers as their namesakes in SignalOutput, e.g. SIP is 20
        /// and Submix is 21 in both.
        /// </summary>
        ViewstationFX = 13,
        VS4000,
        VSX7000,
        IPower9000,
        VSX8000,
        Onyx,
        HDXCodecIn,
        SIP,
        Submix,
        SignalGenerator,
        HDXProgramIn,
        HDXUIIn,
        HDXPSTNIn,
        HDXRemoteControl,
        LogicDigitalInput,
        LogicAnalogInput,
        /// <summary>
        /// Headset is 29 here but 26 in SignalOutput, so input and output members can't be matched
        /// by number in general.
        /// </summary>
        Headset,
        TouchControl,

        // leave some space for new endpoint inputs

        // mic inputs
        TableMicrophone = 2000,
        CeilingMicrophone,
        WirelessMicrophone,
        WirelessMicrophoneMicLevel,
        LecternMicrophone,
        
        CLinkTableMicrophone,
        CLinkCeilingMicrophone,
    }

    public enum SignalOutput
    {
        None = 0,
        Telephone,
        Loudspeaker,
        Assistive,
        Codec,
        IP500,
        IP600,
        Cisco7900,
        VTX1000,
        Recording,
        ExternalAmplifier,

        /// <summary>
        /// RecordingBalanced and AssistiveBalanced take 11 and 12, so the explicit 13 below follows
        /// with no gap, unlike in SignalInput.
        /// </summary>
        RecordingBalanced,
        AssistiveBalanced,

        ViewstationFX = 13,
        VS4000,
        VSX7000,
        IPower9000,
        VSX8000,
        Onyx,
        HDXStereoMicsOut,
        SIP,
        Submix,
        HDXMonoMicsOut,
        HDXLineOut,
        HDXPSTNOut,
        LogicDigitalOutput,
        Headset,
    }

    public enum SynchConfigDirection
    {
        /// <summary>
        /// Send is 0 and None is 2, so a zero-initialized direction reads as Send, not None.
        /// </summary>
        Send = 0,
        Receive,
        None,
    }

    public enum TriuneSignalType
    {
        None,
        CRMic,
        SRMic,
        Raw,
    }

    public enum VoipCallDirection
    {
        None = 0,
        To,
        From,
    }

    public enum VoipDialMode
    {
        Number = 0,
        URL
    }

    public enum VoipCallAppearanceState
    {
        /// <summary>
        /// Values are positional, so inserting a member shifts every later number; PreDialtone,
        /// last, is 17.
        /// </summary>
        Free = 0,
        Dialtone,
        Setup,
        Overlap,
        Proceeding,
        Ringback,
        Connected,
        Disconnected,
        PreOffering,
        Offering,
        NCASCallTransfer,
        NCASCallConference,
        NCASCallHold,
        NCASCallHeld,
        NCASCallConferenceHold,
        PVC,
        PreemptionInProgress,
        PreDialtone,
    }

    public enum VoipCallEventType
    {
        /// <summary>
        /// Empty is -1, which makes DigitKeypress 0 and therefore the default; Empty has to be
        /// assigned explicitly.
        /// </summary>
        Empty = -1,
        DigitKeypress,
        Ringing,
        EndRinging,
        Connected,
        Disconnected,
    }

    public enum VoipFunctionType
    {
        /// <summary>
        /// Empty is -1, so NewCall is 0 and an unassigned VoipFunctionType reads as NewCall.
        /// </summary>
        Empty = -1,
        NewCall,
        EndCall,
        Cancel,
        CancelSent,
        Dial,
        Send,
        Answer,
        Reject,
        RejectSent,
        Exit,
        Hold,
        Resume,
        Forward,
        ForwardSent,
        Transfer,
        TransferSent,
        Conference,
        ConferenceSent,
        Blind,
        BlindSent,
        Join,
        JoinSent,
        Split,
        SplitSent,
        More,
        URL,
        Number,
        DigitKeypress,
        Ignore,
        IgnoreSent,
        IgnoreAndNewCall,
    }

    public enum VoipLineState
    {
        /// <summary>
        /// Values are positional, from None at 0 to BlfBusy at 39.
        /// </summary>
        None = 0,
        Messages,
        DoNotDisturb,
        LineNotRegistered,
        LineRegistered,
        InConference,
        CallActive,
        CallOnHold,
        SharedLine,
        SpeedDialIndicator,
        ForwardAllCalls,
        AcdOnline,
        AcdOffline,
        AcdNotLoggedIn,
        AcdAvailable,
        RemoteActive,
        SecureRtp,
        RemoteHold,
        HdAudio,
        Offering,
        Proceed,
        DialTone,
        Held,
        Disconnect,
        FeatEnabled,
        FeatDisabled,
        ConferenceSecure,
        CmaPresenceAvailable,
        CmaPresenceBusy,
        CmaPresenceAvailableInACall,
        CmaPresenceUnavailable,
        CmaPresenceAway,
        CmaPresenceOffline,
        OcsAvailable,
        OcsAway,
        OcsBusy,
        OcsDoNotDisturb,
        OcsNoInfo,
        OcsOffline,
        BlfBusy
    }

    public enum VoipUIState
    {
        /// <summary>
        /// Invalid is -1 and Idle is 0, so a default VoipUIState is Idle, not Invalid.
        /// </summary>
        Invalid = -1,
        Idle,
        DialingOffHook,
        DialingOffHookDigitEntered,
        DialingOffHookURL,
        DialingOnHook,
        DialingOnHookURL,
        Proceeding,
        Active,
        ActiveMultipleCalls,
        ActiveMultipleCallsMore,
        Holding,
        HoldingMultipleCalls,
        HoldingMultipleCallsMore,
        IncomingRinging,
        IncomingRingingMore,
        IncomingForward,
        Transfer,
        TransferURL,
        TransferDialing,
        TransferRinging,
        TransferConsultative,
        TransferConsultativeHolding,
        TransferConsultativeMore,
        TransferConsultativeHoldingMore,
        TransferBlind,
        TransferBlindURL,
        Conference,
        ConferenceURL,
        ConferenceDialing,
        ConferenceRinging,
        ConferenceConnected,
        ConferenceConnectedMore,
        ConferenceActive,
        ConferenceHolding,
    }
}
