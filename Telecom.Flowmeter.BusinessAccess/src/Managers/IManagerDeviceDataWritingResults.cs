using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер результатов заданий записи данных.
    /// </summary>
    public interface IManagerDeviceDataWritingResults : IManagerBase<DeviceDataWritingResultModel>
    {
    }
}
