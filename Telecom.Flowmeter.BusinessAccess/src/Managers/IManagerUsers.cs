using Telecom.Flowmeter.BusinessAccess.Models;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс менеджера для работы с пользователями.
    /// </summary>
    public interface IManagerUsers : IManagerBase<UserModel>
    {
        /// <summary>
        /// Получить пользователей по идентификатору типа устройства.
        /// </summary>
        /// <param name="deviceTypeId">Идентификатор типа устройства.</param>
        /// <returns>Колекция пользователей.</returns>
        IEnumerable<UserModel> GetAllByDeviceTypeId(int deviceTypeId);
    }
}
