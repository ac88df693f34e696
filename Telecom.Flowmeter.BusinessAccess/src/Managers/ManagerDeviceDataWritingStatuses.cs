/*
 * Serves device data writing statuses as mapped models through the generic base repository. The
 * constructors shown here only pass the container, and optionally an existing SqliteDataContext,
 * on to the base repository.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal partial class ManagerDeviceDataWritingStatuses : BaseRepository<DeviceDataWritingStatusEntity, DeviceDataWritingStatusModel>, IManagerDeviceDataWritingStatuses
    {
        public ManagerDeviceDataWritingStatuses(IUnityContainer container) : base(container)
        {
        }
        public ManagerDeviceDataWritingStatuses(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }
    }
}
