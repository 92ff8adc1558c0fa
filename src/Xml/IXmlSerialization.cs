/*
 * XML serialization contract: reading from and saving to stream wrappers, each taking
 * DoWorkEventArgs, plus an element count.
 */
using System.ComponentModel;

namespace Dratavia.BRABEVIO.Xml
{
    public interface IXmlSerialization
    {
        void ReadFromXml(IXmlStreamReader streamReader, DoWorkEventArgs args);
        void SaveToXml(IXmlStreamWriter streamWriter, string elementName, DoWorkEventArgs args);
        long ElementCount { get; }
   }
}
