/*
 * Delegate type for value-changing events, taking a sender and EventArgs.
 */
using System;

namespace Dratavia.BRABEVIO.LxControls
{
    public delegate void ValueChangingEventHandler(object sender, EventArgs args);
}
