using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс для менеджера типов устройств.
    /// </summary>
    public interface IManagerDeviceTypes : IManagerBase<DeviceTypeModel>
    {
        /// <summary>
        /// Получить модель по коду.
        /// </summary>
        /// <param name="code">Код прибора.</param>
        /// <returns>Модель.</returns>
        DeviceTypeModel GetByCode(DeviceTypeEnum code);

        /// <summary>
        /// Получить все типы приборов по классу прибора.
        /// </summary>
        /// <param name="group">Класс прибора.</param>
        /// <returns>Колекция типов приборов.</returns>
        List<DeviceTypeModel> GetByGroup(DeviceGroupEnum group);

        /// <summary>
        /// Количество всех типов приборов.
        /// </summary>
        /// <returns>Количество типов приборов.</returns>
        int Count();
    }
}
