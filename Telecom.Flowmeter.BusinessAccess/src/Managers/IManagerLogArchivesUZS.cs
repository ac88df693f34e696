using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for UZS archive logs; every query and delete takes both a device identifier and an
    /// archive type identifier, so one call touches only one archive type of one device.
    /// </summary>
    public interface IManagerLogArchivesUZS : IManagerBase<LogArchiveUZSModel>
    {
        /// <summary>
        /// Получить все архивы по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="archiveTypeId">Идентификатор типа архива.</param>
        /// <returns>Список логов архивов УЗС.</returns>
        List<LogArchiveUZSModel> GetAllByDeviceId(int deviceId, int archiveTypeId);

        /// <summary>
        /// Получить последний архив по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="archiveTypeId">Идентификатор типа архива.</param>
        /// <returns>Лог архива УЗС.</returns>
        LogArchiveUZSModel GetLastArchiveByDeviceId(int deviceId, int archiveTypeId);

        /// <summary>
        /// Удалить все архивы по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="archiveTypeId">Идентификатор типа архива.</param>
        void DeleteAllByDeviceId(int deviceId, int archiveTypeId);
    }
}
