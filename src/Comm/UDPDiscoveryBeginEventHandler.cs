/*
 * Delegate type that signals the start of UDP discovery and passes an IPAddress.
 */
using System.Net;

namespace Dratavia.BRABEVIO.Comm
{
    public delegate void UDPDiscoveryBeginEventHandler(IPAddress ipAddress);
}
