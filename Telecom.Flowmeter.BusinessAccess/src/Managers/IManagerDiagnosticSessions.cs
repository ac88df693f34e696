using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for diagnostic sessions; subscribers learn of changes through CollectionChanged with
    /// an EventTypeEnum argument.
    /// </summary>
    public interface IManagerDiagnosticSessions : IManagerBase<DiagnosticSessionModel>
    {
        /// <summary>
        /// Происходит, когда коллекция изменилась.
        /// </summary>
        event EventHandler<EventTypeEnum> CollectionChanged;

        /// <summary>
        /// Получить все диагностические сессии по устройству.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <returns>Колекцию диагностических сессий.</returns>
        List<DiagnosticSessionModel> GetAllByDeviceId(int deviceId);

        /// <summary>
        /// Закрытие сессий.
        /// </summary>
        void ClosingSessions();
    }
}
