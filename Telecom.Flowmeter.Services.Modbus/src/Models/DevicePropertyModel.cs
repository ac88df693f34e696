using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    /// <summary>
    /// How the connected device is built: head, construction, interface board, board version,
    /// cross paths and its measuring points with their paths. Read from the device, or taken from
    /// a recorded session.
    /// </summary>
    public class DevicePropertyModel
    {
        public DevicePropertyModel(HeadTypeEnum headType, ConstructionTypeEnum constructionType, ushort interfaceBoard, IMeasurePoint[] measuringPoints)
        {
            HeadType = headType;
            ConstructionType = constructionType;
            InterfaceBoard = interfaceBoard;
            MeasuringPoints = measuringPoints;
        }

        public DevicePropertyModel(DevicePropertyPlayBackModel playBack)
            : this(playBack.HeadType, playBack.ConstructionType, playBack.InterfaceBoard,
                  playBack.MeasurePoints?.Select(a => (IMeasurePoint)new MeasurePoint(a.Number,
                      a.Paths?.Select(p => (IPath)new Path((ushort)p.Number)).ToArray())).ToArray() ?? new IMeasurePoint[0])
        {
            IsCross = playBack.IsCross;
            BoardVersion = playBack.BoardVersion;
        }

        public HeadTypeEnum HeadType { get; private set; }

        public ConstructionTypeEnum ConstructionType { get; private set; }

        public ushort InterfaceBoard { get; private set; }

        public IMeasurePoint[] MeasuringPoints { get; private set; }

        public bool IsCross { get; set; }

        public ushort BoardVersion { get; set; }
    }
}
