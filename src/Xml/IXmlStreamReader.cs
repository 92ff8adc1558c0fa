/*
 * Wraps an XmlReader, exposing it along with Close and long Length and Position values.
 */
using System.Xml;

namespace Dratavia.BRABEVIO.Xml
{
    public interface IXmlStreamReader
    {
        void Close();

        XmlReader XmlReader { get; }

        long Length { get; }

        long Position { get; }
    }

}
