using System;
using System.IO;
using System.Threading;

namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// A transport over a stream that a subclass opens (a serial port, a TCP connection). A thread
    /// of its own reads the stream and raises ReceivedBytes; failures are raised on Error.
    /// </summary>
    public abstract class StreamTransport : ITransport
    {
        private Stream stream;
        private volatile bool online;
        private object sendLock = new object();
        private int receiveTimeout = 500;
        private int sendTimeout = 5000;

        public event EventHandler Connecting;
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event ReceivedBytesEvent ReceivedBytes;
        public event SentBytesEvent SentBytes;
        public event TransportErrorEvent Error;

        /// <summary>
        /// Opens the link within connectTimeout milliseconds; throws when it cannot.
        /// </summary>
        protected abstract Stream OpenStream(int connectTimeout);

        protected abstract void CloseStream();

        public bool Online
        {
            get { return online; }
        }

        public int ReceiveTimeout
        {
            get { return receiveTimeout; }
            set { receiveTimeout = value; }
        }

        public int SendTimeout
        {
            get { return sendTimeout; }
            set { sendTimeout = value; }
        }

        /// <summary>
        /// Opens on a thread of its own; the outcome comes as Connected or Error.
        /// </summary>
        public bool OpenAsync()
        {
            Thread opener = new Thread(delegate() { Open(); });
            opener.IsBackground = true;
            opener.Start();
            return true;
        }

        public bool Open()
        {
            return Open(5000);
        }

        public bool Open(int connectTimeout)
        {
            if (online)
                return true;
            if (Connecting != null) Connecting(this, EventArgs.Empty);
            try
            {
                stream = OpenStream(connectTimeout);
            }
            catch (Exception e)
            {
                RaiseError(e);
                return false;
            }
            online = true;
            // Connected comes before the first bytes, so the owner is online when they arrive.
            if (Connected != null) Connected(this, EventArgs.Empty);
            Thread reader = new Thread(new ThreadStart(ReadLoop));
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        public void Close()
        {
            if (!online)
                return;
            online = false;
            CloseStream();
        }

        public bool Send(byte[] byteArray, int offset, int length, byte control)
        {
            return Send(new byte[] { control }) && Send(byteArray, offset, length);
        }

        public bool Send(byte[] byteArray)
        {
            return Send(byteArray, 0, byteArray.Length);
        }

        public bool Send(byte[] byteArray, int offset, int length)
        {
            try
            {
                lock (sendLock)
                {
                    stream.Write(byteArray, offset, length);
                }
            }
            catch (Exception e)
            {
                RaiseError(e);
                return false;
            }
            if (SentBytes != null) SentBytes(this, new TransmittedBytesEventArgs(byteArray, offset, length));
            return true;
        }

        public int Receive(byte[] byteArray)
        {
            return Receive(byteArray, 0, byteArray.Length);
        }

        public int Receive(byte[] byteArray, int offset, int length)
        {
            return stream.Read(byteArray, offset, length);
        }

        /// <summary>
        /// Throws away input not read yet; the base has no buffer of its own to empty.
        /// </summary>
        public virtual void Flush()
        {
        }

        /// <summary>
        /// Reads until the link closes; a read that times out is tried again.
        /// </summary>
        private void ReadLoop()
        {
            byte[] buffer = new byte[4096];
            int count = 1;
            while (online && count > 0)
            {
                try
                {
                    count = stream.Read(buffer, 0, buffer.Length);
                    if (count > 0 && ReceivedBytes != null)
                        ReceivedBytes(this, new TransmittedBytesEventArgs(buffer, 0, count));
                }
                catch (TimeoutException)
                {
                }
                catch (Exception e)
                {
                    if (online)
                        RaiseError(e);
                    count = 0;
                }
            }
            Close();
            if (Disconnected != null) Disconnected(this, EventArgs.Empty);
        }

        private void RaiseError(Exception e)
        {
            if (Error != null) Error(this, new TransportError(e.GetBaseException().Message));
        }
    }
}
