/*
 * Communication port contract: four events for sent and received commands, meter data and file
 * transfers, plus command and byte-range sending, an Online flag and MeterPeriod.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface ICommPort
    {
        event CommandTransmitEvent ReceivedCommand;
        event CommandTransmitEvent SentCommand;
        event DataTransmitEvent ReceivedMeterData;
        event FileTransferEvent FileTransferEvent;

        void ApplySettings();
        bool Online { get; }
        void SendCommand(string command);
        void SendCommand(string command, CommPortControl control);
        void SendData(byte[] data, int offset, int length);
        int MeterPeriod { get; }
    }
}
