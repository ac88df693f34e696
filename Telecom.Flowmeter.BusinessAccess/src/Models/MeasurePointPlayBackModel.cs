/*
 * Builds a measuring point and its path list from an XmlReader positioned on a measuringpoint
 * element. Create reads the number attribute, walks the element's children and hands the paths
 * element to GetPaths, which calls PathPlayBackModel.Create for each path element. Both methods
 * advance the same reader. Properties have private setters, so a model is filled only through
 * Create.
 */
using System.Collections.Generic;
using System.Xml;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class MeasurePointPlayBackModel
    {
        public int Number { get; private set; }
        public PathPlayBackModel[] Paths { get; private set; }

        /// <summary>
        /// Returns null when the reader is not on a measuringpoint element. int.Parse throws if the
        /// number attribute is missing or is not an integer.
        /// </summary>
        public static MeasurePointPlayBackModel Create(XmlReader xmlReader)
        {
            MeasurePointPlayBackModel measurePoint = null;
            if (xmlReader.Name == "measuringpoint")
            {
                measurePoint = new MeasurePointPlayBackModel();
                measurePoint.Number = int.Parse(xmlReader.GetAttribute("number"));
                // Reads the point's children up to its end tag, where the reader is left; only the
                // paths element is taken, and if there is none, Paths stays null.
                bool isEmpty = xmlReader.IsEmptyElement;
                int depth = xmlReader.Depth;
                while (!isEmpty && xmlReader.Read() && xmlReader.Depth > depth)
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "paths")
                        {
                            measurePoint.Paths = xmlReader.IsEmptyElement ? new PathPlayBackModel[0] : GetPaths(xmlReader);
                        }
                    }
                }
            }
            return measurePoint;
        }

        /// <summary>
        /// Starts just after the paths start tag and stops at the first end tag it meets. That tag
        /// is the closing paths tag only when every path element is self-closing; a path with its
        /// own end tag ends the list at that point.
        /// </summary>
        private static PathPlayBackModel[] GetPaths(XmlReader xmlReader)
        {
            List<PathPlayBackModel> paths = new List<PathPlayBackModel>();
            while (xmlReader.Read())
            {                
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "path")
                    {
                        paths.Add(PathPlayBackModel.Create(xmlReader));                        
                    }
                }
                else if(xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
            }
            return paths.ToArray();
        }
    }
}
