using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;

namespace Dratavia.BRABEVIO.Serendipity
{
    /// <summary>
    /// Sends one image from StreamOffset as command lines: "fw_begin type size blockSize blockCount
    /// crcCheck" (answered "fw_ack 0"), then blocks "fw_data hex" of blockSize bytes, blockCount at a
    /// time, each group answered "fw_ack bytesSoFar", then "fw_end", answered "fw_done size" when the
    /// unit got the size it was told. Runs on its own thread and ends with OnDone, or with OnAbort on
    /// another answer or none within ReplyTimeout ms.
    /// </summary>
    internal class FileSender : IFileTransferClient, ICmdClient
    {
        public const int ReplyTimeout = 10000;

        public event XferEventHandler OnPreProgress;
        public event XferEventHandler OnXferProgress;
        public event XferEventHandler OnPostProgress;
        public event XferEventHandler OnDone;
        public event XferEventHandler OnAbort;
        public event CommandHandler OnSendCommand;

        private BlockingCollection<string> replies = new BlockingCollection<string>();
        private int blockSize;
        private int numBlocks;
        private bool isDone;

        public FileSender(int blockSize, int numBlocks)
        {
            this.blockSize = blockSize;
            this.numBlocks = numBlocks;
        }

        public long StreamOffset { get; set; }

        public bool IsDone
        {
            get { return isDone; }
        }

        public void ReceiveCommand(byte[] cmd, int offset, int count)
        {
            string line = Encoding.UTF8.GetString(cmd, offset, count);
            if (line.StartsWith("fw_"))
                replies.Add(line);
        }

        public Thread SendBootloader(Stream stream, int size)
        {
            return Start(stream, size, "bootloader", true);
        }

        public Thread SendKernel(Stream stream, int size, bool crcCheck)
        {
            return Start(stream, size, "kernel", crcCheck);
        }

        public Thread SendRootfs(Stream stream, int size, bool crcCheck)
        {
            return Start(stream, size, "rootfs", crcCheck);
        }

        private Thread Start(Stream stream, int size, string type, bool crcCheck)
        {
            Thread thread = new Thread(delegate() { Send(stream, size, type, crcCheck); }) { IsBackground = true };
            thread.Start();
            return thread;
        }

        private void Send(Stream stream, int size, string type, bool crcCheck)
        {
            byte[] block = new byte[blockSize];
            long sent = 0;
            stream.Position = StreamOffset;
            bool ok = Exchange(string.Format("fw_begin {0} {1} {2} {3} {4}", type, size, blockSize, numBlocks, crcCheck ? 1 : 0), "fw_ack 0");
            while (ok && sent < size)
            {
                for (int i = 0; ok && i < numBlocks && sent < size; i++)
                {
                    int count = stream.Read(block, 0, (int)Math.Min(blockSize, size - sent));
                    ok = count > 0;
                    sent += count;
                    Send("fw_data " + BitConverter.ToString(block, 0, count).Replace("-", ""));
                }
                ok = ok && Exchange(null, "fw_ack " + sent);
                if (ok && OnXferProgress != null) OnXferProgress((int)(sent * 100 / size));
            }
            ok = ok && Exchange("fw_end", "fw_done " + size);
            isDone = true;
            XferEventHandler end = ok ? OnDone : OnAbort;
            if (end != null) end(ok ? 100 : 0);
        }

        private void Send(string command)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(command);
            OnSendCommand(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Sends the command (none when null) and tells whether the next answer is the one expected.
        /// </summary>
        private bool Exchange(string command, string expected)
        {
            string reply;
            if (command != null)
                Send(command);
            return replies.TryTake(out reply, ReplyTimeout) && reply == expected;
        }
    }
}
