using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер типов запуска заданий записи данных.
    /// </summary>
    public interface IManagerDeviceDataWritingLaunchTypes : IManagerBase<DeviceDataWritingLaunchTypeModel>
    {
    }
}
