using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.DocView;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class ConnectionTests
    {
        internal static NetworkCommPort Port(int tcpPort, BlockingCollection<string> received)
        {
            NetworkCommPort port = new NetworkCommPort();
            port.AttributeStore.SetValue("Address", "127.0.0.1");
            port.AttributeStore.SetValue("TcpPort", tcpPort);
            port.ApplySettings();
            port.ReceivedCommand += delegate(ICommPort sender, string command, CommPortControl control) { received.Add(command); };
            return port;
        }

        internal static T Next<T>(BlockingCollection<T> received)
        {
            T item;
            Assert.True(received.TryTake(out item, 5000));
            return item;
        }

        [Fact]
        public void SetSentToTheStandInComesBackAsVal()
        {
            Process standIn = Process.Start(new ProcessStartInfo("mono", "DeviceStandIn.exe 0") { UseShellExecute = false,
                RedirectStandardOutput = true, RedirectStandardInput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                BlockingCollection<string> received = new BlockingCollection<string>();
                NetworkCommPort port = Port(int.Parse(standIn.StandardOutput.ReadLine().Split(':')[1]), received);
                port.StartTransport(true);
                Assert.True(SpinWait.SpinUntil(delegate() { return port.Online; }, 5000));
                port.SendCommand("vcdef \"Mic 1\" mono analog 1 1");
                port.SendCommand("set fader \"Mic 1\" -10");
                port.SendCommand("get fader");
                Assert.Equal("vcdef \"Mic 1\" mono analog 1 1", Next(received));
                Assert.Equal("val fader \"Mic 1\" -10", Next(received));
                Assert.Equal("error ArgumentMismatch get fader", Next(received));
                port.StartTransport(false);
            }
            finally
            {
                standIn.Kill();
            }
        }

        [Fact]
        public void ReceivedBytesAreSplitIntoLinesAndMeterData()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            BlockingCollection<string> received = new BlockingCollection<string>();
            NetworkCommPort port = Port(((IPEndPoint)device.LocalEndpoint).Port, received);
            BlockingCollection<byte[]> meters = new BlockingCollection<byte[]>();
            port.ReceivedMeterData += delegate(ICommPort sender, byte[] data, int length) { meters.Add(data); };
            port.StartTransport(true);
            using (TcpClient client = device.AcceptTcpClient())
            {
                foreach (string chunk in new string[] { "val mute \"Mic 1\" 1\r\nval fa", "der \"Mic 1\" -10\rmtr 0aff\r", "\nerror x\n" })
                {
                    client.GetStream().Write(Encoding.ASCII.GetBytes(chunk), 0, chunk.Length);
                    Thread.Sleep(100);
                }
                Assert.Equal("val mute \"Mic 1\" 1", Next(received));
                Assert.Equal("val fader \"Mic 1\" -10", Next(received));
                Assert.Equal("error x", Next(received));
                Assert.Equal(new byte[] { 0x0a, 0xff }, Next(meters));
            }
            port.StartTransport(false);
            device.Stop();
        }

        [Fact]
        public void AnAddressWithNothingListeningGivesCommPortError()
        {
            TcpListener unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            unused.Stop();
            NetworkCommPort port = Port(((IPEndPoint)unused.LocalEndpoint).Port, new BlockingCollection<string>());
            BlockingCollection<object[]> errors = new BlockingCollection<object[]>();
            port.Notify += delegate(INotification n) { if (n.Message == NotificationMessage.CommPortError) errors.Add(n.Parameters); };
            port.StartTransport(true);
            object[] error = Next(errors);
            Assert.Same(port, error[0]);
            Assert.NotEmpty(((TransportError)error[1]).Message);
            Assert.False(port.Online);
        }

        [Fact]
        public void ConsoleMasksPasswordsInSentLines()
        {
            DocViewFactory factory = new DocViewFactory();
            Program.RegisterTemplates(factory);
            ICommPort port = (ICommPort)factory.CreateDocument("NetworkCommPort", null);
            Form view = (Form)factory.CreateView("DataConsoleView", (IDocument)port, null);
            port.SendCommand("set auth_password \"secret\"", CommPortControl.HighPriority);
            port.SendCommand("authenticate \"admin\" \"secret\"");
            string log = view.Controls.Find("rxTextBox", true)[0].Text;
            Assert.Contains("[Offline] : set auth_password \"****\"", log);
            Assert.Contains("[Offline] : authenticate \"admin\" \"****\"", log);
            Assert.DoesNotContain("secret", log);
            factory.Destroy();
        }
    }
}
