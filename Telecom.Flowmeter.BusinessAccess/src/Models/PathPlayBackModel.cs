/*
 * Reads one path number from an XmlReader that must be positioned on a path element.
 */
using System;
using System.Xml;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class PathPlayBackModel
    {
        public int Number { get; private set; }

        public static PathPlayBackModel Create(XmlReader xmlReader)
        {
            if (xmlReader.Name == "path")
            {
                return new PathPlayBackModel {Number = int.Parse(xmlReader.GetAttribute("number"))};
            }
            // Reached only when the reader is on some other element; GetPaths checks the name
            // before calling, so it never reaches this branch.
            throw new NullReferenceException();
        }
    }
}
