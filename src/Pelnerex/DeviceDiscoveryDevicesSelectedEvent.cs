/*
 * Delegate type that passes an array of the DiscoveredDevice entries that were selected.
 */
using Dratavia.BRABEVIO.Comm;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void DeviceDiscoveryDevicesSelectedEvent(DiscoveredDevice[] devices);
}
