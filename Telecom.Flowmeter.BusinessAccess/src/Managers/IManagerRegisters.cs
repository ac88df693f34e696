using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for a device's registers. Clone and Convert build registers for a device from
    /// register profiles. Most queries take both device and firmware identifiers, since a device's
    /// registers are kept per firmware. The filter is an IFilterEntity that works on IQueryable, so
    /// it composes into the query. Update has two overloads: one takes register models, the other
    /// takes raw values keyed by a ushort.
    /// </summary>
    public interface IManagerRegisters : IManagerBase<RegisterModel>
    {
        /// <summary>
        /// Получить все регистры для устройства по группе.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <param name="groupId">Идентификатор группы.</param>
        /// <param name="filter">Фильтр.</param>
        /// <returns>Колекция регистров.</returns>
        IEnumerable<RegisterModel> GetByGroupId(int deviceId, int firmWareId, int? groupId, IFilterEntity filter);

        /// <summary>
        /// Получить регистр по идентификатору устройства и адресу.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="address">Адрес регистра.</param>
        /// <returns>Регистр.</returns>
        RegisterModel GetByAddress(int deviceId, int address);

        /// <summary>
        /// Склонировать регистры.
        /// </summary>
        /// <param name="registerProfiles">Профили регистров.</param>
        /// <param name="device">Устройство.</param>
        void Clone(IEnumerable<RegisterProfileModel> registerProfiles, DeviceModel device);

        /// <summary>
        /// Получить все регистры устройства по его идентификатору.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <param name="filter">Фильтр.</param>
        /// <returns>Колекция регистров.</returns>
        IEnumerable<RegisterModel> GetAll(int deviceId, int firmWareId, IFilterEntity filter);

        /// <summary>
        /// Преобразовать профиль регистра в регистр.
        /// </summary>
        /// <param name="device">Устройство.</param>
        /// <param name="registersProfile">Профили регистров.</param>
        /// <returns>Колекция регистров.</returns>
        IEnumerable<RegisterModel> Convert(DeviceModel device, IEnumerable<RegisterProfileModel> registersProfile);

        /// <summary>
        /// Удалить все регистры по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <returns>Успешно удалился или нет.</returns>
        bool DeleteByFirmWareId(int deviceId, int firmWareId);

        /// <summary>
        /// Обновить регистры.
        /// </summary>
        /// <param name="registers">Колекция регистров.</param>
        /// <returns>Успешно обновились или нет.</returns>
        bool Update(IEnumerable<RegisterModel> registers);

        /// <summary>
        /// Обновить регистры.
        /// </summary>
        /// <param name="registers">Колекция регистров.</param>
        /// <returns>Успешно или нет.</returns>
        bool Update(Dictionary<UInt16, byte[]> registers);
    }
}
