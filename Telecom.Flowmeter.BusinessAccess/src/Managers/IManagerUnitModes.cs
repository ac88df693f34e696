using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers;

/// <summary>
/// Manager for unit display mode settings; a list Update applies several models in one call, and
/// CollectionChanged tells subscribers of changes.
/// </summary>
public interface IManagerUnitModes : IManagerBase<UnitsModeModel>
{
    /// <summary>
    /// Происходит, когда коллекция изменилась.
    /// </summary>
    event EventHandler<EventTypeEnum> CollectionChanged;

    /// <summary>
    /// Обновить.
    /// </summary>
    /// <param name="models">Модели.</param>
    /// <returns>Успешно или нет.</returns>
    bool Update(List<UnitsModeModel> models);
}
