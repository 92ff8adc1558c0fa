/*
 * Transport contract that opens, closes, and attaches or removes command clients.
 */
namespace Dratavia.BRABEVIO.Serendipity
{
    public interface ICmdTransport
    {
        void Open();
        void Close();

        void AttachClient(ICmdClient client);
        void RemoveClient(ICmdClient client);
    }
}
