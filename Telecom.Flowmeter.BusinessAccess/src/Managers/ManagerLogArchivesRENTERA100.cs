/*
 * Reads and removes log archive rows for one device and archive type, and maps them to
 * LogArchiveRENTERA100Model. Both read methods filter on DeviceId and ArchiveTypeId and sort by
 * EntryAbsoluteNum descending, so the entry with the highest absolute number comes first.
 * GetLastArchiveByDeviceId takes only the first row of that order. The reads hold the base's
 * Locker mutex and query with AsNoTracking, so the context does not track the loaded entities. A
 * failure is logged and rethrown wrapped in an exception whose message comes from the resources.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.ManagerExtension;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Properties;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerLogArchivesRENTERA100 : BaseRepository<LogArchiveEntity,
        LogArchiveRENTERA100Model>, IManagerLogArchivesRENTERA100

    {
        public ManagerLogArchivesRENTERA100(IUnityContainer container) : base(container)
        {
        }

        public ManagerLogArchivesRENTERA100(SqliteDataContext dataContext, IUnityContainer container) : base(
            dataContext, container)
        {
        }

        #region Implementaion of IManagerArchivesEvents

        public LogArchiveRENTERA100Model Add(LogArchiveRENTERA100Model model)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds the whole batch through the base repository's RepoAddRange.
        /// </summary>
        public IEnumerable<LogArchiveRENTERA100Model> AddRange(
            List<LogArchiveRENTERA100Model> archives)
        {
            return RepoAddRange(archives, null);
        }

        public bool Delete(LogArchiveRENTERA100Model model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<LogArchiveRENTERA100Model> GetAll()
        {
            throw new NotImplementedException();
        }

        public LogArchiveRENTERA100Model Get(int id)
        {
            throw new NotImplementedException();
        }

        public bool Update(LogArchiveRENTERA100Model model)
        {
            throw new NotImplementedException();
        }

        public List<LogArchiveRENTERA100Model> GetAllByDeviceId(int deviceId, int archiveTypeId)
        {
            try
            {
                Locker.WaitOne();
                // Returns an empty list when the device has no archives of that type; for example,
                // entries numbered 3, 7 and 5 come back as 7, 5, 3.
                return Mapper.Map<List<LogArchiveRENTERA100Model>>(Include().AsNoTracking()
                    .Where(_ => _.DeviceId == deviceId && _.ArchiveTypeId == archiveTypeId)
                    .OrderByDescending(_ => _.EntryAbsoluteNum).ToList());
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // Unlike a swallowed error, this propagates: the original exception is kept as the
                // inner exception and the message names the model type.
                throw new Exception(string.Format(Resources.ErrorGettingAllRecords, "LogArchiveRENTERA100Model"), e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }


        public LogArchiveRENTERA100Model GetLastArchiveByDeviceId(int deviceId, int archiveTypeId)
        {
            try
            {
                Locker.WaitOne();
                // FirstOrDefault after the descending sort yields the entry with the highest
                // EntryAbsoluteNum, or null when none match.
                var entity = Include().AsNoTracking()
                    .Where(_ => _.DeviceId == deviceId && _.ArchiveTypeId == archiveTypeId)
                    .OrderByDescending(_ => _.EntryAbsoluteNum)
                    .FirstOrDefault();

                return Mapper.Map<LogArchiveRENTERA100Model>(entity);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw new Exception(string.Format(Resources.ErrorGettingObject, nameof(LogArchiveEntity)), e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        public void DeleteAllByDeviceId(int deviceId, int archiveTypeId)
        {
            // Removes every archive row for that device and archive type in one call to the base
            // repository.
            RepoRemoveRange(_ => _.DeviceId == deviceId && _.ArchiveTypeId == archiveTypeId);
        }
        #endregion

        #region Protected MyRegion

        /// <summary>
        /// Eager-loads the device and the archive type so that both read methods return models with
        /// those references filled.
        /// </summary>
        protected override IQueryable<LogArchiveEntity> Include()
        {
            return DbSet()
                .Include(_ => _.Device)
                .Include(_ => _.ArchiveType);
        }

        #endregion
    }
}
