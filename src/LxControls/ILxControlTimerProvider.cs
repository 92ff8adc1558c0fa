/*
 * Exposes a timer's interval and enabled state, and lets clients add or remove EventHandler
 * callbacks.
 */
using System;

namespace Dratavia.BRABEVIO.LxControls
{
    public interface ILxControlTimerProvider
    {
        int TimerInterval { get; }
        bool TimerEnabled { get; }
        void AddTimerCallback(EventHandler callback);
        void RemoveTimerCallback(EventHandler callback);
    }
}
