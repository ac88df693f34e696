using DocumentFormat.OpenXml;

namespace Telecom.Flowmeter.Modules.Archives
{
    /// <summary>
    /// BuilderExcel writes an element's attributes as separate arguments; the SDK's writer takes
    /// them as one list.
    /// </summary>
    internal static class OpenXmlWriterExtensions
    {
        public static void WriteStartElement(this OpenXmlWriter writer, OpenXmlElement element, params OpenXmlAttribute[] attributes)
        {
            writer.WriteStartElement(element, attributes);
        }
    }
}
