/*
 * Gives StreamTransport a serial port, created once in the constructor and opened in OpenStream.
 * The port's BaseStream serves both the base reader thread and Send.
 */
using System.IO;
using System.IO.Ports;

namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// A serial port link. Reads on the transport's own thread, as Mono raises no DataReceived.
    /// </summary>
    public class RS232Transport : StreamTransport
    {
        private SerialPort port;

        public RS232Transport(string portName, int baudRate, bool flowControl)
        {
            port = new SerialPort(portName, baudRate);
            port.Handshake = flowControl ? Handshake.RequestToSend : Handshake.None;
        }

        protected override Stream OpenStream(int connectTimeout)
        {
            // The timeouts are copied only here, so changing ReceiveTimeout or SendTimeout later
            // has no effect until the next Open.
            port.ReadTimeout = ReceiveTimeout;
            port.WriteTimeout = SendTimeout;
            port.Open();
            return port.BaseStream;
        }

        protected override void CloseStream()
        {
            port.Close();
        }

        public override void Flush()
        {
            port.DiscardInBuffer();
        }
    }
}
