/*
 * Parses one playback frame from XML into read-only properties. Create expects the reader to be
 * positioned on an "f" element that carries "d" and "n" attributes. It then reads forward through
 * "r" (registers) and "s" (sensors) blocks until the matching end tag. GetBytes extracts each
 * block's base64 text, and the decoded length is checked against the block's declared "l" length.
 */
using System;
using System.Xml;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class DiagnosticSessionPlayBackFrameModel
    {
        public Boolean RegistersIsValid { get; private set; }

        public Boolean SensorsIsValid { get; private set; }
        
        public Int32 FrameId { get; private set; }

        public DateTime Created { get; private set; }

        public Byte[] Registers { get; private set; }

        public Byte[] Sensors { get; private set; }

        public static DiagnosticSessionPlayBackFrameModel Create(XmlReader xmlReader)
        {
            // When the reader is not on an "f" element, null is returned without advancing, so the
            // caller must position the reader first.
            if (xmlReader.Name != "f")
            {
                return null;
            }
            DiagnosticSessionPlayBackFrameModel result = new DiagnosticSessionPlayBackFrameModel();
            // "d" holds a DateTime.ToBinary value, which also keeps the DateTimeKind.
            result.Created = DateTime.FromBinary(Int64.Parse(xmlReader.GetAttribute("d")));
            // Int32.Parse throws on a missing or non-numeric attribute; unlike block contents,
            // header errors are not caught here.
            result.FrameId = Int32.Parse(xmlReader.GetAttribute("n"));

            // If a block never appears, its array stays null and its validity flag stays false.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "r")
                {
                    // "l" is the expected byte count; for example, l=4 with content decoding to 3
                    // bytes marks the block invalid and yields four zero bytes.
                    var registersLength = Int32.Parse(xmlReader.GetAttribute("l"));
                    // GetBytes returns null on missing or invalid base64, which marks the block
                    // invalid instead of failing the whole frame.
                    var registersArray = GetBytes(xmlReader);

                    if(registersArray == null)
                    {
                        result.RegistersIsValid = false;
                    }
                    else
                    {
                        result.RegistersIsValid = registersArray.Length == registersLength;
                    }
                    
                    if (result.RegistersIsValid)
                    {
                        result.Registers = registersArray;
                    }
                    else
                    {
                        // An invalid block is replaced by zeroes of the declared length, so
                        // consumers always get an array of the expected size.
                        result.Registers = new Byte[registersLength];
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "s")
                {
                    var sensorsLength = Int32.Parse(xmlReader.GetAttribute("l"));
                    var sensorsArray = GetBytes(xmlReader);

                    if (sensorsArray == null)
                    {
                        result.SensorsIsValid = false;
                    }
                    else
                    {
                        result.SensorsIsValid = sensorsArray.Length == sensorsLength;
                    }

                    if (result.SensorsIsValid)
                    {
                        result.Sensors = sensorsArray;
                    }
                    else
                    {
                        result.Sensors = new byte[sensorsLength];
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "f")
                {
                    // Stopping here leaves the reader on the frame's end tag, so the caller can
                    // continue with the next frame.
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Called while the reader is on the block's start element; it moves the reader forward
        /// into the element's content.
        /// </summary>
        private static Byte[] GetBytes(XmlReader reader)
        {
            try
            {
                // Advances to the first text node inside the current element; an empty element
                // yields null.
                if (reader.IsEmptyElement)
                {
                    return null;
                }
                do
                {
                    // Only Text nodes are decoded; other node types, such as whitespace, are
                    // stepped over until text or an end tag is found.
                    if (reader.NodeType == XmlNodeType.Text)
                    {
                        return Convert.FromBase64String(reader.Value);
                    }
                    // An end tag before any text means the element had no content.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        return null;
                    }
                }
                while (reader.Read());
                return null;
            }
            catch (Exception)
            {
                // Base64 format errors and reader errors both become null, which Create treats as
                // an invalid block.
                return null;
            }
        }
    }
}
