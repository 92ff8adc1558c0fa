/*
 * Tests NetworkCommPort and whole DeviceChains over loopback TCP. The helpers build a port from
 * its Address and TcpPort attributes, wait up to five seconds for a queued item, and poll a
 * condition while pumping Windows Forms messages. The end-to-end tests start DeviceStandIn through
 * DiscoveryTests.StandIn and read its first output line for the TCP port. They save that port
 * under the Connect registry key before Program.Start. In finally they kill the process, write an
 * empty TcpPort and destroy the DocViewFactory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class ConnectionTests
    {
        /// <summary>
        /// Every complete line the port receives goes into received, where Next can wait for it.
        /// </summary>
        internal static NetworkCommPort Port(int tcpPort, BlockingCollection<string> received)
        {
            NetworkCommPort port = new NetworkCommPort();
            port.AttributeStore.SetValue("Address", "127.0.0.1");
            port.AttributeStore.SetValue("TcpPort", tcpPort);
            port.ApplySettings();
            port.ReceivedCommand += delegate(ICommPort sender, string command, CommPortControl control) { received.Add(command); };
            return port;
        }

        /// <summary>
        /// Fails the test instead of blocking when nothing arrives within 5000 ms.
        /// </summary>
        internal static T Next<T>(BlockingCollection<T> received)
        {
            T item;
            Assert.True(received.TryTake(out item, 5000));
            return item;
        }

        /// <summary>
        /// DoEvents runs on every spin, so UI-thread work can go on while the condition is polled;
        /// the test fails after 5000 ms.
        /// </summary>
        internal static void Until(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(delegate() { System.Windows.Forms.Application.DoEvents(); return condition(); }, 5000));
        }

        [Fact]
        public void ConnectArgumentLinksTheChainToTheStandInBothWays()
        {
            BlockingCollection<string> output = new BlockingCollection<string>();
            Process standIn = DiscoveryTests.StandIn(output);
            RegistryPersistence connect = new RegistryPersistence(Application.SettingsRegKeyBase + @"\Connect");
            try
            {
                // The first output line has the form "...:port"; the segment after the colon is
                // the TCP port DeviceStandIn listens on.
                connect.AddSetting("TcpPort", Next(output).Split(':')[1]);
                connect.SaveSettings();
                Program.Start(new string[0]);
                DeviceChain chain = Application.CurrentDeviceChain;
                chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C8"));
                chain.ChannelManager.RequestAddChannel(new VirtualChannelDefinition("Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
                    SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, null), 1);
                bool designSent = false;
                // Any DeviceChainOnlineStatus notification counts here, whatever its parameters.
                chain.Notify += delegate(INotification n) { designSent |= n.Message == NotificationMessage.DeviceChainOnlineStatus; };
                chain.Connect(new CommandLineConnectParser("127.0.0.1"));
                Until(delegate() { return designSent; });
                chain.CommPort.SendCommand("ping");
                string line = null;
                // DeviceStandIn prints what the client sends as lines starting "client: "; lines
                // are taken off until the ping shows up.
                Until(delegate() { return output.TryTake(out line) && line.StartsWith("client: ping"); });

                // A line written to the process's standard input reaches the chain, which must set
                // mute on "Mic 1". The device-side get safety_mute must then be answered with the
                // chain's value as 1.
                standIn.StandardInput.WriteLine("set mute \"Mic 1\" 1");
                Until(delegate() { return (bool)chain.ChannelManager.LookupChannel("Mic 1").AttributeStore.GetValue("mute"); });
                chain.AttributeStore.SetValue("safety_mute", true);
                standIn.StandardInput.WriteLine("get safety_mute");
                Until(delegate() { return output.TryTake(out line) && line.EndsWith(" val safety_mute 1"); });
                chain.StartTransports(false);
            }
            finally
            {
                standIn.Kill();
                connect.AddSetting("TcpPort", string.Empty);
                connect.SaveSettings();
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void AProjectOpenedWhileOnlineLeavesOnTheDevicesOnlyItsDesign()
        {
            BlockingCollection<string> output = new BlockingCollection<string>();
            Process standIn = DiscoveryTests.StandIn(output);
            RegistryPersistence connect = new RegistryPersistence(Application.SettingsRegKeyBase + @"\Connect");
            string path = System.IO.Path.GetTempFileName();
            try
            {
                connect.AddSetting("TcpPort", Next(output).Split(':')[1]);
                connect.SaveSettings();
                Program.Start(new string[0]);
                Application app = AppView.Application;
                // The first pass puts Mic 1 and Mic 2 on a C12, with Mic 2 in group Mics, saves
                // that project to path and starts a new project. The second pass adds Mic 1 to Mic
                // 3 with Mic 3 in Mics, and that design is the one online when the saved project
                // is opened.
                foreach (int mics in new[] { 2, 3 })
                {
                    Application.CurrentDeviceChain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C12"));
                    Application.CurrentDeviceChain.ChannelManager.RequestAddChannel(ConversionTests.Mic, mics);
                    Application.CurrentDeviceChain.ChannelManager.RequestAddChannelGroup("Mics", true, new List<string> { "Mic " + mics });
                    if (mics == 2)
                    {
                        Assert.Null(app.SaveProject(Application.CurrentProject, path));
                        app.NewProject();
                    }
                }
                bool online = false;
                // Only an online status whose second parameter is true counts. The flag is reset
                // before OpenProject, so the second wait is for the reconnect after opening.
                app.Notify += delegate(INotification n) { online |= n.Message == NotificationMessage.DeviceChainOnlineStatus && (bool)n.Parameters[1]; };
                app.ConnectToAddress("127.0.0.1");
                Until(() => online);
                online = false;
                Assert.Null(app.OpenProject(path));
                Until(() => online);
                List<string> lines = new List<string>();
                Application.CurrentDeviceChain.CommPort.SendCommand("vcglist \"Mics\"");
                Application.CurrentDeviceChain.CommPort.SendCommand("get fader \"Mic 3\"");
                // Collects every line until the reply to the fader get appears; the checks below
                // expect the earlier vcglist reply to be in by then.
                Until(delegate() { for (string line; output.TryTake(out line); ) lines.Add(line); return lines.Any(line => line.StartsWith("client: get fader")); });
                // The opened design must replace the one on the devices: no NameInUse error, Mics
                // holds only Mic 2, and Mic 3 is unknown.
                Assert.DoesNotContain(lines, line => line.Contains("error NameInUse"));
                Assert.Contains("client: vcglist \"Mics\"  ->  vcglist \"Mics\" \"Mic 2\"", lines);
                Assert.Contains(lines, line => line.StartsWith("client: get fader \"Mic 3\"  ->  error UnknownChannel"));
            }
            finally
            {
                standIn.Kill();
                connect.AddSetting("TcpPort", string.Empty);
                connect.SaveSettings();
                System.IO.File.Delete(path);
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void ReceivedBytesAreSplitIntoLinesAndMeterData()
        {
            // Port 0 lets the system choose a free port; the listener acts as the device end.
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            BlockingCollection<string> received = new BlockingCollection<string>();
            NetworkCommPort port = Port(((IPEndPoint)device.LocalEndpoint).Port, received);
            BlockingCollection<byte[]> meters = new BlockingCollection<byte[]>();
            port.ReceivedMeterData += delegate(ICommPort sender, byte[] data, int length) { meters.Add(data); };
            port.StartTransport(true);
            using (TcpClient client = device.AcceptTcpClient())
            {
                // The chunks split a line in the middle and end lines with "\r\n", a lone "\r",
                // and a "\r" whose "\n" comes in the next chunk. The checks show each of these
                // ends one line with no empty line between, and the "mtr" line arrives as the
                // meter bytes 0x0a 0xff instead of as a command.
                foreach (string chunk in new string[] { "val mute \"Mic 1\" 1\r\nval fa", "der \"Mic 1\" -10\rmtr 0aff\r", "\nerror x\n" })
                {
                    client.GetStream().Write(Encoding.ASCII.GetBytes(chunk), 0, chunk.Length);
                    // The pause lets each chunk arrive on its own rather than merged with the
                    // next.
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
            // Starting and stopping a listener gives a loopback port with, most likely, nothing
            // listening on it.
            TcpListener unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            unused.Stop();
            NetworkCommPort port = Port(((IPEndPoint)unused.LocalEndpoint).Port, new BlockingCollection<string>());
            BlockingCollection<object[]> errors = new BlockingCollection<object[]>();
            // The CommPortError parameters must be the port itself and a TransportError with a
            // message, and the port must stay offline.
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
            // The port is never started, so each sent line is logged with the "[Offline]" tag.
            ICommPort port = (ICommPort)factory.CreateDocument("NetworkCommPort", null);
            Form view = (Form)factory.CreateView("DataConsoleView", (IDocument)port, null);
            // Quoted password values become four asterisks, both in set auth_password sent with
            // HighPriority and in the second argument of authenticate, and "secret" must not
            // appear anywhere in rxTextBox.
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
