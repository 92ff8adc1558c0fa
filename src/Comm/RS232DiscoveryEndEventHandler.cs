/*
 * Delegate type that signals the end of RS232 discovery, with a flag saying whether it was
 * canceled.
 */
using System;

namespace Dratavia.BRABEVIO.Comm
{
    public delegate void RS232DiscoveryEndEventHandler(Boolean canceled);
}
