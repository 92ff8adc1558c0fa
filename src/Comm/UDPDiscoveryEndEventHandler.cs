/*
 * Delegate type that signals the end of UDP discovery, with a flag saying whether it was canceled.
 */
using System;

namespace Dratavia.BRABEVIO.Comm
{
    public delegate void UDPDiscoveryEndEventHandler(Boolean canceled);
}
