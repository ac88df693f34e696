using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.Models
{
    /// <summary>
    /// Tree node for one path of a measuring point.
    /// </summary>
    public class PathModel
    {
        public IPath Path { get; }
        public ushort Number => Path.Number;
        public string Name => Path.Name;

        public PathModel(IPath path)
        {
            Path = path;
        }
    }
}
