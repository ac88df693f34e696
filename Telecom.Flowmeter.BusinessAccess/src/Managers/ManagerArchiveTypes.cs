using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Repository;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <inheritdoc cref="IManagerArchiveTypes" />
    /// <summary>
    /// Archive types Manager.
    /// </summary>
    /// <seealso cref="IManagerArchiveTypes" />
    internal sealed class ManagerArchiveTypes : BaseRepository<ArchiveTypeEntity, ArchiveTypeModel>, IManagerArchiveTypes
    {
        #region Constructor

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerArchiveTypes" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <seealso cref="BaseRepository{TInput,TOut}" />
        public ManagerArchiveTypes(IUnityContainer container) : base(container)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerArchiveTypes" /> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="container">The container (IOC).</param>
        public ManagerArchiveTypes(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Implementation of IManagerBase<ArchiveTypeModel>

        /// <summary>
        /// Gets all by device group identifier.
        /// </summary>
        /// <param name="id">The device group identifier.</param>
        /// <returns> The collection return </returns>
        public List<ArchiveTypeModel> GetAllByDeviceGroupId(int id)
        {
            try
            {
                // Same mutex pattern as the other manual queries: wait before touching the context
                // and release in finally, even when mapping throws.
                Locker.WaitOne();
                // Ordered by Code ascending, so callers get a stable order of archive types inside
                // a device group. A group with no types yields an empty list.
                return Mapper.Map<List<ArchiveTypeEntity>, List<ArchiveTypeModel>>(Include().AsNoTracking().Where(_ => _.DeviceGroupId == id).OrderBy(_ => _.Code).ToList());
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // Logs first, then wraps the error with a resource message naming ArchiveTypeModel
                // and keeps the cause as inner exception.
                throw new Exception(string.Format(Properties.Resources.ErrorGettingAllRecords, nameof(ArchiveTypeModel)), e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Standard query to include necessary relations. This configuration helps to retrieve the complete
        /// object.
        /// </summary>
        /// <returns>
        /// <see cref="IQueryable{CommitmentEntity}" />. The IQueryable query used for edit and delete and other purpose.
        /// </returns>
        protected override IQueryable<ArchiveTypeEntity> Include()
        {
            // Only DeviceGroup is loaded eagerly; other navigation properties stay unloaded on
            // these no-tracking rows.
            return DbSet().Include(_ => _.DeviceGroup);
        }

        #endregion
    }
}
