/*
 * Reads the event diagnostic messages of one firmware that a given user is allowed to see.
 * GetAllByFirmWareAndUser holds the base Locker mutex while it builds a query from the Include
 * override, with change tracking off. It filters by firmware and user permission, sorts the
 * result, materialises it and maps it to models. Any failure is logged and rethrown wrapped in a
 * records-retrieval message, and the mutex is released in finally.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.BusinessAccess.Properties;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    using ModelsList = IEnumerable<EventDiagMessageModel>;

    internal sealed class ManagerEventDiagMessages : BaseRepository<EventDiagMessageEntity, EventDiagMessageModel>, IManagerEventDiagMessages
	{
        #region Constructors

        public ManagerEventDiagMessages(Unity.IUnityContainer container) : base(container)
        {
        }

        public ManagerEventDiagMessages(SqliteDataContext dataContext, Unity.IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Methods

        public IEnumerable<EventDiagMessageModel> GetAllByFirmWareAndUser(int firmWareId, int userId)
        {
            try
            {
                Locker.WaitOne();

                // A message is kept when at least one of its permission rows belongs to the user
                // and has Visibility set, so a message with no permission row for that user is
                // dropped. Results sort by group, then severity, then bit position: group 1
                // severity 2 bit 0 comes before group 1 severity 2 bit 4, which comes before group
                // 2.
                var items = Include().AsNoTracking().Where(
                    _ => _.FirmWareId == firmWareId &&
                        _.EventDiagPermissions.Any(m => m.UserId == userId && m.Visibility))
                        .OrderBy(_ => _.EventDiagGroupId)
                        .ThenBy(_ => _.EventSeverityId)
                        .ThenBy(_ => _.BitPosition)
                        .ToArray();

                // ToArray above runs the query while the mutex is still held, so mapping works on
                // loaded entities rather than a live query.
                return Mapper.Map<ModelsList>(items);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                throw new Exception(string.Format(Resources.ErrorGettingAllRecords, nameof(LogArchiveRENTERA100Model)), exception);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        #endregion

        #region Repoistories methods

        /// <summary>
        /// Loads the group, severity and permission rows in the same query, so the mapped models
        /// carry them without further round trips.
        /// </summary>
        protected override IQueryable<EventDiagMessageEntity> Include()
        {
            return DbSet()
                .Include(_ => _.EventDiagGroup)
                .Include(_ => _.EventSeverity)
                .Include(_ => _.EventDiagPermissions);
        }

        #endregion
    }
}
