/*
 * Delegate type that reports the checked state of the network discovery option.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void DeviceDiscoveryNetworkCheckedEvent(bool isChecked);
}
