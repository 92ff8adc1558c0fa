// DEVICE STAND-IN part (see Program.cs): answers discovery. On UDP 127.0.0.1 (port from the second
// argument, default 7001, 0 picks a free one; the second output line names it) a datagram "discover"
// is answered to its sender with one line per unit: device "<host name>" <bus ID> <TCP port in hex>
// "<type>" "<plug-in card>". The units are the third argument, default C12: types with an optional
// card, bus ID 1 first, e.g. C8:TEL1,C12.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dratavia.BRABEVIO.Commands;

namespace DeviceStandIn
{
    public static partial class Program
    {
        private static void AnswerDiscovery(int udpPort, int tcpPort, string units)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            Console.WriteLine("discovery on udp 127.0.0.1:" + ((IPEndPoint)udp.Client.LocalEndPoint).Port);
            StringBuilder lines = new StringBuilder();
            string[] unit = units.Split(',');
            for (int i = 0; i < unit.Length; i++)
            {
                SerendipityCommand device = new SerendipityCommand();
                device.CommandName = "device";
                device.Channels.Add(Dns.GetHostName());
                device.Indices.Add(i + 1);
                device.Tokens.Add(new SerendipityCommandToken(tcpPort.ToString("X8"), SerendipityCommandArgumentType.String));
                foreach (string part in (unit[i] + ":").Split(':').Take(2))
                    device.Tokens.Add(new SerendipityCommandToken(part, SerendipityCommandArgumentType.UserString));
                lines.Append(device.CommandString + "\r\n");
            }
            byte[] reply = Encoding.UTF8.GetBytes(lines.ToString());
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
                        Console.WriteLine("discovery: beacon from " + from + "  ->  " + lines.ToString().Trim());
                    }
                    catch (SocketException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
