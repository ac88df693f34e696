/*
 * Wraps a measuring-point path and builds its two sensor entries, sensorA in the forward direction
 * and sensorB in reverse, each tagged with the path's number so Id and Name read through to the
 * path.
 */
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models
{
    public class PathModel
    {
        public SensorModel[] Sensors { get; private set; }
        public IPath Path { get; private set; }
        public int Id => Path.Number;
        public string Name => Path.Name;
        public PathModel(IPath path, byte sensorA, byte sensorB)
        {
            Path = path;
            Sensors = new SensorModel[]
            {
                new SensorModel(sensorA, Id, DirectionEnum.Forward),
                new SensorModel(sensorB, Id, DirectionEnum.Reverse)
            };
        }
    }
}
