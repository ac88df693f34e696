/*
 * Reads the event status layouts of one firmware, reaching the firmware through each layout's
 * EventMessage. GetByFirmWareId holds the base Locker mutex while it queries through the Include
 * override with change tracking off. It filters, orders, materialises with ToList and maps to a
 * model list. Failures are logged and rethrown wrapped, and the mutex is released in finally.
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
    using ModelsList = List<EventStatusLayoutModel>;

    internal sealed class ManagerEventStatusLayouts : BaseRepository<EventStatusLayoutEntity, EventStatusLayoutModel>, IManagerEventStatusLayouts
	{
        #region Constructors

        public ManagerEventStatusLayouts(Unity.IUnityContainer container) : base(container)
        {
        }

        public ManagerEventStatusLayouts(SqliteDataContext dataContext, Unity.IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Methods

        public ModelsList GetByFirmWareId(int firmWareId)
        {
            try
            {
                Locker.WaitOne();

                // Severity sorts descending and bit position ascending, so severity 3 layouts come
                // before severity 1, and within severity 3 bit 0 precedes bit 5.
                return Mapper.Map<ModelsList>(
                    Include().AsNoTracking().Where(_ => _.EventMessage.FirmWareId == firmWareId)
                    .OrderByDescending(_ => _.EventSeverityId)
                    .ThenBy(_ => _.BitPosition)
                    .ToList());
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
        /// EventMessage is loaded alongside the layout because the firmware filter and the mapped
        /// model both reach through it.
        /// </summary>
        protected override IQueryable<EventStatusLayoutEntity> Include()
        {
            return DbSet()
                .Include(_ => _.EventMessage)
                .Include(_ => _.EventSeverity);
        }

        #endregion
    }
}
