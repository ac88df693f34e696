using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders
{
    /// <summary>
    /// Работа с данными диагностики
    /// </summary>
    public interface IDiagnosticDataProvider : IDisposable
    {
        /// <summary>
        /// Коллекция bitFlag
        /// </summary>
        IReadOnlyList<BitFlag> BitFlagCollection { get; }

        /// <summary>
        /// Коллекция групп диагностики
        /// </summary>
        IReadOnlyList<GroupUnits> CollectionDiagnosticUnit { get; }

        /// <summary>
        /// Готовность данных к отображению
        /// </summary>
        event EventHandler<DiagnosticDataEventArgs> DataReceived;

        /// <summary>
        /// Загрузка конфигурации BitFlag
        /// </summary>
        Task LoadBitFlagAsync();
    }
}
