/*
 * Adds device lookups to the base manager: by serial number given as text or bytes, by serial with
 * firmware id, and a firmware upgrade returning the device.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    public interface IManagerDevices : IManagerBase<DeviceModel>
    {
        DeviceModel GetDeviceBySerialNumber(string serialNumber, int deviceType);

        DeviceModel GetDeviceWithFirmWare(string serialNumber, int deviceTypeId,int firmWareId);

        /// <summary>
        /// Overload taking the serial as bytes and the type as an enum.
        /// </summary>
        DeviceModel GetDeviceBySerialNumber(byte[] serialNumber, DeviceTypeEnum deviceType);

        /// <summary>
        /// Обновление прошивки.
        /// </summary>
        /// <param name="device">Устройство.</param>
        /// <param name="firmWareVersion">Версия прошивки.</param>
        /// <returns>Устройство.</returns>
        DeviceModel FirmwareUpgrade(DeviceModel device, int firmWareVersion);
    }
}
