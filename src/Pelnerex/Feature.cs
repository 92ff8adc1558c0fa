/*
 * Numbers optional features from 1 to 10; because no member is zero, default(Feature) is 0, which
 * matches no named feature.
 */
using System.Diagnostics.CodeAnalysis;
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum Feature
    {
        LastRunPreset = 1,
        InterfaceMACLookup = 2,
        Events = 3,
        SerialControlMode = 4,
        PeakMeterHold = 5,
        TouchControl = 6,
        VoIPInterface = 7,
        DeviceOrPluginMatch = 8,
        Authentication = 9,
        SmartPairing = 10
    }
}
