/*
 * Delegate type that passes a system name and an address string.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void DeviceDiscoveryAddToAddressBookEvent(string systemName, string address);
}
