using System.Drawing;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The channel's "name" attribute in a text box; an edit writes it back.
    /// </summary>
    public class ChannelNameSubPanel : ChannelSubPanel
    {
        public ChannelNameSubPanel(ChannelPanel panel, IAttributeStore attributeStore, PanelGrid panelGrid)
            : base(panel, panelGrid)
        {
            if (attributeStore["name"] != null)
            {
                LxTextBox name = AddControl(new LxTextBox(), new Rectangle(2, 2, panel.SubPanelWidth - 4, 18), false);
                panel.BindingCollection.AddBinding(name, "Text", "TextChanged", "name");
            }
        }
    }
}
