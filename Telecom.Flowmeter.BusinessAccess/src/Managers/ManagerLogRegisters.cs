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
    /// <inheritdoc cref="IManagerLogRegisters" />
    /// <summary>
    /// Log registers Manager.
    /// </summary>
    /// <seealso cref="IManagerLogRegisters" />
    internal sealed class ManagerLogRegisters : BaseRepository<LogRegisterEntity, LogRegisterModel>, IManagerLogRegisters
    {
        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerLogRegisters" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <seealso cref="BaseRepository{TInput,TOut}" />
        public ManagerLogRegisters(IUnityContainer container) : base(container)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerLogRegisters" /> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="container">The container (IOC).</param>
        public ManagerLogRegisters(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        /// <summary>
        /// Adds the given log register models in one batch through the base repository and returns
        /// the stored models.
        /// </summary>
        public IEnumerable<LogRegisterModel> AddRange(List<LogRegisterModel> events)
        {
            return RepoAddRange(events);
        }

        /// <summary>
        /// Gets all by device identifier.
        /// </summary>
        /// <param name="id">The device identifier.</param>
        /// <returns>The collection return</returns>
        public List<LogRegisterModel> GetAllByDeviceId(int id)
        {
            try
            {
                // The shared mutex serialises access to the data context; it is released in the
                // finally block, so a failed query still frees it.
                Locker.WaitOne();
                // Newest first: results are sorted by EntryRelativeNum descending, so index 0 is
                // the latest entry. AsNoTracking keeps the read-only rows out of the change
                // tracker.
                return Mapper.Map<List<LogRegisterModel>>(
                    Include().AsNoTracking().Where(_ => _.DeviceId == id)
                        .OrderByDescending(_ => _.EntryRelativeNum).ToList());
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // The original exception is kept as the inner exception, after it has been logged.
                throw new Exception(string.Format(Properties.Resources.ErrorGettingAllRecords, nameof(LogRegisterModel)),
                    e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets the last entry by device identifier.
        /// </summary>
        /// <param name="id">The device identifier.</param>
        /// <returns>The model found; otherwise null.</returns>
        public LogRegisterModel GetLastEntryByDeviceId(int id)
        {
            try
            {
                Locker.WaitOne();
                // Sorting descending and taking the first row returns the entry with the highest
                // EntryRelativeNum, or null when the device has no entries.
                LogRegisterEntity entity = Include().AsNoTracking().Where(_ => _.DeviceId == id)
                    .OrderByDescending(_ => _.EntryRelativeNum).FirstOrDefault();
                // A null entity maps to a null model, matching the documented "otherwise null"
                // result.
                return Mapper.Map<LogRegisterModel>(entity);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw new Exception(string.Format(Properties.Resources.ErrorGettingObject, nameof(LogArchiveEntity)),
                    e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Deletes all by device identifier.
        /// </summary>
        /// <param name="id">The device identifier.</param>
        public void DeleteAllByDeviceId(int id)
        {
            // Removes every log register row of the device; a device with no rows leaves the table
            // unchanged.
            RepoRemoveRange(a => a.DeviceId == id);
        }

        /// <summary>
        /// Standard query to include necessary relations. This configuration helps to retrieve the complete
        /// object.
        /// </summary>
        /// <returns>
        /// <see cref="IQueryable{CommitmentEntity}" />. The IQueryable query used for edit and delete and other purpose.
        /// </returns>
        protected override IQueryable<LogRegisterEntity> Include()
        {
            // RegisterProfile.RegisterType is loaded as well, so the mapped model carries the
            // register type without further queries.
            return DbSet().Include(_ => _.Device).Include(_ => _.RegisterProfile).Include(_ => _.RegisterProfile.RegisterType).Include(_ => _.User);
        }
    }
}
