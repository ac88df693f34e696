/*
 * Exposes unit-value records through the repository base. GetAll returns every record through
 * RepoGetAll, and the Include override gives the base class a query that eager-loads each value's
 * Units.
 */
using System;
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
    internal sealed class ManagerUnitValues : BaseRepository<UnitsValueEntity, UnitsValueModel>, IManagerUnitValues
    {
        public ManagerUnitValues(IUnityContainer container) : base(container) { }
        public ManagerUnitValues(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container) { }

        public UnitsValueModel Add(UnitsValueModel model)
        {
            throw new NotImplementedException();
        }

        public bool Delete(UnitsValueModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UnitsValueModel> GetAll()
        {
            // Delegates wholly to the base class. The ordering and loading of the records come
            // from there.
            return RepoGetAll();
        }

        public UnitsValueModel Get(int id)
        {
            throw new NotImplementedException();
        }

        public bool Update(UnitsValueModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UnitsValueModel> AddRange(List<UnitsValueModel> models)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads the related Units with each unit value, so callers can read it without another
        /// query.
        /// </summary>
        protected override IQueryable<UnitsValueEntity> Include()
        {
            return DbSet().Include(_ => _.Units);
        }
    }
}
