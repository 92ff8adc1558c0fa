/*
 * Delegate type that receives a DiscoveredDevice reported by device discovery.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public delegate void DeviceDiscoveredEventHandler(DiscoveredDevice device);
}
