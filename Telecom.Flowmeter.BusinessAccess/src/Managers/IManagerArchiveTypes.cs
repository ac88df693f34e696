using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс менеджера для работы с типами архивов.
    /// </summary>
    public interface IManagerArchiveTypes : IManagerBase<ArchiveTypeModel>
    {
        /// <summary>
        /// Получить все типы архивов по классу устройства.
        /// </summary>
        /// <param name="id">Идентификатор класса устройства.</param>
        /// <returns>Список типов архивов по классу устройства.</returns>
        List<ArchiveTypeModel> GetAllByDeviceGroupId(int id);
    }
}
