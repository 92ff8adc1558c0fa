/*
 * Tests the project conversion wizard, which moves a design onto other device types.
 * TwelveMicsOnAC16 puts twelve mono mics on one C16, with Mic 1 muted. The first test drives
 * ProjectConversionView directly and picks a C8 as the new device. The second saves that design
 * and opens it while connected to a DeviceStandIn that reports a C8 with TEL1. Opening starts the
 * wizard, and a timer clicks through it.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Pelnerex.InstantDesigner;
using Dratavia.BRABEVIO.Util;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Mono table mic definition, also used by ConnectionTests; adding it with a count gives
        /// the names "Mic 1", "Mic 2" and so on that the assertions look up.
        /// </summary>
        internal static readonly VirtualChannelDefinition Mic = new VirtualChannelDefinition("Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
            SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, null);

        /// <summary>
        /// Works on Application.CurrentDeviceChain, so Program.Start must run first.
        /// </summary>
        private static DeviceChain TwelveMicsOnAC16()
        {
            DeviceChain chain = Application.CurrentDeviceChain;
            chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C16"));
            chain.ChannelManager.RequestAddChannel(Mic, 12);
            chain.ChannelManager.LookupChannel("Mic 1").AttributeStore.SetValue("mute", true);
            return chain;
        }

        private static void Click(Form view, string button)
        {
            WizardTests.Field<Button>(view, button).PerformClick();
        }

        [Fact]
        public void ConversionKeepsWhatTheNewDevicesHoldWithItsParametersAndDropsTheRest()
        {
            AppView appView = Program.Start(new string[0]);
            try
            {
                DeviceChain chain = TwelveMicsOnAC16();
                ProjectConversionView view = (ProjectConversionView)DocViewFactory.Instance.CreateView("ProjectConversionView", chain, appView);
                // The DeviceChainConvertProject notification carrying the chain sets up the
                // wizard. The new device is chosen on InstantDesignerChannelManager, and the real
                // chain keeps its C16 until Finish.
                view.SendNotify(chain, NotificationMessage.DeviceChainConvertProject, new object[] { chain });
                view.Show();
                IChannelManager design = chain.InstantDesignerChannelManager;
                design.RemoveDevice(design.Devices[0]);
                design.AddDevice(SerendipityDeviceDescription.Find("C8"));
                Assert.Equal("C16", chain.Devices.Single().DeviceType);
                Click(view, "bnNext");

                ChannelSelectionPage page = WizardTests.Field<ChannelSelectionPage>(view, "channelPage");
                // A C8 takes eight of the twelve mics, so Mic 9 to Mic 12 are discarded by
                // default.
                Assert.Equal(new[] { "Mic 9", "Mic 10", "Mic 11", "Mic 12" }, page.DiscardedChannels.Select(channel => channel.Name));
                ListView list = WizardTests.Field<ListView>(page, "channelsList");
                // Items[1] is Mic 2, which is unchecked and so dropped. Checking Items[8] (Mic 9)
                // is refused and it stays unchecked; CloseNextMessageBox is set up first to
                // dismiss the message box this brings up.
                list.Items[1].Checked = false;
                WizardTests.CloseNextMessageBox();
                list.Items[8].Checked = true;
                Assert.False(list.Items[8].Checked);
                Click(view, "bnFinish");

                Assert.Equal("C8", chain.Devices.Single().DeviceType);
                // The kept channels are Mic 1 and Mic 3 to Mic 8, with no renumbering. Mic 1 keeps
                // its mute, and Mic 8 has physical channel index 7.
                Assert.Equal(new[] { 1, 3, 4, 5, 6, 7, 8 }, chain.ChannelManager.Channels.Select(channel => int.Parse(channel.Name.Substring(4))));
                Assert.True((bool)chain.ChannelManager.LookupChannel("Mic 1").AttributeStore.GetValue("mute"));
                Assert.Equal(7, ((VirtualChannel)chain.ChannelManager.LookupChannel("Mic 8")).PhysicalChannelIndex);
            }
            finally
            {
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void OpeningAProjectWhileConnectedToOtherDevicesStartsTheConversionOnThem()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            // The "C8:TEL1" argument sets the unit DeviceStandIn reports; its first two lines give
            // the TCP port and then the discovery port.
            Process standIn = DiscoveryTests.StandIn(lines, "C8:TEL1");
            RegistryPersistence connect = new RegistryPersistence(Application.SettingsRegKeyBase + @"\Connect");
            string path = Path.GetTempFileName();
            try
            {
                connect.AddSetting("TcpPort", ConnectionTests.Next(lines).Split(':')[1]);
                connect.AddSetting("DiscoveryPort", ConnectionTests.Next(lines).Split(':')[1]);
                connect.SaveSettings();
                Program.Start(new string[0]);
                Application app = AppView.Application;
                TwelveMicsOnAC16();
                Assert.Null(app.SaveProject(Application.CurrentProject, path));
                bool found = false;
                app.Notify += delegate(INotification n) { found |= n.Message == NotificationMessage.DiscoveryUDPFinished; };
                // A discovery beacon runs first, and the test waits for DiscoveryUDPFinished
                // before connecting.
                app.SendNotify(NotificationMessage.DiscoverySendBeacon, DocViewNotification.EmptyParameters);
                ConnectionTests.Until(() => found);
                app.ConnectToAddress("127.0.0.1");
                ConnectionTests.Until(() => Application.CurrentDeviceChain.CommPort.Online);
                // The assertions right after OpenProject already see the C8, so the wizard has to
                // finish before OpenProject returns. The WinForms timer therefore polls every 100
                // ms for the ProjectConversionView, then stops and clicks Next and Finish.
                Timer timer = new Timer() { Interval = 100, Enabled = true };
                timer.Tick += delegate
                {
                    Form view = System.Windows.Forms.Application.OpenForms.OfType<ProjectConversionView>().FirstOrDefault();
                    if (view == null)
                        return;
                    timer.Stop();
                    Click(view, "bnNext");
                    Click(view, "bnFinish");
                };
                Assert.Null(app.OpenProject(path));
                DeviceChain chain = Application.CurrentDeviceChain;
                // The C16 project must end up on the discovered C8 with its TEL1 plugin, with
                // eight channels kept and the chain back online.
                Assert.Equal("C8 TEL1", chain.Devices.Single().DeviceType + " " + chain.Devices.Single().PluginType);
                Assert.Equal(8, chain.ChannelManager.Channels.Count);
                ConnectionTests.Until(() => chain.CommPort != null && chain.CommPort.Online);
            }
            finally
            {
                standIn.Kill();
                connect.AddSetting("TcpPort", string.Empty);
                connect.AddSetting("DiscoveryPort", string.Empty);
                connect.SaveSettings();
                File.Delete(path);
                DocViewFactory.Instance.Destroy();
            }
        }
    }
}
