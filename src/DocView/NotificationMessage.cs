/*
 * Enumerates the message codes carried by INotification and passed to the SendNotify methods of
 * documents and views, grouped under headings by area. Every member has an explicit value, and the
 * values run without gaps or duplicates from 0 to 173 in declaration order. This keeps the numbers
 * fixed if members are moved, and a new member takes 174. Any arguments travel separately in the
 * object array, so their shape is agreed between sender and handler and is not enforced here.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.DocView
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Void")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "String")]
    public enum NotificationMessage
    {
        /// <summary>
        /// Noop is 0, so a default-initialized or unset NotificationMessage reads as Noop.
        /// </summary>
        Noop = 0,

        // WinMain
        SystemMessage = 1,

        // SmartTreeView
        TreeNodeSelect = 2,
        TreeNodeSelected = 3,
        /// <summary>
        /// The load and save progress codes are 4 and 5; any progress value has to travel in
        /// Parameters, because the enum carries none.
        /// </summary>
        DocumentLoadProgress = 4,
        DocumentSaveProgress = 5,

        // Configuration
        DeviceConfigurationChanged = 6,
        DeviceInfoPollingEnable = 7,
        DeviceReboot = 8,
        DeviceQueryCompactChannels = 9,

        // Device
        DeviceStatusChanged = 10,
        /// <summary>
        /// Both device codes, 10 and 11, sit outside the Configuration block of 6 to 9 despite the
        /// similar subject.
        /// </summary>
        DeviceNetworkSettingsChangedOnConnectedDevice = 11,

        // Discovery
        DiscoveryUDPSetNetwork = 12,
        /// <summary>
        /// The discovery codes form one contiguous block from 12 to 27, so adding one inside the
        /// block would shift nothing only if it is appended after 173.
        /// </summary>
        DiscoveryRS232SetPortName = 13,
        DiscoverySendBeacon = 14,
        DiscoveryCancel = 15,
        DiscoveryUDPStarted = 16,
        DiscoveryRS232Started = 17,
        DiscoveryUDPFoundDevice = 18,
        DiscoveryRS232FoundDevice = 19,
        DiscoveryUDPFinished = 20,
        DiscoveryRS232Finished = 21,
        DiscoveryEnableSendConfig = 22,
        DiscoveryEnableReceiveConfig = 23,
        DiscoveryEnableNetwork = 24, // no parameters
        DiscoveryEnableSerial = 25,  // no parameters
        DiscoveryShowAddressBook = 26,
        /// <summary>
        /// ConnectToDevices, at 27, closes the discovery block; the channel codes begin at 28.
        /// </summary>
        ConnectToDevices = 27,

        // Channel
        ChannelAdded = 28,
        /// <summary>
        /// The channel codes occupy 28 to 36.
        /// </summary>
        ChannelRenamed = 29,
        ChannelRemoved = 30,
        ChannelHDXCodecRemoved = 31,
        ChannelBindToView = 32,
        ChannelError = 33,
        ChannelMicSourceTypeChanged = 34,
        ChannelMicSourceIndexChanged = 35,
        ChannelRenameFailedChannelExists = 36,

        // Group
        ChannelGroupAdded = 37,
        /// <summary>
        /// The group codes occupy 37 to 43; ChannelsViewRefresh, at 43, falls inside this block
        /// numerically.
        /// </summary>
        ChannelGroupRenamed = 38,
        ChannelGroupRemoved = 39,
        ChannelGroupAddedChannel = 40,
        ChannelGroupRemovedChannel = 41,
        ChannelGroupError = 42,
        ChannelsViewRefresh = 43,

        // Matrix
        MatrixSelectedCell = 44,
        /// <summary>
        /// The matrix codes occupy 44 to 47.
        /// </summary>
        MatrixEditCells = 45,
        MatrixInvalidate = 46,
        MatrixHideMutedCrosspoints = 47,

        // EQ
        EQGraphInvalidate = 48,

        // AppSplash
        SplashProgress = 49,

        // AppView
        AppViewLoaded = 50,


		//AutomixerGroup
		AutomixerGroupChannelAdded = 51,
		/// <summary>
		/// Sits next to 51 and before AutomixerGroupSelected at 53, which falls under a separate
		/// heading.
		/// </summary>
		AutomixerGroupChannelRemoved = 52,

        // Device
        AutomixerGroupSelected = 53,

        // Send File
        FileSendStart = 54,
        /// <summary>
        /// The send-file codes occupy 54 to 59 in the order Start, PreProgress, Progress,
        /// PostProgress, Done, Abort.
        /// </summary>
        FileSendPreProgress = 55,
        FileSendProgress = 56,
        FileSendPostProgress = 57,
        FileSendDone = 58,
        FileSendAbort = 59,

        // Receive File
        FileReceiveStart = 60,
        /// <summary>
        /// The receive-file codes occupy 60 to 68; the config-parsing codes, 65 to 67, fall between
        /// Done at 64 and Abort at 68, so Abort is not Done plus one as it is for sending.
        /// </summary>
        FileReceivePreProgress = 61,
        FileReceiveProgress = 62,
        FileReceivePostProgress = 63,
        FileReceiveDone = 64,
        FileReceiveConfigParsingProgress = 65,
        FileReceiveConfigParsingDone = 66,
        FileReceiveConfigParsingAbort = 67,
        FileReceiveAbort = 68,

        // File Transfer
        FileTransferSetObjectName = 69,
        /// <summary>
        /// The file-transfer UI codes occupy 69 to 74.
        /// </summary>
        FileTransferSetStatusCaption = 70,
        FileTransferSetWindowCaption = 71,
        FileTransferSetProgressBar = 72,
        FileTransferSetTimeout = 73,
        FileTransferSetTimeoutMessage = 74,

        // Comm Port
        CommPortError = 75,

        // CommPort->CommStatus
        CommPortSendOnline = 76,
        /// <summary>
        /// These four follow the same order as the first four CommPortCommandType members, but
        /// their values are offset by 76, so for example CommPortSendOffline is 77 against
        /// SendOffline at 1.
        /// </summary>
        CommPortSendOffline = 77,
        CommPortReceiveOnline = 78,
        CommPortReceiveOffline = 79,

        // Meters
        MetersGlobalEnable = 80,
        /// <summary>
        /// The meter codes occupy 80 to 84.
        /// </summary>
        MetersGlobalPeakEnable = 81,
        MetersEnableAfterFileTransfer = 82,
        MetersUpdated = 83,
        MetersInvokeUpdate = 84,

        // Project
        ProjectOpen = 85,
        /// <summary>
        /// The project codes occupy 85 to 89; the save codes follow at 90 to 93, and ProjectCreated
        /// comes after them at 94.
        /// </summary>
        ProjectOpened = 86,
        ProjectOpenError = 87,
        ProjectCloseRequest = 88,
        ProjectClose = 89,

        // Project->Save
        ProjectSaveQuery = 90,
        ProjectSave = 91,
        ProjectSaveAs = 92,
        ProjectSaveError = 93,

        ProjectCreated = 94,

        // Project->Online
        DeviceChainOnlineStatus = 95,
        /// <summary>
        /// The device-chain codes occupy 95 to 102.
        /// </summary>
        DeviceChainProjectClose = 96,
        DeviceChainSelectNode = 97,
        DeviceChainBindToView = 98,
        DeviceChainMismatchedDevices = 99,
        DeviceChainConvertProject = 100,
        DeviceChainConvertPlugins = 101,
        DeviceChainLoaded = 102,

        // Project->Shutdown
        ShutdownRequest = 103,
        /// <summary>
        /// The shutdown codes occupy 103 to 106.
        /// </summary>
        ShutdownCancel = 104,
        ShutdownCanceled = 105,
        ShutdownFinalized = 106,

        // Configuration
        TelephonyInfoPollingEnable = 107,

        // Preset
        PresetRun = 108,
        /// <summary>
        /// The preset block is the largest, 23 codes from 108 to 130.
        /// </summary>
        PresetRunning = 109,
        PresetSaveFull = 110,
        PresetSavePartial = 111,
        PresetRemove = 112,
        PresetRename = 113,
        PresetRenamed = 114,
        PresetSendStart = 115,
        PresetSendDone = 116,
        PresetSaved = 117, // invoked for normal and powerOn presets
        PresetPowerOnChanged = 118,
        PresetPowerOnUpdated = 119,
        PresetAskForPowerOn = 120,
        PresetContentsUpdating = 121,
        PresetContentsUpdated = 122,
        PresetProjectCloseRequest = 123,
        PresetShutdownRequest = 124,
        PresetProjectSave = 125,
        PresetSelectionSetPowerOn = 126,
        PresetSelectionCreateNewPreset = 127,
        PresetSelectionInitiallySelectedPreset = 128,
        PresetCreated = 129,
        PresetDisplayContents = 130,

        // Preset Recorder
        PresetRecorderSelectPreset = 131,
        /// <summary>
        /// The preset recorder codes occupy 131 to 141.
        /// </summary>
        PresetRecorderStart = 132,
        PresetRecorderPause = 133,
        PresetRecorderSavePreset = 134,
        PresetRecorderSavedPreset = 135,
        PresetRecorderCancel = 136,
        PresetRecorderLastCommand = 137,
        PresetRecorderCommandCount = 138,
        PresetRecorderStoreOnlyFinalParameterValues = 139,
        PresetRecorderUndoCommand = 140,
        PresetRecorderRedoCommand = 141,

        // Preset Name
        NamePresetInitialName = 142,
        NamePresetAppendPreset = 143,

        // Save Current Settings
        SaveCurrentSettingsShowSelectPreset = 144,
        SaveCurrentSettingsPresetName = 145,
        SaveCurrentSettingsShowDiscardChanges = 146,

        // Firmware Transfer
        FirmwareStartUpdate = 147,
        /// <summary>
        /// The firmware codes are 147 and 148.
        /// </summary>
        FirmwareQuerySaveSettingsBeforeUpdate = 148,

        // Log
        LogReceiveStart = 149,
        LogViewShow = 150,
        LogContentsShow = 151,

        //AddressBook
        AddressBookCustomPathEnable = 152,
        /// <summary>
        /// The address-book codes occupy 152 to 156.
        /// </summary>
        AddressBookCustomPathChanged = 153,
        AddressBookInitFlags = 154,
        AddressBookCreateEntry = 155, // Can come from multiple locations - Device Discovery, TopComm, defaults for roomcount == 1, new account
        AddressBookInitEdit = 156,    // Is a result of double click on treenode

        //AddEvents
        AddEventsEditEvent = 157,
        /// <summary>
        /// The event codes occupy 157 to 166.
        /// </summary>
        AddEventsCopyToNewEvent = 158,
        EventAdded = 159, // Add an event from the OA1000ProjectPage
        EventFirstAdded = 160,
        EventRenamed = 161,
        EventRemoved = 162,
        EventSourceChanged = 163,
        EventTriggerChanged = 164,
        EventActionChanged = 165,
        EventEnableChanged = 166,


        //Generic MessageBox
        ShowNonModalMessageBox = 167,

        // VoipInterface
        VoipInterfaceStatusChanged = 168,

        // App->Plugins->Upgrade
        UpgradePluginWizardShowChannelSelectionPage = 169,
        /// <summary>
        /// The upgrade wizard codes occupy 169 to 171.
        /// </summary>
        UpgradePluginWizardUpdateChannelCounts = 170,
        UpgradePluginWizardFinishOffline = 171,         // Pretends to be online!

        // InstantDesigner
        InstantDesignerFinalizeConfiguration = 172,

        // Authentication
        AuthenticatedChanged = 173
    }
}
