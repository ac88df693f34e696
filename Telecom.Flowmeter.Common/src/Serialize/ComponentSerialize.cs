using System.IO;
using System.Xml.Serialization;

namespace Telecom.Flowmeter.Common.Serialize
{
    /// <summary>
    /// Saves and loads solver settings (gas composition files, *.cmg) as XML.
    /// </summary>
    public static class ComponentSerialize
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SolverSettingsDto));

        public static void SaveSolverData(string fileName, SolverSettingsDto data)
        {
            using (var stream = File.Create(fileName))
            {
                SaveSolverData(stream, data);
            }
        }

        public static void SaveSolverData(Stream stream, SolverSettingsDto data)
        {
            Serializer.Serialize(stream, data);
        }

        public static SolverSettingsDto LoadSolverData(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return LoadSolverData(stream);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the stream holds no solver settings.
        /// </summary>
        public static SolverSettingsDto LoadSolverData(Stream stream)
        {
            return (SolverSettingsDto)Serializer.Deserialize(stream);
        }
    }
}
