/*
 * Tests UDP discovery, the address book file and firmware upload. StandIn launches
 * DeviceStandIn.exe under mono, and a background thread copies every line it prints into a
 * collection. Tests read its first two lines for the TCP and UDP ports. The firmware tests give
 * SendFirmware an in-memory file made of header text and counting bytes. They watch
 * FileTransferEvent, keeping progress values apart from the other transfer events.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class DiscoveryTests
    {
        /// <summary>
        /// Starts the stand-in on free TCP and UDP ports; its output lines go to lines.
        /// </summary>
        internal static Process StandIn(BlockingCollection<string> lines, string units = "C12")
        {
            // UseShellExecute must be false to redirect standard streams. The executable is
            // resolved against the test output directory.
            Process standIn = Process.Start(new ProcessStartInfo("mono", "DeviceStandIn.exe 0 0 " + units) { UseShellExecute = false,
                RedirectStandardOutput = true, RedirectStandardInput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            // The loop ends when the process closes its output. As a background thread it does not
            // keep the test run alive.
            new Thread(delegate() { for (string line; (line = standIn.StandardOutput.ReadLine()) != null; ) lines.Add(line); }) { IsBackground = true }.Start();
            return standIn;
        }

        private static int PortOf(string line)
        {
            // Takes the digits after the last colon; for example "...:51234" gives 51234.
            return int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        [Fact]
        public void BeaconToTheStandInOnLoopbackFindsIt()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Process standIn = StandIn(lines);
            try
            {
                int tcpPort = PortOf(ConnectionTests.Next(lines));
                // The second line gives the UDP port the beacon is sent to.
                DeviceDiscovery discovery = new DeviceDiscovery(IPAddress.Loopback, PortOf(ConnectionTests.Next(lines)));
                BlockingCollection<DiscoveredDevice> found = new BlockingCollection<DiscoveredDevice>();
                discovery.DeviceDiscovered += found.Add;
                discovery.UDPDiscoveryEnd += delegate { found.CompleteAdding(); };
                discovery.Start(true, false);
                DiscoveredDevice device = ConnectionTests.Next(found);
                Assert.Equal(Dns.GetHostName(), device.SystemName);
                Assert.Equal("127.0.0.1", device.Address);
                Assert.Equal(1, device.BusID);
                // The serial number is the TCP port as eight uppercase hex digits; for example
                // port 51234 gives "0000C822".
                Assert.Equal(tcpPort.ToString("X8"), device.SerialNumber);
                Assert.False(device.IsSerial);
                // UDPDiscoveryEnd completes the collection, so the discovery pass must end within
                // five seconds.
                Assert.True(SpinWait.SpinUntil(delegate() { return found.IsCompleted; }, 5000));
            }
            finally
            {
                standIn.Kill();
            }
        }

        [Fact]
        public void AddressBookIsWrittenAndReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "addrbook.xml");
            AddressBookControl book = new AddressBookControl();
            // Two entries share 127.0.0.1. After writing and reading back, only "Room B" remains
            // and it stands first, in the place of "Room \"A\"". The COM value is typed "Serial"
            // and the IP address "Network".
            book.AddEntry("Room \"A\"", "127.0.0.1");
            book.AddEntry("Lobby", "COM3,115200,1");
            book.AddEntry("Room B", "127.0.0.1");
            // OnClosing with a path writes the file into a new GUID folder, which the test deletes
            // at the end.
            book.OnClosing(path, new FormClosingEventArgs(CloseReason.UserClosing, false));
            AddressBookControl readBack = new AddressBookControl();
            readBack.LoadAddressBook(path);
            Assert.Equal(2, readBack.EntryList.Items.Count);
            Assert.Equal(new string[] { "Room B", "127.0.0.1", "Network" }, Texts(readBack.EntryList.Items[0]));
            Assert.Equal(new string[] { "Lobby", "COM3,115200,1", "Serial" }, Texts(readBack.EntryList.Items[1]));
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        private static string[] Texts(ListViewItem item)
        {
            return new string[] { item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text };
        }

        private static MemoryStream FirmwareFile(string header, int payloadSize)
        {
            MemoryStream file = new MemoryStream();
            byte[] bytes = Encoding.ASCII.GetBytes(header);
            file.Write(bytes, 0, bytes.Length);
            for (int i = 0; i < payloadSize; i++)
                file.WriteByte((byte)i);
            file.Position = 0;
            return file;
        }

        private static BlockingCollection<CommPortFileTransferEvent> Phases(CommPortImpl port, BlockingCollection<int> progress)
        {
            BlockingCollection<CommPortFileTransferEvent> phases = new BlockingCollection<CommPortFileTransferEvent>();
            port.FileTransferEvent += delegate(ICommPort sender, CommPortFileTransferEvent ev, int value)
            {
                // SendPreProgress and SendPostProgress are ignored; every other non-progress event
                // goes to phases.
                if (ev == CommPortFileTransferEvent.SendProgress) progress.Add(value);
                else if (ev != CommPortFileTransferEvent.SendPreProgress && ev != CommPortFileTransferEvent.SendPostProgress) phases.Add(ev);
            };
            return phases;
        }

        /// <summary>
        /// Cases: a header cut off after format_version, a non-numeric kernel_size, and a
        /// kernel_size with no "end" line. The port is never connected, and each case must end in
        /// SendAbort; Join waits for the sending thread.
        /// </summary>
        [Theory]
        [InlineData("serendipity_firmware\nformat_version=1\n")]
        [InlineData("serendipity_firmware\nformat_version=1\nfirmware_version=2\nsupported_devices=a\nkernel_size=x\nend\n")]
        [InlineData("serendipity_firmware\nformat_version=1\nfirmware_version=2\nsupported_devices=a\nkernel_size=5\n")]
        public void ShortOrBadHeaderAborts(string header)
        {
            NetworkCommPort port = new NetworkCommPort();
            BlockingCollection<CommPortFileTransferEvent> phases = Phases(port, new BlockingCollection<int>());
            port.SendFirmware(FirmwareFile(header, 10), 1).Join();
            Assert.Equal(CommPortFileTransferEvent.SendAbort, ConnectionTests.Next(phases));
        }

        [Fact]
        public void FirmwareReachesTheStandInInBlocks()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Process standIn = StandIn(lines);
            try
            {
                NetworkCommPort port = ConnectionTests.Port(PortOf(ConnectionTests.Next(lines)), new BlockingCollection<string>());
                port.StartTransport(true);
                Assert.True(SpinWait.SpinUntil(delegate() { return port.Online; }, 5000));
                BlockingCollection<int> progress = new BlockingCollection<int>();
                BlockingCollection<CommPortFileTransferEvent> phases = Phases(port, progress);
                // The header declares a 3000-byte kernel and a 2000-byte rootfs, matching the 5000
                // payload bytes. DeviceStandIn reports the size of each part it receives and the
                // accept_flash_image line.
                port.SendFirmware(FirmwareFile("serendipity_firmware\nformat_version=1\nfirmware_version=2\nsupported_devices=a\n"
                    + "kernel_size=3000\nrootfs_size=2000\nend\n", 5000), 1).Join();
                Assert.Equal(CommPortFileTransferEvent.SendDone, ConnectionTests.Next(phases));
                // The last progress value reported must be 100.
                Assert.Equal(100, progress.ToArray()[progress.Count - 1]);
                string output = string.Join("\n", lines.ToArray());
                Assert.Contains("firmware: received kernel, 3000 bytes, header said 3000", output);
                Assert.Contains("firmware: received rootfs, 2000 bytes, header said 2000", output);
                Assert.Contains("firmware: accept_flash_image 1 kernel_rootfs: kernel 3000 bytes, rootfs 2000 bytes", output);
                port.StartTransport(false);
            }
            finally
            {
                standIn.Kill();
            }
        }
    }
}
