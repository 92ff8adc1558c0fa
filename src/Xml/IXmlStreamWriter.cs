/*
 * Wraps an XmlTextWriter with Flush and Close, plus long Length and Position values.
 */
using System.Xml;

namespace Dratavia.BRABEVIO.Xml
{
    public interface IXmlStreamWriter
    {
        void Flush();

        void Close();

        XmlTextWriter XmlTextWriter { get; }

        long Length { get; }

        long Position { get; }
   }
}
