/*
 * Abstracts a byte-oriented connection with connect and disconnect events, events for bytes
 * received and sent, and an error event. It offers blocking and asynchronous open, settable send
 * and receive timeouts, and Send and Receive over arrays or array slices.
 */
using System;

namespace Dratavia.BRABEVIO.Comm
{
    public interface ITransport
    {
        event EventHandler Connecting;
        event EventHandler Connected;
        event EventHandler Disconnected;
        event ReceivedBytesEvent ReceivedBytes;
        event SentBytesEvent SentBytes;
        event TransportErrorEvent Error;

        bool Online { get; }

        bool OpenAsync();
        bool Open();
        /// <summary>
        /// The timeout overload takes an Int32 connectTimeout, while the parameterless Open takes
        /// none.
        /// </summary>
        bool Open(Int32 connectTimeout);
        void Close();
        Int32 ReceiveTimeout { get; set;}
        Int32 SendTimeout { get; set; }
        /// <summary>
        /// The Send overloads narrow from a whole array to a slice, and then to a slice plus a
        /// control byte; each returns a Boolean.
        /// </summary>
        Boolean Send(Byte[] byteArray, Int32 offset, Int32 length, Byte control);
        Boolean Send(Byte[] byteArray, Int32 offset, Int32 length);
        Boolean Send(Byte[] byteArray);
        /// <summary>
        /// Receive returns an Int32 count rather than a success flag, unlike Send.
        /// </summary>
        Int32 Receive(Byte[] byteArray, Int32 offset, Int32 length);
        Int32 Receive(Byte[] byteArray);
        void Flush();
    }
}
