using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Models;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    ///     Менеджер доступа к классификации регистров.
    /// </summary>
    public interface IManagerGroups : IManagerBase<GroupModel>
    {
        /// <summary>
        /// Получить иерархический уровень групп "Сопротивления" и "Токи".
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <param name="filter">Фильтр.</param>
        /// <returns>Список групп на уровне глубже верхней.</returns>
        List<GroupModel> GetHierarchy(int deviceId, IFilterEntity filter = null);

        /// <summary>
        /// Получить все группы по идентификатору прошивки.
        /// </summary>
        /// <param name="firmWareId">Идентификатор прошивки.</param>
        /// <returns>Колекция групп.</returns>
        IEnumerable<GroupModel> GetAll(int firmWareId);
    }
}
