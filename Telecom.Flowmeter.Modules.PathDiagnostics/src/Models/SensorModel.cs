/*
 * Describes one transducer of a path: its byte id, its path number and its direction, with a
 * display name built from a localized format string picked by direction.
 */
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models
{
    public class SensorModel
    {
        #region Свойства
        public byte Id { get; set; }
        public string Name { get; set; }
        public DirectionEnum Direction { get; private set; }
        public int PathId { get; private set; }
        #endregion


        public SensorModel(byte sensorId, int pathId, DirectionEnum direction)
        {
            PathId = pathId;
            Direction = direction;
            Id = sensorId;
            // Forward uses the PathAB format and any other direction PathBA, each filled with the
            // path number.
            if (Direction == DirectionEnum.Forward)
            {
                Name  = string.Format(Resources.PathAB, pathId);
            }
            else
            {
                Name = string.Format(Resources.PathBA, pathId);
            }
        }
    }
}
