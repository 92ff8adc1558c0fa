namespace Dratavia.BRABEVIO.Comm
{
    /// <summary>
    /// An error a transport reports, e.g. a port that cannot be opened or a refused connection.
    /// </summary>
    public class TransportError
    {
        private string message;

        public TransportError(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }
}
