using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for RENTERA100 archive logs; every query and delete takes both a device identifier and
    /// an archive type identifier, so one call touches only one archive type of one device.
    /// </summary>
    public interface IManagerLogArchivesRENTERA100 : IManagerBase<LogArchiveRENTERA100Model>
    {
        /// <summary>
        /// Получить все архивы по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="archiveTypeId">Идентификатор типа архива.</param>
        /// <returns>Список логов архивов КТМ100.</returns>
        List<LogArchiveRENTERA100Model> GetAllByDeviceId(int deviceId, int archiveTypeId);

        /// <summary>
        /// Получить последний архив по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="archiveTypeId">Идентификатор типа архива.</param>
        /// <returns>Лог архива КТМ100.</returns>
        LogArchiveRENTERA100Model GetLastArchiveByDeviceId(int deviceId, int archiveTypeId);

        /// <summary>
        /// Удалить все архивы по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="archiveTypeId">Идентификатор типа архива.</param>
        void DeleteAllByDeviceId(int deviceId, int archiveTypeId);
    }
}
