using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс менеджера стандартных установок единиц измерения величин.
    /// </summary>
    public interface IManagerUnitsDefaults : IManagerBase<UnitsDefaultModel>
    {
        /// <summary>
        /// Получить все стандартные единицы измерения по идентификатору прошивки.
        /// </summary>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        List<UnitsDefaultModel> GetAllByFirmWareId(int firmWareId);
    }
}
