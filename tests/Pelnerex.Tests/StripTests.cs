using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.LxControls;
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
                LevelInSubPanel level = new LevelInSubPanel(panel, store, 1, false, AppView.CRTriuneDisplayList, AppView.SRTriuneDisplayList, AppView.SRDelayDisplayList, view.Grid);
                level.Expanded = false;
                panel.AddSubPanel(level);
                group.AddPanel(panel);
                levels.Add(level);
            }
            view.Grid.LayoutGroupPanels();
            view.Grid.Create();
            view.Registry.ViewCreate(view);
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
            view.Grid.ViewportRectangle = new Rectangle(0, 0, 60, 400);
            Assert.Equal(new IAttributeStore[] { mic1 }, view.Registry.MeterSet.Select(m => m.Channel));
            Assert.Equal("level_pre", view.Registry.MeterSet[0].Meter);

            group.SetValue("Expanded", false);
            Assert.Empty(view.Registry.MeterSet);
            group.SetValue("Expanded", true);
            view.Grid.MetersEnabled = false;
            Assert.Empty(view.Registry.MeterSet);
        }

        [Fact]
        public void MeterDataReachesTheStripsMeter()
        {
            StripView view = new StripView();
            AttributeStore mic = Store("mute", false);
            LevelInSubPanel level = Strips(view, new AttributeStore(), mic)[0];
            view.Registry.SetMeterValue(mic, "level_pre", -12f);
            view.Registry.MetersReceived();
            Assert.Equal(-12f, level.LevelMeters[0].Value);
        }

        [Fact]
        public void MuteButtonWritesTheChannelsMute()
        {
            StripView view = new StripView();
            AttributeStore mic = Store("mute", false);
            LevelInSubPanel level = Strips(view, new AttributeStore(), mic)[0];
            level.Controls.OfType<LxButton>().Last().PerformClick();
            Assert.Equal(true, mic.GetValue("mute"));
        }
    }
}
