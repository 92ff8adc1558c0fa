/*
 * Delegate type for value-changed events, taking a sender and EventArgs.
 */
using System;

namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void ValueChangedEventHandler(object sender, EventArgs args);
}
