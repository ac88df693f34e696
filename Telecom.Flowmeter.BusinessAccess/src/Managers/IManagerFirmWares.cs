using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for firmware records, looked up by version number or by device type.
    /// </summary>
    public interface IManagerFirmWares : IManagerBase<FirmWareModel>
    {
        /// <summary>
        /// The version is a ushort; this overload does not narrow by device type.
        /// </summary>
        FirmWareModel GetByVersion(ushort version);

        /// <summary>
        /// Narrows the version lookup to one device type, for when the same version number appears
        /// under several types.
        /// </summary>
        FirmWareModel GetByVersion(int deviceTypeId, ushort version);

        /// <summary>
        /// Получить все прошивки по типу прибора.
        /// </summary>
        /// <param name="deviceTypeId">Идентификатор типа прибора.</param>
        /// <returns>Колекция прошивок.</returns>
        List<FirmWareModel> GetByDeviceType(int deviceTypeId);

        /// <summary>
        /// Доступно ли обновление прошивки.
        /// </summary>
        /// <param name="firmWareVersion">Не актуальная версия прошивки.</param>
        /// <returns>Обновввление возможно или нет.</returns>
        bool IsAvailable(ushort firmWareVersion);
    }
}
