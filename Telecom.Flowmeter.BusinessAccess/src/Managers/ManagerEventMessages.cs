/*
 * Reads event message definitions from SQLite and returns them as models. The firmware lookup runs
 * its query while the base class's Locker mutex is held, maps the rows to EventMessageModel and
 * sorts them by Code; failures are logged and rethrown wrapped.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Properties;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerEventMessages : BaseRepository<EventMessageEntity, EventMessageModel>, IManagerEventMessages
    {
        public ManagerEventMessages(IUnityContainer container) : base(container)
        {
        }

        public ManagerEventMessages(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        /// <summary>
        /// Filters by firmware in the database, then orders the mapped models by Code in memory,
        /// e.g. codes 5, 2, 9 come back as 2, 5, 9.
        /// </summary>
        public List<EventMessageModel> GetAllByFirmWareId(int firmWareId)
        {
            try
            {
                Locker.WaitOne();
                // AsNoTracking keeps the rows out of the change tracker, and mapping enumerates
                // the query while the mutex is still held.
                return Mapper.Map<List<EventMessageModel>>(Include().AsNoTracking().Where(_ => _.FirmWareId == firmWareId))
                    .OrderBy(a => a.Code).ToList();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw new Exception(string.Format(Resources.ErrorGettingAllRecords, nameof(LogArchiveRENTERA100Model)), ex);
            }
            finally
            {
                // Released in finally so a failing query or mapping cannot leave the mutex held
                // for later WaitOne callers.
                Locker.ReleaseMutex();
            }
        }


        public IEnumerable<EventMessageModel> GetAll()
        {
            return RepoGetAll();
        }
    }
}
