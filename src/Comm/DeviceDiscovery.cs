/*
 * Discovery runs on one background thread that Start creates: the network pass runs first, then
 * the serial pass, each only if asked for. Cancel sets a flag that both passes check between
 * reads. Every reply goes through Found, which splits it into lines and raises DeviceDiscovered
 * only for lines that DiscoveredDevice.Parse accepts. The Begin and End events and
 * DeviceDiscovered are all raised on the discovery thread, not on the thread that called Start.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// Finds units on a thread of its own: the network pass sends the beacon line by UDP to
    /// BeaconAddress:BeaconPort and reads replies for ReplyTime ms; the serial pass writes the
    /// beacon to each serial port and reads its answer. Each reply line is a DiscoveredDevice.
    /// </summary>
    public class DeviceDiscovery
    {
        /// <summary>
        /// Sent as UTF-8 bytes over UDP, and with a trailing carriage return on a serial port.
        /// </summary>
        public const string Beacon = "discover";
        public const int ReplyTime = 1500;

        /// <summary>
        /// Volatile because Cancel writes it on the caller's thread while the discovery thread
        /// reads it.
        /// </summary>
        private volatile bool canceled;
        private Thread thread;

        public event UDPDiscoveryBeginEventHandler UDPDiscoveryBegin;
        public event UDPDiscoveryEndEventHandler UDPDiscoveryEnd;
        public event RS232DiscoveryBeginEventHandler RS232DiscoveryBegin;
        public event RS232DiscoveryEndEventHandler RS232DiscoveryEnd;
        public event DeviceDiscoveredEventHandler DeviceDiscovered;

        public DeviceDiscovery(IPAddress beaconAddress, int beaconPort)
        {
            BeaconAddress = beaconAddress;
            BeaconPort = beaconPort;
        }

        public IPAddress BeaconAddress { get; set; }
        public int BeaconPort { get; set; }

        /// <summary>
        /// Starts the passes asked for, unless a pass is still running.
        /// </summary>
        public void Start(bool network, bool serial)
        {
            // A Start made while a run is still alive is ignored, including its flags; it does not
            // restart the run.
            if (thread != null && thread.IsAlive)
                return;
            // Reset here so that a Cancel from an earlier run does not stop the new one at once.
            canceled = false;
            thread = new Thread(delegate()
            {
                if (network)
                    NetworkPass();
                if (serial)
                    SerialPass();
            }) { IsBackground = true };
            thread.Start();
        }

        public void Cancel()
        {
            canceled = true;
        }

        private void NetworkPass()
        {
            if (UDPDiscoveryBegin != null) UDPDiscoveryBegin(BeaconAddress);
            // Port 0 lets the system pick a free local port for the replies.
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                byte[] beacon = Encoding.UTF8.GetBytes(Beacon);
                // The short timeout makes Receive throw a SocketException about every 100 ms when
                // nothing arrives, so the loop can recheck the cancel flag and the deadline. A
                // reply at 1400 ms is still read; none is read after 1500 ms.
                udp.Client.ReceiveTimeout = 100;
                udp.Send(beacon, beacon.Length, new IPEndPoint(BeaconAddress, BeaconPort));
                for (DateTime end = DateTime.Now.AddMilliseconds(ReplyTime); !canceled && DateTime.Now < end; )
                {
                    IPEndPoint from = null;
                    try
                    {
                        Found(Encoding.UTF8.GetString(udp.Receive(ref from)), from.Address.ToString(), false);
                    }
                    catch (SocketException)
                    {
                    }
                }
            }
            // Passes true when Cancel ended the pass early.
            if (UDPDiscoveryEnd != null) UDPDiscoveryEnd(canceled);
        }

        private void SerialPass()
        {
            foreach (string portName in SerialPort.GetPortNames())
            {
                // Cancel is checked only between ports and between lines, so a port already open
                // finishes its current ReadLine first.
                if (canceled)
                    break;
                if (RS232DiscoveryBegin != null) RS232DiscoveryBegin(portName);
                try
                {
                    // ReadLine splits replies at LF only, and any CR it leaves is removed by
                    // Found. After 500 ms without a full line, ReadLine throws TimeoutException,
                    // the catch below takes it, and the pass moves on to the next port.
                    using (SerialPort port = new SerialPort(portName) { ReadTimeout = 500, NewLine = "\n" })
                    {
                        port.Open();
                        port.Write(Beacon + "\r");
                        // This loop ends only on a timeout, on an error caught below, or on
                        // cancel, so each port takes at least 500 ms after its last line.
                        while (!canceled)
                            Found(port.ReadLine(), portName, true);
                    }
                }
                catch (Exception e) when (e is TimeoutException || e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
                {
                }
            }
            if (RS232DiscoveryEnd != null) RS232DiscoveryEnd(canceled);
        }

        private void Found(string reply, string address, bool isSerial)
        {
            // A CRLF reply gives empty strings between the two separators; Parse returns null for
            // them, because an empty line has no words.
            foreach (string line in reply.Split('\r', '\n'))
            {
                DiscoveredDevice device = DiscoveredDevice.Parse(line, address, isSerial);
                if (device != null && DeviceDiscovered != null)
                    DeviceDiscovered(device);
            }
        }
    }
}
