using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс для менеджера установок.
    /// </summary>
    public interface IManagerConfigurationSets : IManagerBase<ConfigurationSetModel>
    {
        /// <summary>
        /// Получить модели по типу прибора.
        /// </summary>
        /// <param name="deviceType">Тип прибора.</param>
        /// <returns>Колекция моделей.</returns>
        List<ConfigurationSetModel> GetAllByDeviceType(DeviceTypeEnum deviceType);
    }
}
