// DEVICE STAND-IN part (see Program.cs): answers discovery. On UDP 127.0.0.1 (port from the second
// argument, default 7001, 0 picks a free one; the second output line names it) a datagram "discover"
// is answered to its sender with one line for the unit: device "<host name>" 1 <TCP port in hex>
// (system name, bus ID, serial number).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dratavia.BRABEVIO.Commands;

namespace DeviceStandIn
{
    public static partial class Program
    {
        private static void AnswerDiscovery(int udpPort, int tcpPort)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            Console.WriteLine("discovery on udp 127.0.0.1:" + ((IPEndPoint)udp.Client.LocalEndPoint).Port);
            SerendipityCommand device = new SerendipityCommand();
            device.CommandName = "device";
            device.Channels.Add(Dns.GetHostName());
            device.Indices.Add(1);
            device.Tokens.Add(new SerendipityCommandToken(tcpPort.ToString("X8"), SerendipityCommandArgumentType.String));
            byte[] reply = Encoding.UTF8.GetBytes(device.CommandString + "\r\n");
            new Thread(delegate()
            {
                while (true)
                {
                    IPEndPoint from = null;
                    try
                    {
                        if (Encoding.UTF8.GetString(udp.Receive(ref from)).Trim() != "discover")
                            continue;
                        udp.Send(reply, reply.Length, from);
                        Console.WriteLine("discovery: beacon from " + from + "  ->  " + device.CommandString);
                    }
                    catch (SocketException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
