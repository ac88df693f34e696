/*
 * Gives access to event-direction rows through the shared base repository, and reads them all with
 * RepoGetAll. It can be built from the Unity container alone or with an existing
 * SqliteDataContext, which is passed on to the base.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.ManagerExtension;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerEventDirections : BaseRepository<EventDirectionEntity, EventDirectionModel>,
        IManagerEventDirections
    {
        #region Constructors

        /// <summary>
        /// Only the container is passed to the base repository.
        /// </summary>
        public ManagerEventDirections(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Hands an existing SqliteDataContext to the base together with the container.
        /// </summary>
        public ManagerEventDirections(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext,
            container)
        {
        }

        #endregion

        #region Implementation of IManagerBase

        public EventDirectionModel Add(EventDirectionModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<EventDirectionModel> AddRange(List<EventDirectionModel> models)
        {
            throw new NotImplementedException();
        }

        public bool Delete(EventDirectionModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<EventDirectionModel> GetAll()
        {
            // Returns whatever the base repository's RepoGetAll yields for this entity and model
            // pair.
            return RepoGetAll();
        }

        public EventDirectionModel Get(int id)
        {
            throw new NotImplementedException();
        }

        public bool Update(EventDirectionModel model)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
