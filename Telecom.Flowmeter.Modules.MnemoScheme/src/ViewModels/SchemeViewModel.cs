/*
 * Exposes read-only facts about the connected device: its type code, the path number of the first
 * measuring point, the IsCross flag and the head type. Each getter reads ModbusService anew on
 * every access and raises no change notification.
 */
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Unity;

namespace Telecom.Flowmeter.Modules.MnemoScheme.ViewModels
{
    internal class SchemeViewModel : UnloadableViewModel
    {
        #region Конструкторы

        public SchemeViewModel(IUnityContainer container) : base(container)
        {
        }

        #endregion

        #region Свойства

        public DeviceTypeEnum DeviceType => ModbusService.ConnectedDevice.Device.DeviceType.Code;

        /// <summary>
        /// First throws when there are no measuring points, unlike the FirstOrDefault calls in the
        /// scheme models.
        /// </summary>
        public int Path => ModbusService.DeviceProperties.MeasuringPoints.First().NumberPath;

        public bool IsCross => ModbusService.DeviceProperties.IsCross;

        public HeadTypeEnum HeadType => ModbusService.DeviceProperties.HeadType;

        #endregion
    }
}
