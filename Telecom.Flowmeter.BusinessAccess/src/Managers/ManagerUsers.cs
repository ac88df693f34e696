/*
 * Reads user records through the repository base. Lookups run by id and by device type. The
 * Include override loads each user's DeviceTypes and sorts users by their Order field.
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
    internal sealed class ManagerUsers : BaseRepository<UserEntity, UserModel>, IManagerUsers
    {
        public ManagerUsers(IUnityContainer container) : base(container) { }
        public ManagerUsers(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container) { }

        public UserModel Add(UserModel model)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<UserModel> AddRange(List<UserModel> models)
        {
            throw new System.NotImplementedException();
        }

        public bool Delete(UserModel model)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<UserModel> GetAll()
        {
            throw new System.NotImplementedException();
        }

        public UserModel Get(int id)
        {
            // Passes only a condition, without Include(), so loading and ordering here depend on
            // the base class.
            return RepoGet(a => a.Id == id);
        }

        public bool Update(UserModel model)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<UserModel> GetAllByDeviceTypeId(int deviceTypeId)
        {
            // Keeps the users whose DeviceTypes contain the device type with this id. That device
            // type is looked up inside the same query, and the order from Include() is kept.
            return RepoGetAll(Include().Where(a => a.DeviceTypes.Contains(DataAccessService.DeviceTypes.FirstOrDefault(d => d.Id == deviceTypeId))));
        }

        protected override IQueryable<UserEntity> Include()
        {
            // Sorts by Order ascending, so every listing built on this query comes back in that
            // order.
            return DbSet().Include(_ => _.DeviceTypes).OrderBy(_ => _.Order);
        }
    }

}
