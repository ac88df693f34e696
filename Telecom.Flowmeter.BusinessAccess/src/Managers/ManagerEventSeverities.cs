/*
 * Serves the list of event severities through IManagerEventSeverities; all data access is done by
 * the generic BaseRepository specialized here for the severity entity and model.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerEventSeverities : BaseRepository<EventSeverityEntity, EventSeverityModel>, IManagerEventSeverities
    {
        public ManagerEventSeverities(IUnityContainer container) : base(container)
        {
        }

        public ManagerEventSeverities(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        /// <summary>
        /// No filter or ordering is added; the result is what the base RepoGetAll returns.
        /// </summary>
        public IEnumerable<EventSeverityModel> GetAll()
        {
            return RepoGetAll();
        }
    }
}
