/*
 * Describes a channel by its settable name, its properties and its attribute store.
 */
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IChannel
    {
        IChannelProperties Properties { get; }
        IAttributeStore AttributeStore { get; }
        string Name { get; set; }
    }
}
