/*
 * Lists the outcomes of a file transfer and declares the delegate that reports them; Success is
 * value 0 and the default.
 */
namespace Dratavia.BRABEVIO.Comm
{
    public enum FileTransferResult
    {
        Success,
        CanceledByRemote,
        SyncError,
        TooManyRetries,
        TransmitError,
        ReceiveError,
        FileReadError,
        FileWriteError
    }
    public delegate void FileTransferResultEvent(FileTransferResult result);
}
