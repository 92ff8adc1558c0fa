using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Text;
using System.Threading;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Serendipity;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A comm-port document: the link to a unit over a transport that the subclass makes in
    /// ApplySettings. Commands go out as lines ended by "\r"; received bytes are split into lines
    /// ended by "\r" and/or "\n". A line "mtr " + hex bytes is meter data (ReceivedMeterData), a
    /// line "fw_..." file transfer traffic (ReceivedCommand with FileTransfer, not in the console),
    /// every other line a received command. The console attributes and notifications follow the
    /// link's state.
    /// </summary>
    public abstract class CommPortImpl : DocumentImpl, ICommPort
    {
        public const string MeterDataMarker = "mtr ";
        public const string FileTransferMarker = "fw_";

        protected Encoding defaultEncoding = Encoding.UTF8;
        protected ITransport onlineTransport;
        private Decoder decoder;
        private StringBuilder partialLine = new StringBuilder();

        public event CommandTransmitEvent ReceivedCommand;
        public event CommandTransmitEvent SentCommand;
        public event DataTransmitEvent ReceivedMeterData;
        public event FileTransferEvent FileTransferEvent;

        protected CommPortImpl()
        {
            AttributeStore.AddAttribute("SettingsText", string.Empty, AttributeFlag.DoNotSerialize);
            AttributeStore.AddAttribute("StatusText", "Offline", AttributeFlag.DoNotSerialize);
            AttributeStore.AddAttribute("TitleBarText", "Data Console", AttributeFlag.DoNotSerialize);
            AttributeStore.AddAttribute("ConnectButtonText", "Connect", AttributeFlag.DoNotSerialize);
            AttributeStore.AddAttribute("ConnectButtonEnabled", true, AttributeFlag.DoNotSerialize);
            AttributeStore.AddAttribute("Online", false, AttributeFlag.DoNotSerialize);
            AttributeStore.AddAttribute("Offline", true, AttributeFlag.DoNotSerialize);
            AttributeStore.AttributeChanged += new AttributeChangedEvent(AttributeStore_AttributeChanged);
            FileReceiverBlockCount = FileSenderBlockCount = FirmwareFileSenderBlockCount = 10;
            FileReceiverBlockSize = FileSenderBlockSize = FirmwareFileSenderBlockSize = 240;
        }

        public int FileReceiverBlockCount { get; set; }
        public int FileReceiverBlockSize { get; set; }
        public int FileSenderBlockCount { get; set; }
        public int FileSenderBlockSize { get; set; }
        public int FirmwareFileSenderBlockCount { get; set; }
        public int FirmwareFileSenderBlockSize { get; set; }

        /// <summary>
        /// Milliseconds between meter updates; the slowest link's period unless a port knows better.
        /// </summary>
        public virtual int MeterPeriod
        {
            get { return 70; }
        }

        public bool Online
        {
            get { return (bool)AttributeStore.GetValue("Online"); }
        }

        /// <summary>
        /// Makes the transport from the port's settings (subclasses, which then call this).
        /// </summary>
        public virtual void ApplySettings()
        {
            AttributeStore.SetValue("TitleBarText", "Data Console - " + DisplayName);
        }

        /// <summary>
        /// Replaces the transport, closing the old one; the port is offline until StartTransport.
        /// </summary>
        public void SetTransport(ITransport transport, Encoding encoding)
        {
            if (onlineTransport != null)
                onlineTransport.Close();
            AttributeStore.SetValue("Online", false);
            onlineTransport = transport;
            decoder = encoding.GetDecoder();
            transport.Connecting += delegate(object sender, EventArgs e) { if (sender == onlineTransport) AttributeStore.SetValue("StatusText", "Connecting..."); };
            transport.Connected += delegate(object sender, EventArgs e) { if (sender == onlineTransport) AttributeStore.SetValue("Online", true); };
            transport.Disconnected += delegate(object sender, EventArgs e) { if (sender == onlineTransport) AttributeStore.SetValue("Online", false); };
            transport.ReceivedBytes += new ReceivedBytesEvent(transport_ReceivedBytes);
            transport.Error += new TransportErrorEvent(transport_Error);
        }

        /// <summary>
        /// Opens (in the background) or closes the link; a closed link is offline at once.
        /// </summary>
        public void StartTransport(bool start)
        {
            if (start)
                onlineTransport.OpenAsync();
            else
            {
                AttributeStore.SetValue("Online", false);
                onlineTransport.Close();
            }
        }

        /// <summary>
        /// Sends "ping" and waits, at most five seconds, for its answer: the devices answer in order,
        /// so then they have read all that was sent before it.
        /// </summary>
        public void WaitForAnswers()
        {
            ManualResetEvent answered = new ManualResetEvent(false);
            CommandTransmitEvent ping = delegate(ICommPort sender, string line, CommPortControl control) { if (line == "ping") answered.Set(); };
            ReceivedCommand += ping;
            SendCommand("ping");
            answered.WaitOne(5000);
            ReceivedCommand -= ping;
        }

        public void SendCommand(string command)
        {
            SendCommand(command, CommPortControl.Command);
        }

        /// <summary>
        /// Sends the command when online; offline it is only shown in the console.
        /// </summary>
        public void SendCommand(string command, CommPortControl control)
        {
            bool online = Online;
            if (online)
            {
                byte[] bytes = defaultEncoding.GetBytes(command + "\r");
                onlineTransport.Send(bytes, 0, bytes.Length);
                if (SentCommand != null) SentCommand(this, command, control);
            }
            SendNotify(online ? NotificationMessage.CommPortSendOnline : NotificationMessage.CommPortSendOffline, new object[] { new string[] { command }, 1 });
        }

        public void SendData(byte[] data, int offset, int length)
        {
            if (Online)
                onlineTransport.Send(data, offset, length);
        }

        /// <summary>
        /// Sends a firmware file (header and images) to numDevs units with a FirmwareFileSender in
        /// the firmware block size and count, its lines as data (not shown in the console); each
        /// phase is raised as FileTransferEvent and FileSend* notification. The file is closed at the end.
        /// </summary>
        public Thread SendFirmware(Stream file, int numDevs)
        {
            FirmwareFileSender sender = new FirmwareFileSender(FirmwareFileSenderBlockSize, FirmwareFileSenderBlockCount);
            CommandTransmitEvent received = delegate(ICommPort port, string line, CommPortControl control)
            {
                byte[] bytes = defaultEncoding.GetBytes(line);
                sender.ReceiveCommand(bytes, 0, bytes.Length);
            };
            ReceivedCommand += received;
            sender.OnSendCommand += delegate(byte[] cmd, int offset, int count)
            {
                byte[] line = defaultEncoding.GetBytes(defaultEncoding.GetString(cmd, offset, count) + "\r");
                SendData(line, 0, line.Length);
            };
            sender.OnPreProgress += delegate(int progress) { FileSendPhase(CommPortFileTransferEvent.SendPreProgress, progress); };
            sender.OnXferProgress += delegate(int progress) { FileSendPhase(CommPortFileTransferEvent.SendProgress, progress); };
            sender.OnPostProgress += delegate(int progress) { FileSendPhase(CommPortFileTransferEvent.SendPostProgress, progress); };
            Action<CommPortFileTransferEvent, int> end = delegate(CommPortFileTransferEvent phase, int progress)
            {
                ReceivedCommand -= received;
                file.Close();
                FileSendPhase(phase, progress);
            };
            sender.OnDone += delegate(int progress) { end(CommPortFileTransferEvent.SendDone, progress); };
            sender.OnAbort += delegate(int progress) { end(CommPortFileTransferEvent.SendAbort, progress); };
            SendNotify(NotificationMessage.FileSendStart, new object[] { FileTransferType.Firmware });
            return sender.SendFirmware(file, file.Length, numDevs);
        }

        private void FileSendPhase(CommPortFileTransferEvent phase, int progress)
        {
            if (FileTransferEvent != null) FileTransferEvent(this, phase, progress);
            SendNotify(NotificationMessage.FileSendPreProgress + (int)phase, new object[] { progress });
        }

        protected virtual void AttributeStore_AttributeChanged(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            if (att.Name != "Online")
                return;
            bool online = (bool)att.Value.PrimitiveValue;
            partialLine.Length = 0;
            AttributeStore.SetValue("Offline", !online);
            AttributeStore.SetValue("StatusText", online ? "Online" : "Offline");
            AttributeStore.SetValue("ConnectButtonText", online ? "Disconnect" : "Connect");
        }

        private void transport_Error(ITransport sender, TransportError error)
        {
            if (sender != onlineTransport)
                return;
            AttributeStore.SetValue("StatusText", error.Message);
            SendNotify(NotificationMessage.CommPortError, new object[] { this, error });
        }

        private void transport_ReceivedBytes(ITransport sender, TransmittedBytesEventArgs args)
        {
            if (sender != onlineTransport)
                return;
            char[] chars = new char[decoder.GetCharCount(args.Data, args.Offset, args.Length)];
            decoder.GetChars(args.Data, args.Offset, args.Length, chars, 0);
            List<string> lines = new List<string>();
            List<CommPortCommandType> types = new List<CommPortCommandType>();
            foreach (char c in chars)
            {
                if (c != '\r' && c != '\n')
                {
                    partialLine.Append(c);
                    continue;
                }
                string line = partialLine.ToString();
                partialLine.Length = 0;
                if (line.StartsWith(MeterDataMarker))
                {
                    byte[] data = SoapHexBinary.Parse(line.Substring(MeterDataMarker.Length)).Value;
                    if (ReceivedMeterData != null) ReceivedMeterData(this, data, data.Length);
                }
                else if (line.StartsWith(FileTransferMarker))
                {
                    if (ReceivedCommand != null) ReceivedCommand(this, line, CommPortControl.FileTransfer);
                }
                else if (line.Length > 0)
                {
                    lines.Add(line);
                    types.Add(line.StartsWith("error") ? CommPortCommandType.Error : CommPortCommandType.ReceiveOnline);
                    if (ReceivedCommand != null) ReceivedCommand(this, line, CommPortControl.Command);
                }
            }
            if (lines.Count > 0)
                SendNotify(NotificationMessage.CommPortReceiveOnline, new object[] { lines.ToArray(), lines.Count, types.ToArray() });
        }
    }
}
