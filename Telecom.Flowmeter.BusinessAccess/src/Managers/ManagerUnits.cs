/*
 * Exposes unit records through the repository base. GetAll delegates to RepoGetAll, and there is
 * no Include override here, so any eager loading is whatever the base class does by default.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerUnits : BaseRepository<UnitsEntity, UnitsModel>, IManagerUnits
    {
        public ManagerUnits(IUnityContainer container) : base(container) { }
        public ManagerUnits(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container) { }

        public UnitsModel Add(UnitsModel model)
        {
            throw new NotImplementedException();
        }

        public bool Delete(UnitsModel model)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the base class's full listing, mapped to UnitsModel.
        /// </summary>
        public IEnumerable<UnitsModel> GetAll()
        {
            // With no Include override in this class, the query shape comes entirely from
            // BaseRepository.
            return RepoGetAll();
        }

        public UnitsModel Get(int id)
        {
            throw new NotImplementedException();
        }

        public bool Update(UnitsModel model)
        {
            throw new NotImplementedException();
        }

        public bool Update(IEnumerable<UnitsModel> entities)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UnitsModel> AddRange(List<UnitsModel> models)
        {
            throw new NotImplementedException();
        }
    }
}
