/*
 * Address book flags; the implicit values give None 0, Locked 1 and ShowSelectButton 2.
 */
using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
    [Flags]
    public enum AddressBookInitFlags
    {
        None,
        Locked,
        ShowSelectButton,
        ShowCancelButton = 4
    }
}
