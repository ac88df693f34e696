using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.ManagerExtension;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс менеджера загрузки данных сессии параметров.
    /// </summary>
    public interface IManagerDeviceDataWritingTasks : IManagerBase<DeviceDataWritingTaskModel>
    {
        /// <summary>
        /// Вызывается, когда коллекция заданий изменилась.
        /// </summary>
        event AdvEventHandler<DeviceDataWritingTaskModel> CollectionChanged;

        /// <summary>
        /// Получить все задания по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <returns>Колекция заданий сессии параметров.</returns>
        IEnumerable<DeviceDataWritingTaskModel> GetAll(int deviceId);

        /// <summary>
        /// Прерывания заданий.
        /// </summary>
        void AbortTasks();

        /// <summary>
        /// Удаление заданий.
        /// </summary>
        /// <param name="tasks">Задания.</param>
        bool Delete(int[] tasks);
    }
}
