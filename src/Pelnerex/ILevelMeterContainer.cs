/*
 * Internal contract exposing a get-only list of LED meter controls; the list itself stays mutable.
 */
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    internal interface ILevelMeterContainer
    {
        List<Dratavia.BRABEVIO.LxControls.LxLEDMeter> LevelMeters
        {
            get;
        }
    }
}
