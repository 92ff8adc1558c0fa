/*
 * Maps HDX remote buttons to explicit int codes; the codes are not contiguous from one button
 * group to the next.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum HDXRemoteButton : int
    {
        KeyPound = 0x0C,

        Preset = 0x1F,

        KeyDotAsterisk = 0x21,

        CallConnect = 0x25,
        CallDisconnect = 0x26,

        Key0 = 0x30,   // 48
        Key1 = 0x31,   // 49
        /// <summary>
        /// Key0 through Key9 are consecutive, from 0x30 to 0x39, so Key0 + 5 gives Key5.
        /// </summary>
        Key2 = 0x32,
        Key3 = 0x33,
        Key4 = 0x34,
        Key5 = 0x35,
        Key6 = 0x36,
        Key7 = 0x37,
        Key8 = 0x38,
        Key9 = 0x39,   // 57

        MuteMics = 0x3A,

        VolumeUp = 0x3B,
        VolumeDown = 0x3C
    }
}
