/*
 * Bit flags for initializing three wizard pages; each member is one bit, so members combine with
 * OR, e.g. Inputs | Outputs is 0x0005.
 */
using System;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    [Flags]
    public enum ChannelSelectionPageInitFlags
    {
        None = 0x0000,
        CheckDeviceChannels = 0x0001,
        ConvertPlugins = 0x0002,
    }

    [Flags]
    public enum DevicesPageInitFlags
    {
        None = 0x0000,
        CheckDeviceChannels = 0x0001,

        ManuallySelectDevices = 0x0002,
        DisableDeviceSelection = 0x0004,
        /// <summary>
        /// Bits are declared out of order, with 0x0008, 0x0010 and 0x0080 below, so the next free
        /// bit is 0x0100.
        /// </summary>
        HideDeviceSelection = 0x0020,
        EnableOnlyPluginSelection = 0x0040,

        ShowSignalGeneratorCount = 0x0008,
        ShowSubmixCount = 0x0010,
        ShowLogicCount = 0x0080,
    }

    [Flags]
    public enum SignalsPageInitFlags
    {
        /// <summary>
        /// No member is zero and bit 0x0002 is unused, so the default value has no name.
        /// </summary>
        Inputs = 0x0001,
        Outputs = 0x0004,
        Bidirectionals = 0x0008,
        Submixes = 0x0010,
        SignalGenerator = 0x0020,
        CheckForNoSignals = 0x0040,
        CheckForCodecs = 0x0080,
        CheckForAmps = 0x0100,
        CheckForMics = 0x0200,
        RemoteControls = 0x0400,
        LogicInputs = 0x0800,
        LogicOutputs = 0x1000,
        TouchControls = 0x2000,
    }
}
