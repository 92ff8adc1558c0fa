/*
 * Defines a stream-based file transfer protocol. Outgoing bytes leave through the SendData event,
 * and incoming bytes are fed in through ReceivedData. The protocol reports progress and raises a
 * final FileTransferResult.
 */
using System;
using System.IO;

namespace Dratavia.BRABEVIO.Comm
{
    public interface IFileTransferProtocol
    {
        void Send(Stream file);
        void Receive(Stream file);
        void Reset();
        void ReceivedData(Byte[] data, Int32 offset, Int32 length);
        event FileTransferDataEvent SendData;
        event FileTransferResultEvent Result;
        event FileTransferPurgeInputEvent PurgeInput;
        event FileTransferProgressEvent SendProgress;
        event FileTransferProgressEvent ReceiveProgress;
    }
}
