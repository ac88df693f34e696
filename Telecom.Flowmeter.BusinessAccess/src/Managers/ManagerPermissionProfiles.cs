/*
 * Reads permission profiles through IManagerPermissionProfiles on top of the generic
 * BaseRepository. GetAll and Get delegate to the base repository, and the Include override adds
 * each profile's related User to queries built from it.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerPermissionProfiles : BaseRepository<PermissionProfileEntity, PermissionProfileModel>, IManagerPermissionProfiles
    {
        public ManagerPermissionProfiles(IUnityContainer container) : base(container)
        {
        }
        public ManagerPermissionProfiles(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        public IEnumerable<PermissionProfileModel> GetAll()
        {
            return RepoGetAll();
        }

        /// <summary>
        /// Matches on Id through RepoGet; the result when no profile has that Id is decided by the
        /// base class.
        /// </summary>
        public PermissionProfileModel Get(int id)
        {
            return RepoGet(_ => _.Id == id);
        }

        /// <summary>
        /// Loads User together with each profile in the same query.
        /// </summary>
        protected override IQueryable<PermissionProfileEntity> Include()
        {
            return DbSet().Include(s => s.User);
        }
    }
}
