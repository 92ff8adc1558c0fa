/*
 * Six channel kinds with values 0 to 5. The names on the last line alias Control (4) and
 * ControlArray (5), so they compare equal to those, and a switch can't list an alias beside its
 * original.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum VirtualChannelType
    {
        Mono,
        Stereo,
        Crossover,
        StereoCrossover,
        Control,
        ControlArray,
        LogicControlChannel = Control, AnalogLogicControlChannel = Control, ControlSurface = Control, LogicControlArray = ControlArray,
    }
}
