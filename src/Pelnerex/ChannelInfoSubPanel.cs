using System.Drawing;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The head of a strip: the channel's bitmap with its name as tooltip, or the name itself
    /// when there is no bitmap (a group).
    /// </summary>
    public class ChannelInfoSubPanel : ChannelSubPanel
    {
        public ChannelInfoSubPanel(ChannelPanel panel, IChannel channel, PanelGrid panelGrid, Bitmap bitmap)
            : base(panel, panelGrid)
        {
            LxButton info = AddControl(new LxButton(), new Rectangle(2, 2, panel.SubPanelWidth - 4, bitmap == null ? 16 : bitmap.Height + 4), false);
            info.Style = ButtonStyle.NoFrame;
            info.Text = channel.Name;
            info.Font = panel.Font;
            if (bitmap != null)
                info.Images = new Image[] { bitmap, bitmap, bitmap, bitmap };
        }
    }
}
