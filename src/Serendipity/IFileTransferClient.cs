/*
 * File transfer client contract: five events for the pre, transfer and post stages, completion and
 * abort, each carrying an int progress, plus an IsDone flag.
 */
namespace Dratavia.BRABEVIO.Serendipity
{
    public delegate void XferEventHandler(int progress);

    public interface IFileTransferClient
    {
        event XferEventHandler OnPreProgress;
        event XferEventHandler OnXferProgress;
        event XferEventHandler OnPostProgress;
        event XferEventHandler OnDone;
        event XferEventHandler OnAbort;

        bool IsDone { get; }
    }
}
