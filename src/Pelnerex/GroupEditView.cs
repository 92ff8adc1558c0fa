/*
 * Lets the user build channel groups from the channels of the document's DeviceChain. The left
 * list shows every channel under a kind heading, and the right tree shows each group as a
 * top-level node with its member channels as leaves. Button clicks, the Enter key and tree label
 * edits send requests to the ChannelManager. The controls change only when OnNotify receives the
 * matching notification, apart from a label edit the manager accepts, which the tree shows at
 * once. Create must run before anything else to fill both controls. Every list item and tree node
 * keeps a name in its Tag, and handlers use that name to find the item again.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Controls;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public class GroupEditView : ViewFormImpl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView channelGroupsTree;
		private System.Windows.Forms.Button addToGroup;
		private System.Windows.Forms.Button removeFromGroup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button addChannelGroup;
		private System.Windows.Forms.TextBox groupLabel;
		private System.Windows.Forms.Button removeChannelGroup;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.TextBox errorText;
		/// <summary>
		/// Each item's Tag is a channel name, and its list group is chosen by
		/// ListViewGroupNameFromVirtualChannel.
		/// </summary>
		private Dratavia.BRABEVIO.Controls.CustomListView channelsList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary>
		/// The key names set in InitializeComponent are the strings returned by
		/// ImageKeyFromVirtualChannel and the "group-open"/"group-closed" keys.
		/// </summary>
		private System.Windows.Forms.ImageList channelIcons;

		public GroupEditView()
		{
			InitializeComponent();

			// Add event handlers.
			this.groupLabel.KeyDown += new KeyEventHandler(groupLabel_KeyDown);
			this.groupLabel.KeyPress += new KeyPressEventHandler(groupLabel_KeyPress);
			this.groupLabel.TextChanged += new System.EventHandler(groupLabel_TextChanged);
			this.channelGroupsTree.AfterSelect += new TreeViewEventHandler(channelGroupsTree_AfterSelect);
			this.channelGroupsTree.AfterExpand += new TreeViewEventHandler(channelGroupsTree_AfterExpand);
			this.channelGroupsTree.AfterCollapse += new TreeViewEventHandler(channelGroupsTree_AfterCollapse);
			this.channelGroupsTree.AfterLabelEdit += new NodeLabelEditEventHandler(channelGroupsTree_AfterLabelEdit);
			this.channelsList.SelectedIndexChanged += new EventHandler(channelsList_SelectedIndexChanged);

			this.channelsList.Sorting = SortOrder.Ascending;
		}

		/// <summary>
		/// The tree shows a new label only if this handler leaves CancelEdit false. The node's Tag
		/// still holds the old name until the ChannelGroupRenamed or ChannelRenamed notification
		/// updates it.
		/// </summary>
		private void channelGroupsTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// This prevent the tree from showing the new name if the channel manager
			// rejects the name change.
			if (e.Label != null)
			{
				DeviceChain deviceChain = Document as DeviceChain;

				// A node with no parent is a group, so it goes through group rename; a leaf is a
				// channel. In both cases the old name is taken from the node's current Text.
				if (e.Node.Parent == null)
				{
					// Only tell the channel manager about the name change if it's good.
					if (!deviceChain.ChannelManager.RequestRenameChannelGroup(e.Node.Text, e.Label))
					{
						e.CancelEdit = true;
					}
				}
				else // Leaf node.
				{
					// Only tell the channel manager about the name change if it's good.
					if (!deviceChain.ChannelManager.RequestRenameChannel(e.Node.Text, e.Label))
					{
						e.CancelEdit = true;
					}
				}
			}
		}

		private void channelGroupsTree_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			// SelectedImageKey is kept equal to ImageKey so the icon does not change when the node
			// is selected.
			e.Node.ImageKey = "group-closed";
			e.Node.SelectedImageKey = e.Node.ImageKey;
		}

		private void channelGroupsTree_AfterExpand(object sender, TreeViewEventArgs e)
		{
			e.Node.ImageKey = "group-open";
			e.Node.SelectedImageKey = e.Node.ImageKey;
		}

		private void channelsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any tree node counts as a target, because addToGroup_Click climbs from a channel
			// leaf to its group.
			this.addToGroup.Enabled = this.channelsList.SelectedItems.Count > 0 && this.channelGroupsTree.SelectedNode != null;
		}

		private void channelGroupsTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.removeChannelGroup.Enabled = (this.channelGroupsTree.SelectedNode != null);
			this.addToGroup.Enabled = this.channelsList.SelectedItems.Count > 0 && this.channelGroupsTree.SelectedNode != null;
			// A node with no children is usually a channel leaf. An empty group also has no
			// children, but removeFromGroup_Click does nothing for a node without a parent.
			this.removeFromGroup.Enabled = this.channelGroupsTree.SelectedNode != null && this.channelGroupsTree.SelectedNode.Nodes.Count == 0;
		}

		private void groupLabel_TextChanged(object sender, EventArgs e)
		{
			// The text is trimmed only for this check; AddGroup uses the untrimmed text as the
			// group name.
			this.addChannelGroup.Enabled = (this.groupLabel.Text.Trim() != String.Empty);
		}

		private void groupLabel_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Get rid of the "ding" when the user presses the enter key.
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
			}
		}

		private void groupLabel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (this.groupLabel.Text.Trim() != String.Empty)
				{
					this.AddGroup();
				}
			}
		}

		/// <summary>
		/// The ChannelManager is read once here, and after that OnNotify keeps both controls up to
		/// date.
		/// </summary>
		public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
		{
			base.Create(document, template, factory, parent);

			DeviceChain deviceChain = document as DeviceChain;

			// Fill the list view.
			this.channelsList.Groups.Add("Inputs", "Inputs");
			this.channelsList.Groups.Add("Outputs", "Outputs");
			this.channelsList.Groups.Add("Phones", "Telephony");
			this.channelsList.Groups.Add("SigGens", "Signal Generators");
			this.channelsList.Groups.Add("Submixes", "Submixes");
			this.channelsList.Groups.Add("LogicIn", "Logic Inputs");
			this.channelsList.Groups.Add("LogicOut", "Logic Outputs");
			this.channelsList.Groups.Add("Remotes", "Remote Controls");
			this.channelsList.Groups.Add("TouchControls", "Touch Controls");
			foreach (VirtualChannel v in deviceChain.ChannelManager.Channels)
			{
				// Add the channel to the list.
				ListViewItem item = this.channelsList.Items.Add(v.Name);
				item.Tag = v.Name;
				item.Group = this.channelsList.Groups[ListViewGroupNameFromVirtualChannel(v)];
				item.ImageKey = ImageKeyFromVirtualChannel(v);
			}
			if (this.channelsList.Items.Count > 0)
			{
				// Selecting the first item lets addToGroup become enabled once a tree node is also
				// selected.
				this.channelsList.Items[0].Selected = true;
			}

			// Sort the list view.
			this.channelsList.ListViewItemSorter = new Dratavia.BRABEVIO.Util.LogicalSortListItemComparer();

			// Fill the tree view.
			TreeNode groupNode;
			TreeNode channelNode;
			foreach (VirtualChannelGroup group in deviceChain.ChannelManager.ChannelGroups)
			{
				groupNode = this.channelGroupsTree.Nodes.Add(group.Name);
				groupNode.Tag = group.Name;
				// The icon starts closed. The Expand call below raises AfterExpand, which switches
				// a group that has channels to "group-open".
				groupNode.ImageKey = "group-closed";
				groupNode.SelectedImageKey = groupNode.ImageKey;
				foreach (VirtualChannel v in group.Channels)
				{
					channelNode = groupNode.Nodes.Add(v.Name);
					channelNode.Tag = v.Name;
					channelNode.ImageKey = ImageKeyFromVirtualChannel(v);
					channelNode.SelectedImageKey = channelNode.ImageKey;
				}
				groupNode.Expand();
			}
			if (this.channelGroupsTree.Nodes.Count > 0)
			{
				// Setting SelectedNode raises AfterSelect, which sets the enabled state of the
				// group buttons.
				this.channelGroupsTree.SelectedNode = this.channelGroupsTree.Nodes[0];
			}

			// Sort the tree view.
			this.channelGroupsTree.TreeViewNodeSorter = new Dratavia.BRABEVIO.Util.LogicalSortTreeNodeComparer();
		}

		/// <summary>
		/// Returns a key from channelIcons based first on the virtual type and then, for control
		/// types, on the physical type. Any combination not listed, such as a ControlArray on an
		/// analog logic input, returns String.Empty.
		/// </summary>
		private string ImageKeyFromVirtualChannel(VirtualChannel channel)
		{
			string key = String.Empty;

			if (channel.VirtualChannelType == VirtualChannelType.Stereo)
			{
				key = "stereo";
			}
			else if (channel.VirtualChannelType == VirtualChannelType.Mono)
			{
				key = "mono";
			}
			else if (channel.VirtualChannelType == VirtualChannelType.Control)
			{
				if (channel.PhysicalChannelType == PhysicalChannelType.DigitalLogicInput)
				{
					key = "logic-in";
				}
				else if (channel.PhysicalChannelType == PhysicalChannelType.DigitalLogicOutput)
				{
					key = "logic-out";
				}
				else if (channel.PhysicalChannelType == PhysicalChannelType.AnalogLogicInput)
				{
					key = "analog-logic-in";
				}
				else if (channel.PhysicalChannelType == PhysicalChannelType.RemoteControl)
				{
					key = "hdx-remote-in";
				}
				else if (channel.PhysicalChannelType == PhysicalChannelType.TouchControl)
				{
					key = "touch-control";
				}
			}
			else if (channel.VirtualChannelType == VirtualChannelType.ControlArray)
			{
				if (channel.PhysicalChannelType == PhysicalChannelType.DigitalLogicInput)
				{
					key = "logic-array-in";
				}
				else if (channel.PhysicalChannelType == PhysicalChannelType.DigitalLogicOutput)
				{
					key = "logic-array-out";
				}
			}

			return key;
		}

		/// <summary>
		/// Checks run in order and the first match wins, so a telephone type that also counts as an
		/// input or output is filed under "Phones". Returns String.Empty when no check matches.
		/// </summary>
		private string ListViewGroupNameFromVirtualChannel(VirtualChannel channel)
		{
			if (PhysicalChannel.IsTelephone(channel.PhysicalChannelType))
			{
				return "Phones";
			}
			else if (PhysicalChannel.IsInput(channel.PhysicalChannelType))
			{
				return "Inputs";
			}
			else if (PhysicalChannel.IsOutput(channel.PhysicalChannelType))
			{
				return "Outputs";
			}
			else if (PhysicalChannel.IsSignalGenerator(channel.PhysicalChannelType))
			{
				return "SigGens";
			}
			else if (PhysicalChannel.IsSubmix(channel.PhysicalChannelType))
			{
				return "Submixes";
			}
			else if (PhysicalChannel.IsLogicInput(channel.PhysicalChannelType))
			{
				return "LogicIn";
			}
			else if (PhysicalChannel.IsLogicOutput(channel.PhysicalChannelType))
			{
				return "LogicOut";
			}
			else if (PhysicalChannel.IsRemoteControl(channel.PhysicalChannelType))
			{
				return "Remotes";
			}
			else if (PhysicalChannel.IsTouchControl(channel.PhysicalChannelType))
			{
				return "TouchControls";
			}

			return String.Empty;
		}

		private void SetErrorText(string text)
		{
			this.errorText.Text = text;
		}

		private void addToGroup_Click(object sender, EventArgs e)
		{
			// The Document is cast to DeviceChain without a null check, here and in every handler
			// below.
			DeviceChain deviceChain = Document as DeviceChain;

			// Get the group node.
			TreeNode groupNode = this.channelGroupsTree.SelectedNode;

			int errors = 0;
			if(groupNode != null)
			{
				// When a channel leaf is selected, its parent group becomes the target.
				if (groupNode.Parent != null)
				{
					groupNode = groupNode.Parent;
				}

				// Make sure the group still exists.
				if (deviceChain.ChannelManager.GroupsContains(groupNode.Tag as string))
				{
					// Iterate over each selected channel in the list view.
					VirtualChannelGroup group = deviceChain.ChannelManager.LookupChannel(groupNode.Tag as string) as VirtualChannelGroup;

					int counter = 1;
					// count is the number of selected channels not yet in the group. counter only
					// advances for those channels, because the && skips the request for members.
					// Example: three channels are selected and one is already a member, so count
					// is 2 and the two requests get false and then true as their last argument.
					int count = this.channelsList.SelectedItems.Cast<ListViewItem>().Count(t => !group.ContainsChannel(t.Tag as string));
					foreach (ListViewItem t in this.channelsList.SelectedItems)
					{
						if (!group.ContainsChannel(t.Tag as string) && !deviceChain.ChannelManager.RequestAddChannelToGroup(groupNode.Tag as string, t.Tag as string, counter++ == count))
						{
							++errors;
							// Each failure overwrites the message, so only the last incompatible
							// channel is reported.
							SetErrorText(String.Format("Channel \"{0}\" is not compatible with the other channels in group \"{1}\".", t.Tag, groupNode.Tag));
						}
					}
				}
				// Also clears old text when the group no longer exists, since errors is still 0.
				if (errors == 0)
				{
					SetErrorText("");
				}
			}
		}

		/// <summary>
		/// Rejects a name already used by a group or by a channel, because groups and channels are
		/// looked up by name together (see the LookupChannel call in addToGroup_Click). The tree
		/// node is created later, by the ChannelGroupAdded notification.
		/// </summary>
		private void AddGroup()
		{
			DeviceChain deviceChain = Document as DeviceChain;

			if (deviceChain.ChannelManager.GroupsContains(this.groupLabel.Text))
			{
				this.SetErrorText(String.Format("The system already contains a group called \"{0}\".  Please choose another name.", this.groupLabel.Text));
			}
			else if (deviceChain.ChannelManager.ChannelsContains(this.groupLabel.Text))
			{
				this.SetErrorText(String.Format("The system already contains a channel called \"{0}\".  Please choose another name.", this.groupLabel.Text));
			}
			else
			{
				deviceChain.ChannelManager.RequestAddChannelGroup(this.groupLabel.Text, true, null);
				this.SetErrorText("");
			}
		}
		
		private void RemoveGroup()
		{
			DeviceChain deviceChain = Document as DeviceChain;

			// Get the group node.
			TreeNode groupNode = this.channelGroupsTree.SelectedNode;
			if (groupNode != null && groupNode.Parent != null)
			{
				groupNode = groupNode.Parent;
			}

			// Only act if we actually found a group node.
			if (groupNode != null)
			{
				// Disabled before the request; ChannelGroupRemoved enables it again if the tree
				// still has a selected node.
				this.removeChannelGroup.Enabled = false;
				deviceChain.ChannelManager.RequestRemoveChannelGroup(groupNode.Tag as string);
				this.SetErrorText("");
			}
		}

		private void removeFromGroup_Click(object sender, EventArgs e)
		{
			DeviceChain deviceChain = Document as DeviceChain;

			// Get the child node, i.e. the channel node.
			TreeNode childNode = this.channelGroupsTree.SelectedNode;

			// Get the parent node, i.e. the group node.
			TreeNode parentNode = null;
			// Only a channel leaf has a parent, so a selected group node is ignored.
			if (childNode != null && childNode.Parent != null)
			{
				parentNode = childNode.Parent;

				// Ask the channel manager to delete it.
				deviceChain.ChannelManager.RequestRemoveChannelFromGroup(parentNode.Tag as string, childNode.Tag as string, true);
				
				this.SetErrorText("");
			}
		}

		/// <summary>
		/// Parameters[0] is the group name, or the channel name for channel-only messages. For
		/// renames, Parameters[1] is the new name; for membership changes, it is the channel name.
		/// base.OnNotify runs after this view's update.
		/// </summary>
		protected override void OnNotify(INotification notification)
		{
			switch(notification.Message)
			{
				case NotificationMessage.ChannelGroupAdded:
					// Add the group to the tree view.
					TreeNode newGroupNode = this.channelGroupsTree.Nodes.Add(notification.Parameters[0] as string);
					newGroupNode.Tag = notification.Parameters[0] as string;
					newGroupNode.ImageKey = "group-closed";
					newGroupNode.SelectedImageKey = newGroupNode.ImageKey;
					newGroupNode.Expand();

					// Select the new group node.
					this.channelGroupsTree.SelectedNode = newGroupNode;

					// Clear the text box and set the focus so that the user can add another group
					// immediately.
					this.groupLabel.Clear();
					this.groupLabel.Focus();
					break;
				case NotificationMessage.ChannelGroupRenamed:
					// Search the top-level nodes for the one with a matching name.
					foreach (TreeNode n in this.channelGroupsTree.Nodes)
					{
						// Tag still holds the old name, so the match is made on Tag. Text and Tag
						// both then take the new name, and the tree is re-sorted because the
						// node's position may change.
						if (n.Tag as string == notification.Parameters[0] as string)
						{
							n.Text = notification.Parameters[1] as string;
							n.Tag = n.Text;
							this.channelGroupsTree.Sort();
							break;
						}
					}
					break;
				case NotificationMessage.ChannelGroupRemoved:
					// Search the top-level nodes for the one with a matching name.
					for (int i = 0; i < this.channelGroupsTree.Nodes.Count; ++i)
					{
						if (this.channelGroupsTree.Nodes[i].Tag as string == notification.Parameters[0] as string)
						{
							// Remove the group node from the tree view.
							this.channelGroupsTree.Nodes.RemoveAt(i);
							break;
						}
					}
					// Recomputed because removing the node may leave the tree with no selection.
					this.removeChannelGroup.Enabled = (this.channelGroupsTree.SelectedNode != null);
					break;
				case NotificationMessage.ChannelGroupAddedChannel:
					// Search the top-level nodes for the one with a matching name.
					for (int i = 0; i < this.channelGroupsTree.Nodes.Count; ++i)
					{
						if (this.channelGroupsTree.Nodes[i].Tag as string == notification.Parameters[0] as string)
						{
							DeviceChain deviceChain = Document as DeviceChain;
							IChannel baseChannel = deviceChain.ChannelManager.LookupChannel((string) notification.Parameters[1]);
							VirtualChannel channel = (VirtualChannel) baseChannel;
							TreeNode newChannelNode = this.channelGroupsTree.Nodes[i].Nodes.Add(notification.Parameters[1] as string);
							newChannelNode.Tag = notification.Parameters[1] as string;
							newChannelNode.ImageKey = ImageKeyFromVirtualChannel(channel);
							newChannelNode.SelectedImageKey = newChannelNode.ImageKey;
							// Expanding raises AfterExpand, so the group shows its open icon.
							this.channelGroupsTree.Nodes[i].Expand();
							break;
						}
					}
					break;
				case NotificationMessage.ChannelGroupRemovedChannel:
					// newIndex is the position the removed leaf had. The code below selects the
					// leaf now at that position, falling back to an earlier one. Example with four
					// channels: removing index 1 selects the new index 1; removing index 3 gives 3
					// ≥ 3, so index 2 is selected. With two channels, removing index 1 gives
					// newIndex - 1 = 0, which is not > 0, so index 0 is selected. If the group
					// becomes empty, the selection is left alone.
					int newIndex = -1;
					int groupIndex = -1;
					// Search the top-level nodes for the one with a matching name.
					for (int i = 0; i < this.channelGroupsTree.Nodes.Count; ++i)
					{
						if (this.channelGroupsTree.Nodes[i].Tag as string == notification.Parameters[0] as string)
						{
							groupIndex = i;
							for (int j = 0; j < this.channelGroupsTree.Nodes[i].Nodes.Count; ++j)
							{
								if (this.channelGroupsTree.Nodes[i].Nodes[j].Tag as string == notification.Parameters[1] as string)
								{
									newIndex = j;
									this.channelGroupsTree.Nodes[i].Nodes.RemoveAt(j);
									break;
								}
							}
							break;
						}
					}
					if (newIndex >= 0 && this.channelGroupsTree.Nodes[groupIndex].Nodes.Count > 0)
					{
						if (newIndex < this.channelGroupsTree.Nodes[groupIndex].Nodes.Count)
						{
							this.channelGroupsTree.SelectedNode = this.channelGroupsTree.Nodes[groupIndex].Nodes[newIndex];
						}
						else if (newIndex - 1 > 0)
						{
							this.channelGroupsTree.SelectedNode = this.channelGroupsTree.Nodes[groupIndex].Nodes[newIndex - 1];
						}
						else
						{
							this.channelGroupsTree.SelectedNode = this.channelGroupsTree.Nodes[groupIndex].Nodes[0];
						}
					}
					break;
				case NotificationMessage.ChannelAdded:
					VirtualChannel newChannel = notification.Parameters[0] as VirtualChannel;
					ListViewItem newChannelItem = this.channelsList.Items.Add(newChannel.Name);
					newChannelItem.ImageKey = ImageKeyFromVirtualChannel(newChannel);
					newChannelItem.Tag = newChannel.Name;
					newChannelItem.Group = this.channelsList.Groups[this.ListViewGroupNameFromVirtualChannel(newChannel)];
					// New items are not placed in sorted order, so the list is re-sorted.
					this.channelsList.Sort();
					break;
				case NotificationMessage.ChannelRenamed:
					// Search the list items for the one with a matching name.
					foreach (ListViewItem item in this.channelsList.Items)
					{
						if (item.Tag as string == notification.Parameters[0] as string)
						{
							item.Text = notification.Parameters[1] as string;
							item.Tag = item.Text;
							this.channelsList.Sort();
							break;
						}
					}
					// A channel can belong to several groups. Only the inner loop breaks, so every
					// group's leaf is renamed and the tree is re-sorted after each match.
					for (int i = 0; i < this.channelGroupsTree.Nodes.Count; ++i)
					{
						for (int j = 0; j < this.channelGroupsTree.Nodes[i].Nodes.Count; ++j)
						{
							if (this.channelGroupsTree.Nodes[i].Nodes[j].Tag as string == notification.Parameters[0] as string)
							{
								this.channelGroupsTree.Nodes[i].Nodes[j].Text = notification.Parameters[1] as string;
								this.channelGroupsTree.Nodes[i].Nodes[j].Tag = this.channelGroupsTree.Nodes[i].Nodes[j].Text;
								this.channelGroupsTree.Sort();
								break;
							}
						}
					}
					break;
				case NotificationMessage.ChannelRemoved:
					// Search the list items for the one with a matching name.
					for (int i = 0; i < this.channelsList.Items.Count; ++i)
					{
						// Matches on Text rather than Tag; the two hold the same name because
						// every add and rename sets both.
						if (this.channelsList.Items[i].Text == notification.Parameters[0] as string)
						{
							this.channelsList.Items.RemoveAt(i);
							break;
						}
					}
					// Removes the channel's leaf from every group that contains it.
					for (int i = 0; i < this.channelGroupsTree.Nodes.Count; ++i)
					{
						for (int j = 0; j < this.channelGroupsTree.Nodes[i].Nodes.Count; ++j)
						{
							if (this.channelGroupsTree.Nodes[i].Nodes[j].Tag as string == notification.Parameters[0] as string)
							{
								this.channelGroupsTree.Nodes[i].Nodes.RemoveAt(j);
								break;
							}
						}
					}
					break;
				case NotificationMessage.ChannelGroupError:
					// The parameters are in the opposite order to the message text: Parameters[1]
					// is the channel and Parameters[0] is the group.
					this.SetErrorText(String.Format("Channel \"{0}\" is not compatible with the other channels in group \"{1}\".", notification.Parameters[1], notification.Parameters[0]));
					break;
			}
			base.OnNotify(notification);
		}

		private void addChannelGroup_Click(object sender, System.EventArgs e)
		{
			AddGroup();
		}

		private void removeChannelGroup_Click(object sender, System.EventArgs e)
		{
			RemoveGroup();
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			// components owns channelIcons, so disposing it releases the image list along with the
			// form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupEditView));
			this.channelGroupsTree = new System.Windows.Forms.TreeView();
			this.channelIcons = new System.Windows.Forms.ImageList(this.components);
			this.addToGroup = new System.Windows.Forms.Button();
			this.removeFromGroup = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.addChannelGroup = new System.Windows.Forms.Button();
			this.groupLabel = new System.Windows.Forms.TextBox();
			this.removeChannelGroup = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.errorText = new System.Windows.Forms.TextBox();
			this.channelsList = new Dratavia.BRABEVIO.Controls.CustomListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// channelGroupsTree
			// 
			this.channelGroupsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.channelGroupsTree.HideSelection = false;
			this.channelGroupsTree.ImageIndex = 0;
			this.channelGroupsTree.ImageList = this.channelIcons;
			this.channelGroupsTree.LabelEdit = true;
			this.channelGroupsTree.Location = new System.Drawing.Point(409, 28);
			this.channelGroupsTree.Name = "channelGroupsTree";
			this.channelGroupsTree.SelectedImageIndex = 0;
			this.channelGroupsTree.Size = new System.Drawing.Size(216, 290);
			this.channelGroupsTree.TabIndex = 3;
			// 
			// channelIcons
			// 
			this.channelIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("channelIcons.ImageStream")));
			this.channelIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.channelIcons.Images.SetKeyName(0, "mono");
			this.channelIcons.Images.SetKeyName(1, "stereo");
			this.channelIcons.Images.SetKeyName(2, "group-open");
			this.channelIcons.Images.SetKeyName(3, "group-closed");
			this.channelIcons.Images.SetKeyName(4, "analog-logic-in");
			this.channelIcons.Images.SetKeyName(5, "logic-in");
			this.channelIcons.Images.SetKeyName(6, "logic-out");
			this.channelIcons.Images.SetKeyName(7, "logic-array-in");
			this.channelIcons.Images.SetKeyName(8, "logic-array-out");
			this.channelIcons.Images.SetKeyName(9, "hdx-remote-in");
			this.channelIcons.Images.SetKeyName(10, "touch-control");
			// 
			// addToGroup
			// 
			this.addToGroup.Enabled = false;
			this.addToGroup.Location = new System.Drawing.Point(261, 219);
			this.addToGroup.Name = "addToGroup";
			this.addToGroup.Size = new System.Drawing.Size(109, 23);
			this.addToGroup.TabIndex = 2;
			this.addToGroup.Text = "Add Channel >";
			this.addToGroup.UseVisualStyleBackColor = true;
			this.addToGroup.Click += new System.EventHandler(this.addToGroup_Click);
			// 
			// removeFromGroup
			// 
			this.removeFromGroup.Enabled = false;
			this.removeFromGroup.Location = new System.Drawing.Point(261, 264);
			this.removeFromGroup.Name = "removeFromGroup";
			this.removeFromGroup.Size = new System.Drawing.Size(109, 23);
			this.removeFromGroup.TabIndex = 4;
			this.removeFromGroup.Text = "< Remove Channel";
			this.removeFromGroup.UseVisualStyleBackColor = true;
			this.removeFromGroup.Click += new System.EventHandler(this.removeFromGroup_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(12, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Channels:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(406, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(101, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Channel Groups:";
			// 
			// addChannelGroup
			// 
			this.addChannelGroup.Enabled = false;
			this.addChannelGroup.Location = new System.Drawing.Point(268, 91);
			this.addChannelGroup.Name = "addChannelGroup";
			this.addChannelGroup.Size = new System.Drawing.Size(94, 23);
			this.addChannelGroup.TabIndex = 7;
			this.addChannelGroup.Text = "Add Group";
			this.addChannelGroup.UseVisualStyleBackColor = true;
			this.addChannelGroup.Click += new System.EventHandler(this.addChannelGroup_Click);
			// 
			// groupLabel
			// 
			this.groupLabel.Location = new System.Drawing.Point(242, 45);
			this.groupLabel.Name = "groupLabel";
			this.groupLabel.Size = new System.Drawing.Size(150, 20);
			this.groupLabel.TabIndex = 8;
			// 
			// removeChannelGroup
			// 
			this.removeChannelGroup.Enabled = false;
			this.removeChannelGroup.Location = new System.Drawing.Point(268, 132);
			this.removeChannelGroup.Name = "removeChannelGroup";
			this.removeChannelGroup.Size = new System.Drawing.Size(94, 23);
			this.removeChannelGroup.TabIndex = 9;
			this.removeChannelGroup.Text = "Remove Group";
			this.removeChannelGroup.UseVisualStyleBackColor = true;
			this.removeChannelGroup.Click += new System.EventHandler(this.removeChannelGroup_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(239, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(68, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "Group Label:";
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.Location = new System.Drawing.Point(550, 380);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 19;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// errorText
			// 
			this.errorText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.errorText.BackColor = System.Drawing.SystemColors.Control;
			this.errorText.ForeColor = System.Drawing.Color.Red;
			this.errorText.Location = new System.Drawing.Point(242, 324);
			this.errorText.Multiline = true;
			this.errorText.Name = "errorText";
			this.errorText.Size = new System.Drawing.Size(382, 50);
			this.errorText.TabIndex = 20;
			// 
			// channelsList
			// 
			this.channelsList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.channelsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeader1});
			this.channelsList.EditSubItem = null;
			this.channelsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.channelsList.HideSelection = false;
			this.channelsList.IgnoreSortColumns = null;
			this.channelsList.LastClickedColumn = -1;
			this.channelsList.LineContrastColor1 = System.Drawing.Color.White;
			this.channelsList.LineContrastColor2 = System.Drawing.Color.AliceBlue;
			this.channelsList.Location = new System.Drawing.Point(12, 28);
			this.channelsList.Name = "channelsList";
			this.channelsList.RequireOneSelection = true;
			this.channelsList.ShowLineContrast = false;
			this.channelsList.SimulateScrollEventFromMouseWheel = false;
			this.channelsList.Size = new System.Drawing.Size(212, 372);
			this.channelsList.SmallImageList = this.channelIcons;
			this.channelsList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.channelsList.TabIndex = 21;
			this.channelsList.UseCompatibleStateImageBehavior = false;
			this.channelsList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 200;
			// 
			// GroupEditView
			// 
			this.ClientSize = new System.Drawing.Size(636, 412);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.channelsList,
																		  this.errorText,
																		  this.closeButton,
																		  this.label3,
																		  this.removeChannelGroup,
																		  this.groupLabel,
																		  this.addChannelGroup,
																		  this.label2,
																		  this.label1,
																		  this.removeFromGroup,
																		  this.addToGroup,
																		  this.channelGroupsTree});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(590, 420);
			this.Name = "GroupEditView";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Edit Groups";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
