/*
 * Reads firmware records through the generic repository base and maps the entities to
 * FirmWareModel. Lookups run by id, by version, and by device type. Most queries start from
 * Include(), which eager-loads each firmware's DeviceTypes collection. The DeviceTypes collection
 * is also what links a firmware to a device type.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerFirmWares : BaseRepository<FirmWareEntity, FirmWareModel>, IManagerFirmWares
    {
        public ManagerFirmWares(IUnityContainer container) : base(container)
        {
        }

        public ManagerFirmWares(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        public FirmWareModel Add(FirmWareModel model)
        {
            throw new System.NotImplementedException();
        }

        public List<FirmWareModel> GetByDeviceType(int deviceTypeId)
        {
            // Matches firmware whose DeviceTypes collection contains the given id. This call does
            // not pass Include().
            return RepoFind(a => a.DeviceTypes.Select(m => m.Id).Contains(deviceTypeId));
        }

        public FirmWareModel GetByVersion(ushort version)
        {
            // Looks up by version alone, so it does not tell apart firmware that shares a version
            // across device types. The overload below does that.
            return RepoGet(Include(), a => a.Version == version);
        }

        public IEnumerable<FirmWareModel> AddRange(List<FirmWareModel> models)
        {
            throw new System.NotImplementedException();
        }

        public bool Delete(FirmWareModel model)
        {
            // Removes by the model's Id alone. The other fields of the model are ignored.
            return RepoRemove(a => a.Id == model.Id);
        }

        public IEnumerable<FirmWareModel> GetAll()
        {
            throw new System.NotImplementedException();
        }

        public FirmWareModel Get(int id)
        {
            return RepoGet(Include(),a => a.Id == id);
        }

        public bool Update(FirmWareModel model)
        {
            throw new System.NotImplementedException();
        }

        public bool IsAvailable(ushort firmWareVersion)
        {
            // Fetches the matching models and then checks whether any came back. The answer is
            // true when at least one firmware has that version.
            return (RepoFind(Include(), a => a.Version == firmWareVersion)).Any();
        }
        /// <summary>
        /// This is the base query for the lookups above that pass it. It loads DeviceTypes in the
        /// same query.
        /// </summary>
        protected override IQueryable<FirmWareEntity> Include()
        {
            return DbSet().Include(_ => _.DeviceTypes);
        }

        public FirmWareModel GetByVersion(int deviceTypeId, ushort version)
        {
            // Requires both conditions: the firmware must have this version and must be linked to
            // the given device type.
            return RepoGet(Include(), a => a.DeviceTypes.Select(m => m.Id).Contains(deviceTypeId) && a.Version == version);
        }
    }
}
