/*
 * Command client contract: commands leave through the OnSendCommand event and arrive via
 * ReceiveCommand, both as byte ranges.
 */
namespace Dratavia.BRABEVIO.Serendipity
{
    public delegate void CommandHandler(byte[] cmd, int offset, int count);

    public interface ICmdClient
    {
        event CommandHandler OnSendCommand;

        void ReceiveCommand(byte[] cmd, int offset, int count);
    }
}
