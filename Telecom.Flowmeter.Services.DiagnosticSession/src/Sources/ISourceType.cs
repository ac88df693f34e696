using System.Xml;

namespace Telecom.Flowmeter.Services.DiagnosticSession.Sources
{
    /// <summary>
    /// One kind of data recorded in a diagnostic session: it describes its layout once, in the
    /// session's metadata, and then writes one block into every frame.
    /// </summary>
    internal interface ISourceType
    {
        /// <summary>
        /// Writes the layout of the blocks this source writes into frames.
        /// </summary>
        void WriteMetainfo(XmlWriter writer);

        /// <summary>
        /// Reads the device and writes this source's block of the current frame.
        /// </summary>
        void Write(XmlWriter writer);
    }
}
