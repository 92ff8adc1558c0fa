/*
 * Contract for string-keyed, string-valued property get and set on a channel.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IChannelProperties
    {
        void SetProperty(string name, string value);
        string GetProperty(string name);
    }
}
