/*
 * Delegate type that passes a System.Drawing Graphics instance to the event's handlers.
 */
using System.Drawing;

namespace Dratavia.BRABEVIO.Controls
{
    public delegate void GetCustomClipEvt(Graphics g);
}
