/*
 * Exposes the stored device data writing launch types through
 * IManagerDeviceDataWritingLaunchTypes, with all reading done by the generic BaseRepository
 * specialized here for the launch type entity and its model.
 */
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerDeviceDataWritingLaunchTypes : BaseRepository<DeviceDataWritingLaunchTypeEntity, DeviceDataWritingLaunchTypeModel>, IManagerDeviceDataWritingLaunchTypes
    {
        public ManagerDeviceDataWritingLaunchTypes(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Hands the given SqliteDataContext to the base repository along with the container.
        /// </summary>
        public ManagerDeviceDataWritingLaunchTypes(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        /// <summary>
        /// Adds no filter or ordering of its own; the result is exactly what the base RepoGetAll
        /// returns.
        /// </summary>
        public IEnumerable<DeviceDataWritingLaunchTypeModel> GetAll()
        {
            return RepoGetAll();
        }
    }
}
