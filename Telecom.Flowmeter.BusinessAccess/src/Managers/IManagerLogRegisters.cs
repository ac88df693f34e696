using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for logged register values per device; here the parameter named id is a device
    /// identifier, not a register or log entry identifier.
    /// </summary>
    public interface IManagerLogRegisters : IManagerBase<LogRegisterModel>
    {
        /// <summary>
        /// Получить все последние значения регистров по идентификатору устройства.
        /// </summary>
        /// <param name="id">Идентификатор устройства.</param>
        /// <returns>Список последних значений регистров.</returns>
        List<LogRegisterModel> GetAllByDeviceId(int id);

        /// <summary>
        /// Получить последнее значение регистров для устройства по идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор устройства.</param>
        /// <returns>Последнее значение регистра для устройства.</returns>
        LogRegisterModel GetLastEntryByDeviceId(int id);

        /// <summary>
        /// Удаление значений регистров по идентификатору устройства.
        /// </summary>
        /// <param name="id">Идентификатор устройства.</param>
        void DeleteAllByDeviceId(int id);
    }
}
