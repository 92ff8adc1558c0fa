/*
 * Tests the channel strip panels and how meter data reaches them. StripView pairs a
 * ViewMeterRegistry with a PanelGrid: every notification goes to the registry, and MetersUpdated
 * makes the grid refresh its meters. Strips assembles a group panel of level strips over bare
 * attribute stores and links the grid's visible-meter changes to the registry, so the registry's
 * meter set follows the viewport, group expansion and MetersEnabled. The automixer tests drive
 * AutomixerView inside the started application. The last test also points the Connect registry
 * settings at an external process, then kills it and clears the port in finally.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.LxControls;
using Dratavia.BRABEVIO.Util;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class StripTests
    {
        private class StripView : ViewFormImpl
        {
            public ViewMeterRegistry Registry = new ViewMeterRegistry();
            public PanelGrid Grid = new PanelGrid();

            protected override void OnNotify(INotification notification)
            {
                Registry.OnNotify(this, notification);
                if (notification.Message == NotificationMessage.MetersUpdated)
                    Grid.UpdateMeters();
            }
        }

        /// <summary>
        /// A group panel following groupStore with a mono level strip per channel, as AutomixerView builds them.
        /// </summary>
        private static List<LevelInSubPanel> Strips(StripView view, IAttributeStore groupStore, params IAttributeStore[] channels)
        {
            ChannelGroupPanel group = new ChannelGroupPanel(null, view.Grid, groupStore);
            view.Grid.AddPanelGroup(group);
            List<LevelInSubPanel> levels = new List<LevelInSubPanel>();
            foreach (IAttributeStore store in channels)
            {
                ChannelPanel panel = new ChannelPanel(group);
                panel.BindControls(store);
                // Each strip is one mono level panel bound to the same store as its channel panel.
                // It starts collapsed, and its meter is still requested (first test).
                LevelInSubPanel level = new LevelInSubPanel(panel, store, 1, false, AppView.CRTriuneDisplayList, AppView.SRTriuneDisplayList, AppView.SRDelayDisplayList, view.Grid);
                level.Expanded = false;
                panel.AddSubPanel(level);
                group.AddPanel(panel);
                levels.Add(level);
            }
            view.Grid.LayoutGroupPanels();
            view.Grid.Create();
            view.Registry.ViewCreate(view);
            // The handler keeps the registry in step with later changes in what the grid shows,
            // and the explicit call seeds the set once after creation.
            view.Grid.VisibleMetersChanged += (sender, args) => view.Registry.UpdateMeterSet(view, args.MeterSet);
            view.Registry.UpdateMeterSet(view, view.Grid.DetermineVisibleMeters());
            return levels;
        }

        private static AttributeStore Store(string name, object value)
        {
            AttributeStore store = new AttributeStore();
            store.AddAttribute(name, value);
            return store;
        }

        [Fact]
        public void RegistryAsksOnlyForMetersInViewOfOpenGroups()
        {
            StripView view = new StripView();
            AttributeStore group = Store("Expanded", true), mic1 = Store("mute", false), mic2 = Store("mute", false);
            Strips(view, group, mic1, mic2);
            // A 60-pixel-wide viewport shows only the first strip, so only mic1's level_pre meter
            // is requested.
            view.Grid.ViewportRectangle = new Rectangle(0, 0, 60, 400);
            Assert.Equal(new IAttributeStore[] { mic1 }, view.Registry.MeterSet.Select(m => m.Channel));
            Assert.Equal("level_pre", view.Registry.MeterSet[0].Meter);

            // Collapsing the group empties the set, and so does turning meters off with the group
            // open.
            group.SetValue("Expanded", false);
            Assert.Empty(view.Registry.MeterSet);
            group.SetValue("Expanded", true);
            view.Grid.MetersEnabled = false;
            Assert.Empty(view.Registry.MeterSet);
        }

        [Fact]
        public void MuteButtonWritesTheChannelsMute()
        {
            StripView view = new StripView();
            AttributeStore mic = Store("mute", false);
            LevelInSubPanel level = Strips(view, new AttributeStore(), mic)[0];
            // The strip's last LxButton writes true into the store's mute attribute.
            level.Controls.OfType<LxButton>().Last().PerformClick();
            Assert.Equal(true, mic.GetValue("mute"));
        }

        /// <summary>
        /// The main window showing the automixer of a chain with Mic 1..3, the named ones in automixer group 1.
        /// </summary>
        private static Form OpenAutomixer(params string[] automixed)
        {
            Program.Start(new string[0]).Show();
            DeviceChain chain = Application.CurrentDeviceChain;
            chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C8"));
            chain.ChannelManager.RequestAddChannel(new VirtualChannelDefinition("Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
                SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, null), 3);
            // Setting am_en puts each named mic in automixer group 1, as the doc comment says.
            foreach (string name in automixed)
                chain.ChannelManager.LookupChannel(name).AttributeStore.SetValue("am_en", true);
            return (Form)DocViewFactory.Instance.ShowView("AutomixerView", chain);
        }

        private static T Find<T>(Control view, string name) where T : Control
        {
            return (T)view.Controls.Find(name, true)[0];
        }

        private static List<ChannelPanel> StripsOf(Form view)
        {
            return Find<ScrollablePanelGrid>(view, "scrollablePanelGrid1").PanelGrid.GroupPanels.SelectMany(g => g.Panels).ToList();
        }

        private static string[] Names(Form view)
        {
            return StripsOf(view).Select(p => (string)p.BindingCollection.AttributeStore.GetValue("name")).ToArray();
        }

        [Fact]
        public void AutomixerAddsAndRemovesChannelsOfTheSelectedGroup()
        {
            try
            {
                Form view = OpenAutomixer("Mic 1");
                ComboBox combo = Find<ComboBox>(view, "comboBox1");
                // Index 1 is group 2, and it starts empty because Mic 1 is in group 1.
                combo.SelectedIndex = 1;
                Assert.Empty(Names(view));
                Find<Button>(view, "addChannels").PerformClick();
                Form add = (Form)DocViewFactory.Instance.FindView("AMAddChannelView", Application.CurrentDeviceChain);
                ListView candidates = add.Controls.OfType<ListView>().Single();
                // The add dialog lists all three mics, including Mic 1 though it already belongs
                // to group 1.
                Assert.Equal(new[] { "Mic 1", "Mic 2", "Mic 3" }, candidates.Items.Cast<ListViewItem>().Select(i => i.Text));
                candidates.Items[0].Selected = candidates.Items[2].Selected = true;
                // Adding Mic 1 and Mic 3 moves Mic 1 out of group 1, which the combo then shows as
                // "(empty)" while group 2 counts two microphones.
                add.Controls.OfType<Button>().First().PerformClick();
                Assert.Equal(new[] { "Mic 1", "Mic 3" }, Names(view));
                Assert.Equal(Application.InputSubPanelCaptionColor, StripsOf(view)[0].SubPanels.OfType<LevelInSubPanel>().Single().CaptionBackColor);
                Assert.Equal(new[] { "1 - (empty)", "2 - (2 microphones)" }, combo.Items.Cast<object>().Take(2).Select(combo.GetItemText));

                Find<ListView>(view, "listView1").Items[0].Selected = true;
                // Removing the first strip takes Mic 1 out of the group, clears its am_en, and
                // brings the combo text down to the singular form.
                Find<Button>(view, "removeChannels").PerformClick();
                Assert.Equal(new[] { "Mic 3" }, Names(view));
                Assert.Equal("2 - (1 microphone)", combo.Text);
                Assert.Equal(false, Application.CurrentDeviceChain.ChannelManager.LookupChannel("Mic 1").AttributeStore.GetValue("am_en"));
            }
            finally
            {
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void StandInsMeterDataReachesTheStripsThroughTheChain()
        {
            BlockingCollection<string> output = new BlockingCollection<string>();
            // Lines the process writes arrive in output, and the next one is expected as
            // "host:port", of which only the port is saved as TcpPort.
            Process standIn = DiscoveryTests.StandIn(output);
            RegistryPersistence connect = new RegistryPersistence(Application.SettingsRegKeyBase + @"\Connect");
            try
            {
                connect.AddSetting("TcpPort", ConnectionTests.Next(output).Split(':')[1]);
                connect.SaveSettings();
                Form view = OpenAutomixer("Mic 1", "Mic 2");
                // Mic 2 is muted before connecting, so its meter must read -128 while Mic 1's
                // rises above -60.
                Application.CurrentDeviceChain.ChannelManager.LookupChannel("Mic 2").AttributeStore.SetValue("mute", true);
                Application.CurrentDeviceChain.Connect(new CommandLineConnectParser("127.0.0.1"));
                List<LxLEDMeter> meters = StripsOf(view).Select(p => p.SubPanels.OfType<LevelInSubPanel>().Single().LevelMeters[0]).ToList();
                // Polls until the meter values from the process have passed through the chain into
                // both strips.
                ConnectionTests.Until(() => meters[0].Value > -60 && meters[1].Value == -128);
            }
            finally
            {
                standIn.Kill();
                // Clearing TcpPort keeps later runs from connecting to the killed process's port.
                connect.AddSetting("TcpPort", string.Empty);
                connect.SaveSettings();
                DocViewFactory.Instance.Destroy();
            }
        }
    }
}
