/*
 * Long-backed flags that choose which channel categories to display; each member is a single bit,
 * so members can be combined with OR.
 */
using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
    [Flags]
    public enum ChannelDisplayFlags : long
    {
        None = 0 << 0,
        Groups = 1 << 0,
        Inputs = 1 << 2,
        Outputs = 1 << 3,
        Submix = 1 << 4,
        LogicInputs = 1 << 5,
        LogicOutputs = 1 << 6,
        RemoteControls = 1 << 7,
        TouchControls = 1 << 8,
    }
}
