/*
 * UI tests that start the application and drive the Instant Designer wizard and the group editor
 * through button clicks. Field reads private controls by reflection. CloseNextMessageBox dismisses
 * a modal box so that a click raising one can return. Each test tears its views down in a finally
 * block through the view factory. The wizard test checks when the wizard moves on and what Finish
 * puts on the real chain. The group test checks group edits, error text and tree updates against
 * notifications.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Pelnerex.InstantDesigner;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// Shared definitions. Mic is given the Reserved physical type, and after Finish its
        /// channel must carry the Analog type instead.
        /// </summary>
        private static readonly VirtualChannelDefinition Mic = new VirtualChannelDefinition("Table Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
            SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, null);
        private static readonly VirtualChannelDefinition Amp = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Stereo, new[] { PhysicalChannelType.AnalogOut },
            SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, 0f, null);
        private static readonly VirtualChannelDefinition Phone = new VirtualChannelDefinition("Phone", VirtualChannelType.Mono,
            new[] { PhysicalChannelType.AnalogLocalPhoneCheck, PhysicalChannelType.AnalogTelecomPhoneCheck }, SignalClass.AnalogTelephone, SignalInput.Telephone, SignalOutput.Telephone, 0f, 0f, null);

        /// <summary>
        /// Walks from the runtime type up through its base types and returns the first non-public
        /// instance field with that name, cast to T. Public fields are not matched. The loop's only
        /// exit is a match. Past System.Object the type becomes null, and the next GetField call
        /// throws. A field of another type makes the cast throw.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            for (System.Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }

        /// <summary>
        /// Closes the next message box once it shows.
        /// </summary>
        internal static void CloseNextMessageBox()
        {
            // This is the Windows Forms timer, so Tick runs on the UI thread. It still fires while
            // a modal message box pumps messages. It keeps ticking every 100 ms until a box is
            // found.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The match is by type name only, and the first open form with that name is
                // closed.
                Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    timer.Stop();
                    box.Close();
                }
            };
            timer.Start();
        }

        [Fact]
        public void WizardGoesOnOnlyWhenThePageCanAndFinishMakesTheDesignTheChains()
        {
            AppView appView = Program.Start(new string[0]);
            try
            {
                DeviceChain chain = Application.CurrentDeviceChain;
                InstantDesignerView view = (InstantDesignerView)DocViewFactory.Instance.CreateView("InstantDesignerView", chain, appView);
                // Read before the view is shown, so the comparison after the page changes shows
                // that the upload page keeps its splitter position.
                int splitterDistance = Field<UploadPage>(view, "uploadPage").AddressBookControl.SplitterDistance;
                view.Show();
                // The first Next moves from page 0 to page 1.
                Field<Button>(view, "bnNext").PerformClick();
                Assert.Equal(1, view.PageIndex);
                // The box must be armed before the click. With an empty design, Next shows a modal
                // box, and PerformClick does not return until it closes. The page index then stays
                // at 1.
                CloseNextMessageBox();
                Field<Button>(view, "bnNext").PerformClick();
                Assert.Equal(1, view.PageIndex);

                IChannelManager design = chain.InstantDesignerChannelManager;
                // Asks for ten mics, the stereo amplifier and the phone. Two Next clicks must then
                // settle on a single C12 device with the TEL1 card.
                design.RequestAddChannel(Mic, 10);
                design.RequestAddChannel(Amp, 1);
                design.RequestAddChannel(Phone, 1);
                Field<Button>(view, "bnNext").PerformClick();
                Field<Button>(view, "bnNext").PerformClick();
                Assert.Equal("C12 TEL1", design.Devices.Single().DeviceType + " " + design.Devices.Single().PluginType);
                // Finish stays disabled on the upload page until the offline option is chosen.
                Assert.False(Field<Button>(view, "bnFinish").Enabled);
                Assert.Equal(splitterDistance, Field<UploadPage>(view, "uploadPage").AddressBookControl.SplitterDistance);
                Field<RadioButton>(Field<UploadPage>(view, "uploadPage"), "offlineRadio").Checked = true;
                Assert.True(Field<Button>(view, "bnFinish").Enabled);
                Field<Button>(view, "bnFinish").PerformClick();

                VirtualChannel amp = (VirtualChannel)chain.ChannelManager.LookupChannel("Amplifier 1");
                // Finish moves the design onto the chain's real channel manager. The result is 13
                // channels on one C12 device. The stereo amplifier sits on bus 1 at index 1 and
                // takes 2 slots.
                Assert.Equal(13, chain.ChannelManager.Channels.Count);
                Assert.Equal("C12", chain.Devices.Single().DeviceType);
                Assert.Equal(new[] { 1, 1, 2 }, new[] { amp.BusID, amp.PhysicalChannelIndex, amp.Slots });
                Assert.Equal(PhysicalChannelType.Analog, ((VirtualChannel)chain.ChannelManager.LookupChannel("Table Mic 10")).PhysicalChannelType);
            }
            finally
            {
                // Destroy runs even when an assertion fails, so no views are left open for the
                // next test.
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void GroupEditingGoesThroughTheManagerAndUpdatesTheTree()
        {
            AppView appView = Program.Start(new string[0]);
            try
            {
                DeviceChain chain = Application.CurrentDeviceChain;
                List<object[]> notes = new List<object[]>();
                // Each notification is flattened into its message followed by its parameters, so
                // it can be compared as one array.
                chain.Notify += delegate(INotification n) { notes.Add(new object[] { n.Message }.Concat(n.Parameters).ToArray()); };
                chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C8"));
                chain.ChannelManager.RequestAddChannel(Mic, 2);
                chain.ChannelManager.RequestAddChannel(Amp, 1);
                GroupEditView view = (GroupEditView)DocViewFactory.Instance.ShowView("GroupEditView", chain);
                TreeView tree = Field<TreeView>(view, "channelGroupsTree");
                ListView list = Field<ListView>(view, "channelsList");

                Field<TextBox>(view, "groupLabel").Text = "Podium";
                // The new group, named from the label box, becomes the tree's selected node.
                Field<Button>(view, "addChannelGroup").PerformClick();
                Assert.Equal("Podium", tree.SelectedNode.Text);
                // Clears the selection so that only the chosen channel is added.
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "Table Mic 2").Selected = true;
                Field<Button>(view, "addToGroup").PerformClick();
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "Table Mic 1").Selected = true;
                Field<Button>(view, "addToGroup").PerformClick();
                // The last notification records Table Mic 1 being added to Podium with a true
                // flag.
                Assert.Equal(new object[] { NotificationMessage.ChannelGroupAddedChannel, "Podium", "Table Mic 1", true }, notes.Last());
                // Table Mic 2 was added first, yet the tree lists Table Mic 1 before it.
                Assert.Equal(new[] { "Table Mic 1", "Table Mic 2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "Amplifier 1").Selected = true;
                Field<Button>(view, "addToGroup").PerformClick();
                // An amplifier cannot join a group of mics. The view reports this in its error
                // box.
                Assert.Contains("not compatible", Field<TextBox>(view, "errorText").Text);

                // Calls the private label-edit handler directly with an event that renames the
                // group to Stage. This stands in for an in-place edit by a user.
                typeof(GroupEditView).GetMethod("channelGroupsTree_AfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { tree, new NodeLabelEditEventArgs(tree.Nodes[0], "Stage") });
                Assert.Equal("Stage", tree.Nodes[0].Text);
                // A removal notification for a different group must leave Stage untouched. Table
                // Mic 1 is still the first child, removed next by the button.
                chain.SendNotify(NotificationMessage.ChannelGroupRemovedChannel, new object[] { "Other", "Table Mic 1", true });
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Field<Button>(view, "removeFromGroup").PerformClick();
                Assert.Equal("Table Mic 2", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                // Removing the group empties both the tree and the manager's group list.
                Field<Button>(view, "removeChannelGroup").PerformClick();
                Assert.Empty(tree.Nodes);
                Assert.Empty(chain.ChannelManager.ChannelGroups);
            }
            finally
            {
                DocViewFactory.Instance.Destroy();
            }
        }
    }
}
