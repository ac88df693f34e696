/*
 * Reads permissions through IManagerPermissions on top of the generic BaseRepository. GetAll and
 * Get delegate to the base repository, and the Include override adds each permission's related
 * User to queries built from it.
 */
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerPermissions : BaseRepository<PermissionEntity, PermissionModel>, IManagerPermissions
    {
        public ManagerPermissions(IUnityContainer container) : base(container)
        {
        }

        public ManagerPermissions(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        public IEnumerable<PermissionModel> GetAll()
        {
            return RepoGetAll();
        }

        /// <summary>
        /// Matches on Id through RepoGet; what comes back for an unknown Id is decided by the base
        /// class.
        /// </summary>
        public PermissionModel Get(int id)
        {
            return RepoGet(_ => _.Id == id);
        }

        /// <summary>
        /// Loads User together with each permission in the same query.
        /// </summary>
        protected override IQueryable<PermissionEntity> Include()
        {
            return DbSet().Include(s => s.User);
        }
    }
}
