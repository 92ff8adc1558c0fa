/*
 * Delegate type that signals the start of RS232 discovery and passes the serial port name.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public delegate void RS232DiscoveryBeginEventHandler(string portName);
}
