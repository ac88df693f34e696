/*
 * Serves the list of event sources through IManagerEventSources, relying entirely on the generic
 * BaseRepository specialized for the source entity and model.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerEventSources : BaseRepository<EventSourceEntity, EventSourceModel>, IManagerEventSources 
    {
        public ManagerEventSources(IUnityContainer container) : base(container)
        {
        }

        public ManagerEventSources(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        /// <summary>
        /// Returns the base RepoGetAll result unchanged.
        /// </summary>
        public IEnumerable<EventSourceModel> GetAll()
        {
            return RepoGetAll();
        }
    }
}
