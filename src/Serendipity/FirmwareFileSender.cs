/*
 * Reads a firmware package header from a stream, then sends each image it lists, in header order,
 * through its own FileSender on a background thread, and finally tells every device to accept the
 * new images and reboot. SendFirmware starts the worker thread, and ParseHeader leaves the stream
 * just past the header, where the image data begins. The abort and done flags are set by the
 * FileSender callbacks and read by the worker after each Join. The progress handler reads
 * transferNum and fwInfo to turn each image's percentage into one overall percentage.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Serendipity
{
    /// <summary>
    /// Events fire in this order: OnPreProgress 0 and 100, OnXferProgress during the images,
    /// OnPostProgress 0 before the accept commands and 100 after them, then OnDone. OnAbort
    /// replaces the rest on a bad header or an aborted image.
    /// </summary>
    internal class FirmwareFileSender : IFileTransferClient, ICmdClient
    {
        public event XferEventHandler OnPreProgress;
        public event XferEventHandler OnXferProgress;
        public event XferEventHandler OnPostProgress;
        public event XferEventHandler OnDone;
        public event XferEventHandler OnAbort;

        /// <summary>
        /// Set true just before OnDone or OnAbort fires, so handlers of those events already see
        /// IsDone as true.
        /// </summary>
        bool isDone = false;
        public bool IsDone
        {
            get { return isDone; }
        }

        public event CommandHandler OnSendCommand;
        /// <summary>
        /// Incoming command bytes go to the FileSender of the image being sent; while fileSender is
        /// null (before the first image, between images, after the last) they are dropped.
        /// </summary>
        public void ReceiveCommand(byte[] cmd, int offset, int count)
        {

            if (fileSender != null)
            {
                fileSender.ReceiveCommand(cmd, offset, count);
            }
        }

        /// <summary>
        /// Both values are passed unchanged to each FileSender created per image.
        /// </summary>
        public FirmwareFileSender(int blockSize, int numBlocks)
        {
            this.blockSize = blockSize;
            this.numBlocks = numBlocks;
        }

        /// <summary>
        /// numBytesInFile is used only for the header's size check, and numDevs sets how many
        /// accept commands are sent; the caller may Join the returned thread to wait for
        /// completion.
        /// </summary>
        public Thread SendFirmware(Stream sourceStream, long numBytesInFile, int numDevs)
        {
            this.sourceStream = sourceStream;
            this.numBytesInFile = numBytesInFile;
            this.numDevs = numDevs;

            runThread = new Thread(this.ThreadedSendFirmware);
            runThread.Start();

            return runThread;
        }

        private void ThreadedSendFirmware()
        {
            bool kernelSent = false;
            bool rootfsSent = false;

            // On success the stream is positioned right after the "end" line, i.e. at the first
            // image's data.
            fwInfo = FirmwareInfo.ParseHeader(sourceStream, numBytesInFile);
            if (fwInfo == null)
            {
                isDone = true;

                // A bad header aborts before any progress events and before anything is sent.
                if (OnAbort != null) { OnAbort(0); }
                return;
            }

            // all calls to OnXferProgress are handled by the XferProgressHandler, so call maual fire events here
            if (OnPreProgress != null) 
            { 
                OnPreProgress(0);
                OnPreProgress(100);
            }
            // we have to send the data for each item seperately, so loop through each one here
            transferNum = 0;
            
                foreach(FirmwareTransferInfo fileInfo in fwInfo.Transfers)
                {
                    // Cleared per image so flags set by the previous FileSender's callbacks do not
                    // carry over.
                    abort = false;
                    done = false;

                    fileSender = new FileSender(blockSize, numBlocks);
                    // Each image starts at the stream's position at this moment; for the first
                    // image that is the end of the header.
                    fileSender.StreamOffset = sourceStream.Position;
                    // Adding the event's current delegate subscribes whatever handlers are
                    // attached to this.OnSendCommand now; handlers added later are not passed on
                    // to this FileSender.
                    fileSender.OnSendCommand += this.OnSendCommand;
                    fileSender.OnXferProgress += this.XferProgressHandler;
                    fileSender.OnDone += this.DoneHandler;
                    fileSender.OnAbort += this.AbortHandler;

                    Thread fileSenderThread;
                    switch (fileInfo.Type)
                    {
                        case FirmwareTransferType.Bootloader:
                            fileSenderThread = fileSender.SendBootloader(sourceStream, fileInfo.Size);
                            break;
                        case FirmwareTransferType.Kernel:
                            fileSenderThread = fileSender.SendKernel(sourceStream, fileInfo.Size, false);//skipping crc check
                            kernelSent = true;
                            break;
                        case FirmwareTransferType.Rootfs:
                            fileSenderThread = fileSender.SendRootfs(sourceStream, fileInfo.Size, false);
                            rootfsSent = true;
                            break;
                        default:
                            throw new ApplicationException("unhandled transfer type");
                    }

                    // Blocks the worker until this image's sender thread ends; only then are abort
                    // and done read.
                    fileSenderThread.Join();
                    if (abort)
                    {
                        isDone = true;

                        // this should probably never happen on the bootloader because
                        // we've already checked for errors.  Also, at this point the
                        // phone may have rebooted due to a checksum error
                        if (OnAbort != null) { OnAbort(0); }
                        return;
                    }
                    // Reaching here with neither flag set means the sender thread ended without
                    // reporting done or abort.
                    if (!done)
                    {
                        throw new ApplicationException("invalid exit state");
                    }
                    // delete the fileSender, because it contains a reference
                    // to the thread context that was just destroyed
                    fileSender.OnSendCommand -= this.OnSendCommand;
                    fileSender = null;

                    // Advanced only after a successful image, so progress for the next image is
                    // offset by all completed sizes.
                    transferNum++;
                }

            // Transfer has ended, notify host of post-operation (does reboot)
            if (OnPostProgress != null) { OnPostProgress(0); }
            //tell the bootloader to accept the new images
            {
                StringBuilder str = new StringBuilder();
                int i;
                // One command per device, numbered from 1; e.g. numDevs 2 with kernel and rootfs
                // sent gives "set accept_flash_image 1 kernel_rootfs" and then "... 2
                // kernel_rootfs", while a bootloader-only package gets no suffix.
                for (i = 0; i < numDevs; i++)
                {
                    str.Length = 0;
                    str.AppendFormat("set accept_flash_image {0}",i+1);
                    if (kernelSent && rootfsSent != false)
                    {
                        str.Append(" kernel_rootfs");
                    }
                    else if (kernelSent)
                    {
                        str.Append(" kernel");
                    }
                    else if (rootfsSent)
                    {
                        str.Append(" rootfs");
                    }
                    byte[] cmd = Encoding.UTF8.GetBytes(str.ToString());
                    OnSendCommand(cmd, 0, cmd.Length);
                }
                //no command post, but response needs to return
                Thread.Sleep(2000);


                // Transfer has ended, notify host of post-operation (does reboot)
                if (OnPostProgress != null) { OnPostProgress(100); }
                isDone = true;
                if (OnDone != null) { OnDone(100); }

                //do the resets afterwards, so the two handsets don't interfere trying to update the status bar
                //different solution for this problem is to have the GUI make sure it doesn't ping during the reset
                if (kernelSent || rootfsSent)
                {
                    byte[] cmd = Encoding.UTF8.GetBytes("set sys_reboot");
                    OnSendCommand(cmd, 0, cmd.Length);
                }
            }
        }

        FileSender fileSender;
        /// <summary>
        /// Maps one image's 0–100 progress to overall progress by byte weight; e.g. sizes 1000 and
        /// 3000, transferNum 1, progress 50: offset = 1000 + 50*3000/100 = 2500, reported as
        /// 2500*100/4000 = 62.
        /// </summary>
        private void XferProgressHandler(int progress)
        {
            if (OnXferProgress != null)
            {
                long offset = 0;
                for (int i = 0; i < transferNum; i++)
                {
                    offset += fwInfo.Transfers[i].Size;
                }
                offset += ((long)progress * fwInfo.Transfers[transferNum].Size) / 100;
                // Multiplying by 100 before dividing keeps integer precision; offset is a long so
                // large images do not overflow.
                OnXferProgress((int)((offset*100) / fwInfo.TotalDataSize));
            }
        }

        /// <summary>
        /// Read by ThreadedSendFirmware after Join to confirm the image finished.
        /// </summary>
        private void DoneHandler(int progress)
        {
            done = true;
        }

        /// <summary>
        /// Read by ThreadedSendFirmware after Join; it then fires OnAbort and stops without sending
        /// the remaining images.
        /// </summary>
        private void AbortHandler(int progress)
        {
            abort = true;
        }


        private bool abort;
        private bool done;

        private int blockSize;
        private int numBlocks;

        private Stream sourceStream;
        private long numBytesInFile;
        private int numDevs;

        private FirmwareInfo fwInfo;
        private int transferNum;

        private Thread runThread;
    }

    /// <summary>
    /// One entry per "*_size" header line: which image kind follows and how many bytes it occupies.
    /// </summary>
    internal struct FirmwareTransferInfo
    {
        public FirmwareTransferInfo(FirmwareTransferType type, int size)
        {
            Type = type;
            Size = size;
        }

        public FirmwareTransferType Type;
        public int Size;
    }

    /// <summary>
    /// Holds a parsed package header; every field is filled only by ParseHeader, and the transfer
    /// list keeps header order, which is also send order.
    /// </summary>
    internal class FirmwareInfo
    {
        public string FormatVersion
        {
            get { return formatVersion; }
        }

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
        }

        public string[] SupportedDevices
        {
            get { return supportedDevices; }
        }

        List<FirmwareTransferInfo> transfers = new List<FirmwareTransferInfo>();
        public List<FirmwareTransferInfo> Transfers
        {
            get { return transfers; }
        }

        public long TotalDataSize
        {
            get { return totalDataSize; }
        }

        public FirmwareInfo() { }

        /// <summary>
        /// Writes the header values and each transfer's type and byte count to the console.
        /// </summary>
        public void Print()
        {
            Console.WriteLine("Serendipity Firmware");
            Console.WriteLine("Format Version:  \"{0}\"", formatVersion);
            Console.WriteLine("Firmware Version: \"{0}\"", firmwareVersion);
            Console.Write("Supported Devices:  ");
            foreach (string device in supportedDevices)
            {
                Console.Write("\"{0}\" ", device);
            }
            Console.WriteLine("");
            Console.WriteLine("Transfers:");
            foreach (FirmwareTransferInfo transferInfo in transfers)
            {
                Console.WriteLine("    {0}:  {1} bytes", transferInfo.Type.ToString(), transferInfo.Size);
            }
        }

        /// <summary>
        /// Reads bytes up to a 0x0a byte, which is consumed and not returned, converting each byte
        /// directly to a char. More than 256 bytes without a newline returns an empty string, which
        /// every caller then rejects.
        /// </summary>
        static string ReadLine(Stream sourceStream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            int count = 0;
            b = sourceStream.ReadByte();
            while (b != 0x0a)
            {
                line.Append((char)b);
                b = sourceStream.ReadByte();
                count++;
                if(count>256)  return string.Empty; //there's no reason why a line should be over 256 characters
            }
            return line.ToString();
        }

        /// <summary>
        /// Expects the lines "serendipity_firmware", "format_version=...", "firmware_version=...",
        /// "supported_devices=a,b,...", then one or more "bootloader_size=", "kernel_size=" or
        /// "rootfs_size=" lines, then "end". Any deviation returns null.
        /// </summary>
        public static FirmwareInfo ParseHeader(Stream sourceStream, long numBytesInFile)
        {
            FirmwareInfo retval = new FirmwareInfo();
            
            char[] argSplit = new char[] { '=' };
            char[] multArgSplit = new char[] { ',' };

            // Part 1
            if (ReadLine(sourceStream) != "serendipity_firmware")  { return null; }

            // Part 2
            string[] keyValue = ReadLine(sourceStream).Split(argSplit);
            if (keyValue.Length != 2) { return null; }
            if (keyValue[0] != "format_version") { return null; }
            retval.formatVersion = keyValue[1];

            // Part 3
            keyValue = ReadLine(sourceStream).Split(argSplit);
            if (keyValue.Length != 2) { return null; }
            if (keyValue[0] != "firmware_version") { return null; }
            retval.firmwareVersion = keyValue[1];

            // Part 4
            keyValue = ReadLine(sourceStream).Split(argSplit);
            if (keyValue.Length != 2) { return null; }
            if (keyValue[0] != "supported_devices") { return null; }
            // The device list is split on commas and stored as is, without further checks.
            retval.supportedDevices = keyValue[1].Split(multArgSplit);

            string transferLine = ReadLine(sourceStream);
            retval.totalDataSize = 0;
            while(transferLine != "end")
            {
                keyValue = transferLine.Split(argSplit);
                if (keyValue.Length != 2) { return null; }

                FirmwareTransferType type;
                switch (keyValue[0])
                {
                    case "bootloader_size":
                        type = FirmwareTransferType.Bootloader;
                        break;
                    case "kernel_size":
                        type = FirmwareTransferType.Kernel;
                        break;
                    case "rootfs_size":
                        type = FirmwareTransferType.Rootfs;
                        break;
                    default:
                        return null;
                }

                int size;
                // Each size must parse as an int and be greater than zero.
                if(!int.TryParse(keyValue[1], out size) || size <=0) { return null;}

                retval.totalDataSize += size;
                retval.transfers.Add(new FirmwareTransferInfo(type,size));
                transferLine = ReadLine(sourceStream);
            }

            // Requires the image sizes to exactly fill the rest of the file; e.g. a 10000-byte
            // file whose header ends at position 120 needs sizes summing to 9880.
            if(retval.totalDataSize != (numBytesInFile-sourceStream.Position))
            { return null; }

            return retval;
        }

        private string formatVersion;
        private string firmwareVersion;
        private string[] supportedDevices;
        private long totalDataSize;
    }
}
