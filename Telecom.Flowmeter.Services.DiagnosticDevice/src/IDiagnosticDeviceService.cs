using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;

namespace Telecom.Flowmeter.Services.DiagnosticDevice
{
    /// <summary>
    /// Device clock, operating mode and integrity are published through both PropertyChanged and
    /// the dedicated events, so a subscriber may hear of one change twice. SystemTimeSnapshot is
    /// taken right after DeviceTime is read, so TimeDifferenceInSeconds compares readings made
    /// close together rather than the device time against whatever "now" is when the property is
    /// read. DeviceTimeHasBigDifference is set by the implementation, not here. WorkModeChangeAsync
    /// reports failure as false, so callers should check the result before assuming DeviceWorkMode
    /// has changed.
    /// </summary>
    public interface IDiagnosticDeviceService : INotifyPropertyChanged
    {
        /// <summary>
        /// Текущее время устройства.
        /// </summary>
        DateTime DeviceTime { get; }

        /// <summary>Системное время сразу после чтения с устройства</summary>
        DateTime SystemTimeSnapshot { get; }

        /// <summary>Разница в секундах между системным временем и временем устройства</summary>
        double TimeDifferenceInSeconds { get; }

        /// <summary>Текущий режим работы устройства</summary>
        OperationModeEnum DeviceWorkMode { get; }

        /// <summary>Целостность устройства</summary>
        DeviceInformationStatus DeviceIntegrity { get; }

        /// <summary>
        /// Флаг превышения допустимого расхождения во времени.
        /// </summary>
        bool DeviceTimeHasBigDifference { get; }

        /// <summary>
        /// Коллекция BitFlag
        /// </summary>
        IReadOnlyList<BitFlag> BitFlagCollection { get; }

        /// <summary>
        /// Коллекция групп диагностики
        /// </summary>
        IReadOnlyList<GroupUnits> CollectionDiagnosticUnit { get; }

        /// <summary>
        /// Событие сигнализации об изменении режима работы устройства
        /// </summary>
        event EventHandler<WorkModeEventArgs> WorkModeChanged;

        /// <summary>
        /// Событие сигнализации об изменении целостности устройства
        /// </summary>
        event EventHandler<DeviceInformationStatus> DeviceInformationStatusChanged;

        /// <summary>
        /// Сигнализация об изменении разницы во времени между системой и устройством
        /// </summary>
        event EventHandler<TimeSnapshotEventArgs> TimeDifferenceChanged;

        /// <summary>
        /// Изменяет режим работы устройства
        /// </summary>
        /// <param name="mode">Режим работы</param>
        /// <returns>Успешность операции</returns>
        Task<bool> WorkModeChangeAsync(OperationModeEnum mode);
    }
}
