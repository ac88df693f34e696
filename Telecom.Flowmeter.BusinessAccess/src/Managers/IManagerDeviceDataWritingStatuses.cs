using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер статусов заданий записи данных.
    /// </summary>
    public interface IManagerDeviceDataWritingStatuses : IManagerBase<DeviceDataWritingStatusModel>
    {
    }
}
