/*
 * Delegate type that reports a buffered command's raw bytes, its sender and its CommandType.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public delegate void CommandBufferedEvt(object sender, byte[] command, CommandType type);
}
