/*
 * Gives StreamTransport a TCP connection whose connect attempt is bounded by connectTimeout, and
 * returns the client's network stream. A new TcpClient is made on each open.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// A TCP connection to a device at a host name or address and a port.
    /// </summary>
    public class TcpTransport : StreamTransport
    {
        private string host;
        private int port;
        private TcpClient client;

        public TcpTransport(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        protected override Stream OpenStream(int connectTimeout)
        {
            client = new TcpClient();
            // Wait returns false when no connection is made in time. The client is then closed and
            // a TimeoutException is thrown, which StreamTransport.Open reports through Error.
            if (!client.ConnectAsync(host, port).Wait(connectTimeout))
            {
                client.Close();
                throw new TimeoutException("No answer from " + host + ":" + port);
            }
            // Turns off Nagle's algorithm, so short command writes are sent at once instead of
            // being held back.
            client.NoDelay = true;
            return client.GetStream();
        }

        protected override void CloseStream()
        {
            client.Close();
        }
    }
}
