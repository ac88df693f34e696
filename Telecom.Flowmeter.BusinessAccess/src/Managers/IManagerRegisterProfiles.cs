using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for register profiles, kept per firmware and looked up by category or register code.
    /// A firmware identifier scopes most lookups, while GetByDeviceTypeId scopes by device type and
    /// can return several profiles for one code.
    /// </summary>
    public interface IManagerRegisterProfiles : IManagerBase<RegisterProfileModel>
    {
        /// <summary>
        /// Получить все профили регистров по идентификатору прошивки.
        /// </summary>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <returns>Колекция профилей регистров.</returns>
        IEnumerable<RegisterProfileModel> GetAll(int firmWareId);

        /// <summary>
        /// Получить все профили регистров по категории.
        /// </summary>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <param name="category">Категория.</param>
        /// <returns>Колекция профилей регистров.</returns>
        IEnumerable<RegisterProfileModel> GetByCategory(int firmWareId, RegisterCategoryEnum category);

        /// <summary>
        /// Получить профиль по коду регистра.
        /// </summary>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <param name="code">Код регистра.</param>
        /// <returns>Профиль регистра.</returns>
        RegisterProfileModel GetByCode(int firmWareId, RegisterCodeEnum code);

        /// <summary>
        /// Получить профиль по коду регистра и идентификатору устройства.
        /// </summary>
        /// <param name="deviceTypeId">Тип устройства.</param>
        /// <param name="code">Код регистра.</param>
        /// <returns>Профиль регистра.</returns>
        IEnumerable<RegisterProfileModel> GetByDeviceTypeId(int deviceTypeId, RegisterCodeEnum code);

        /// <summary>
        /// Получить профиль по коду регистра и типу устройства. 
        /// </summary>
        /// <returns>Профиль регистра.</returns>
        IEnumerable<RegisterProfileModel> GetByCodeDeviceType();
    }
}
