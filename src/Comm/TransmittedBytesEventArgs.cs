using System;

namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// Bytes a transport sent or received: Length bytes of Data from Offset.
    /// </summary>
    public class TransmittedBytesEventArgs : EventArgs
    {
        private byte[] data;
        private int offset;
        private int length;

        public TransmittedBytesEventArgs(byte[] data, int offset, int length)
        {
            this.data = data;
            this.offset = offset;
            this.length = length;
        }

        public byte[] Data
        {
            get { return data; }
        }

        public int Offset
        {
            get { return offset; }
        }

        public int Length
        {
            get { return length; }
        }
    }
}
