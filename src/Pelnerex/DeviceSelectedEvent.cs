/*
 * Delegate type that passes the SerendipityDeviceDescription of the chosen device.
 */
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public delegate void DeviceSelectedEvent(SerendipityDeviceDescription description);
}
