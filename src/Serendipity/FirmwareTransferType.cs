/*
 * Internal int-backed firmware transfer kinds: Bootloader 0, Kernel 1, Rootfs 2.
 */
namespace Dratavia.BRABEVIO.Serendipity
{
    internal enum FirmwareTransferType : int
    {
        Bootloader = 0,
        Kernel,
        Rootfs
    }
}
