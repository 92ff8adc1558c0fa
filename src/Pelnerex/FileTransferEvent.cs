/*
 * Delegate type that reports a CommPortFileTransferEvent stage and an int progress from an
 * ICommPort.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void FileTransferEvent(ICommPort sender, CommPortFileTransferEvent ev, int progress);
}
