using System.Linq;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.Models
{
    /// <summary>
    /// Tree node for one measuring point of the connected device, holding its paths as child nodes.
    /// </summary>
    public class MeasurePointModel
    {
        public IMeasurePoint MeasurePoint { get; }
        public int Number => MeasurePoint.Number;
        public string Name => MeasurePoint.Name;
        public PathModel[] Paths { get; }

        public MeasurePointModel(IMeasurePoint measurePoint)
        {
            MeasurePoint = measurePoint;
            Paths = (measurePoint.Paths ?? new IPath[0]).Select(e => new PathModel(e)).ToArray();
        }
    }
}
