using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class WizardTests
    {
        private static readonly VirtualChannelDefinition Mic = new VirtualChannelDefinition("Table Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved },
            SignalClass.MicrophoneWired, SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, null);
        private static readonly VirtualChannelDefinition Amp = new VirtualChannelDefinition("Amplifier", VirtualChannelType.Stereo, new[] { PhysicalChannelType.AnalogOut },
            SignalClass.ExternalAmplifier, SignalInput.None, SignalOutput.ExternalAmplifier, 0f, 0f, null);
        private static readonly VirtualChannelDefinition Phone = new VirtualChannelDefinition("Phone", VirtualChannelType.Mono,
            new[] { PhysicalChannelType.AnalogLocalPhoneCheck, PhysicalChannelType.AnalogTelecomPhoneCheck }, SignalClass.AnalogTelephone, SignalInput.Telephone, SignalOutput.Telephone, 0f, 0f, null);

        private static T Field<T>(object owner, string name)
        {
            for (System.Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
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
                chain.Notify += delegate(INotification n) { notes.Add(new object[] { n.Message }.Concat(n.Parameters).ToArray()); };
                chain.ChannelManager.AddDevice(SerendipityDeviceDescription.Find("C8"));
                chain.ChannelManager.RequestAddChannel(Mic, 2);
                chain.ChannelManager.RequestAddChannel(Amp, 1);
                GroupEditView view = (GroupEditView)DocViewFactory.Instance.ShowView("GroupEditView", chain);
                TreeView tree = Field<TreeView>(view, "channelGroupsTree");
                ListView list = Field<ListView>(view, "channelsList");

                Field<TextBox>(view, "groupLabel").Text = "Podium";
                Field<Button>(view, "addChannelGroup").PerformClick();
                Assert.Equal("Podium", tree.SelectedNode.Text);
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "Table Mic 2").Selected = true;
                Field<Button>(view, "addToGroup").PerformClick();
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "Table Mic 1").Selected = true;
                Field<Button>(view, "addToGroup").PerformClick();
                Assert.Equal(new object[] { NotificationMessage.ChannelGroupAddedChannel, "Podium", "Table Mic 1", true }, notes.Last());
                Assert.Equal(new[] { "Table Mic 1", "Table Mic 2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "Amplifier 1").Selected = true;
                Field<Button>(view, "addToGroup").PerformClick();
                Assert.Contains("not compatible", Field<TextBox>(view, "errorText").Text);

                typeof(GroupEditView).GetMethod("channelGroupsTree_AfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { tree, new NodeLabelEditEventArgs(tree.Nodes[0], "Stage") });
                Assert.Equal("Stage", tree.Nodes[0].Text);
                chain.SendNotify(NotificationMessage.ChannelGroupRemovedChannel, new object[] { "Other", "Table Mic 1", true });
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Field<Button>(view, "removeFromGroup").PerformClick();
                Assert.Equal("Table Mic 2", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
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
