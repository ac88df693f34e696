using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс для менеджера фрагментов сессии параметров.
    /// </summary>
    public interface IManagerDeviceDataWritingFragments : IManagerBase<DeviceDataWritingFragmentModel>
    {
        /// <summary>
        /// Получить все фрагменты сессии параметров.
        /// </summary>
        /// <param name="taskId">Идентификатор задания.</param>
        /// <returns>Колекция фрагментов сессии параметров.</returns>
        List<DeviceDataWritingFragmentModel> GetAll(int taskId);

        /// <summary>
        /// Получить данные по идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        byte[] GetData(int id);
    }
}
