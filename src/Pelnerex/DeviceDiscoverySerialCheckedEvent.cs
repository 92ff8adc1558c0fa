/*
 * Delegate type that reports the checked state of the serial discovery option.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void DeviceDiscoverySerialCheckedEvent(bool isChecked);
}
