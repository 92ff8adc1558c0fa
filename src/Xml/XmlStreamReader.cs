/*
 * Wraps a stream in an XmlReader that skips comments and whitespace, and reports the stream's own
 * length and position so a caller can show how far reading has got.
 */
using System.IO;
using System.Xml;

namespace Dratavia.BRABEVIO.Xml
{
    /// <summary>
    /// Reads XML from a stream; Length and Position are the stream's, for progress.
    /// </summary>
    public class XmlStreamReader : IXmlStreamReader
    {
        private Stream stream;
        private XmlReader reader;

        public XmlStreamReader(Stream stream)
        {
            this.stream = stream;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            reader = XmlReader.Create(stream, settings);
        }

        public void Close()
        {
            // XmlReader.Create leaves CloseInput at false, so this closes only the reader and the
            // caller still owns and closes the stream.
            reader.Close();
        }

        public XmlReader XmlReader
        {
            get { return reader; }
        }

        public long Length
        {
            get { return stream.Length; }
        }

        public long Position
        {
            get { return stream.Position; }
        }
    }
}
