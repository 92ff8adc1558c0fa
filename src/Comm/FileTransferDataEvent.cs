/*
 * Declares delegates for file transfer data slices, byte-count progress and input-purge requests.
 */
using System;

namespace Dratavia.BRABEVIO.Comm
{
    public delegate void FileTransferDataEvent(Byte[] data, Int32 offset, Int32 length);
    public delegate void FileTransferProgressEvent(Int64 byteCount);
    public delegate void FileTransferPurgeInputEvent();
}
