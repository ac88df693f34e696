/*
 * Reads device properties and their measuring points from an XML stream. Create takes a reader
 * positioned on a deviceproperty element and parses its attributes into read-only properties. It
 * then scans forward to the measuringpoints element and hands each measuringpoint element to
 * MeasurePointPlayBackModel.Create. The reader is advanced in place, so where the caller's reader
 * ends up depends on how far this parse consumed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class DevicePropertyPlayBackModel
    {
        public ushort BoardVersion { get; private set; }

        public Boolean IsCross { get; private set; }

        public ushort InterfaceBoard { get; private set; }

        public HeadTypeEnum HeadType { get; private set; }

        public ConstructionTypeEnum ConstructionType { get; private set; }

        public MeasurePointPlayBackModel[] MeasurePoints { get; private set; }

        internal static DevicePropertyPlayBackModel Create(XmlReader xmlReader)
        {
            DevicePropertyPlayBackModel result = null;
            // Any other current element returns null without moving the reader.
            if (xmlReader.Name == "deviceproperty")
            {
                result = new DevicePropertyPlayBackModel();
                // A missing or malformed attribute makes the Parse calls throw; enum names are
                // matched case-sensitively.
                result.IsCross = Boolean.Parse(xmlReader.GetAttribute("iscross"));
                result.ConstructionType = GetEnum<ConstructionTypeEnum>(xmlReader.GetAttribute("constructiontype"));
                result.HeadType = GetEnum<HeadTypeEnum>(xmlReader.GetAttribute("headtype"));
                result.InterfaceBoard = UInt16.Parse(xmlReader.GetAttribute("interfaceboard"));
                result.BoardVersion = UInt16.Parse(xmlReader.GetAttribute("boardversion"));

                while (xmlReader.Read())
                {
                    // If no measuringpoints element follows, the loop reads to the end of the
                    // stream and MeasurePoints stays null.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "measuringpoints")
                    {
                        result.MeasurePoints = GetMeasurePoints(xmlReader);
                        break;
                    }
                }
            }
            return result;
        }

        static T GetEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        static MeasurePointPlayBackModel[] GetMeasurePoints(XmlReader xmlReader)
        {
            var temp = new List<MeasurePointPlayBackModel>();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "measuringpoint")
                {
                    temp.Add(MeasurePointPlayBackModel.Create(xmlReader));
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // The first end tag read ends the collection; elements with any other name are
                    // skipped.
                    break;
                }
            }
            return temp.ToArray();
        }
    }
}
