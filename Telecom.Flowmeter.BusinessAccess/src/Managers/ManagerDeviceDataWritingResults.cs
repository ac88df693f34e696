/*
 * Binds the generic BaseRepository to the device data writing result entity and model and
 * publishes it as IManagerDeviceDataWritingResults; it declares no members beyond its
 * constructors, so every operation comes from the base class.
 */
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerDeviceDataWritingResults : BaseRepository<DeviceDataWritingResultEntity, DeviceDataWritingResultModel>, IManagerDeviceDataWritingResults
    {
        public ManagerDeviceDataWritingResults(IUnityContainer container) : base(container)
        {
        }

        public ManagerDeviceDataWritingResults(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }
    }
}
