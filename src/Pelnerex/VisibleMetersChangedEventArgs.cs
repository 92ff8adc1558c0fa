using System;
using System.Collections.Generic;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The meters of a panel grid that can be seen now.
    /// </summary>
    public class VisibleMetersChangedEventArgs : EventArgs
    {
        public VisibleMetersChangedEventArgs(List<LxLEDMeter> meterSet)
        {
            MeterSet = meterSet;
        }

        public List<LxLEDMeter> MeterSet { get; }
    }
}
