/*
 * Wraps a stream in an indented XmlTextWriter and reports the stream's length and position so a
 * caller can show how far writing has got.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Dratavia.BRABEVIO.Xml
{
    /// <summary>
    /// Writes indented UTF-8 XML to a stream; Length and Position are the stream's, for progress.
    /// </summary>
    public class XmlStreamWriter : IXmlStreamWriter
    {
        private Stream stream;
        private XmlTextWriter writer;

        public XmlStreamWriter(Stream stream)
        {
            this.stream = stream;
            // UTF8Encoding(false) writes no byte order mark.
            writer = new XmlTextWriter(stream, new UTF8Encoding(false));
            writer.Formatting = Formatting.Indented;
        }

        /// <summary>
        /// Text still buffered in the writer is not yet in the stream, so Length and Position count
        /// it only after this.
        /// </summary>
        public void Flush()
        {
            writer.Flush();
        }

        public void Close()
        {
            // Unlike the reader's Close, XmlTextWriter.Close also closes the underlying stream.
            writer.Close();
        }

        public XmlTextWriter XmlTextWriter
        {
            get { return writer; }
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
