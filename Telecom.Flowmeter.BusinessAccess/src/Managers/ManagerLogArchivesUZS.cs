/*
 * Stores and reads a device's archive log entries, kept as LogArchiveEntity rows and exposed as
 * LogArchiveUZSModel. Every read and the delete filter on device id and archive type id together,
 * so one device's archive types stay separate. AddRange and DeleteAllByDeviceId hand off to the
 * base repository helpers. The two reads hold the base Locker mutex themselves and query through
 * the Include override without change tracking. They order by EntryAbsoluteNum descending, so the
 * highest-numbered entry comes first. Read failures are logged and rethrown wrapped, and the mutex
 * is released in finally.
 */
using AutoMapper;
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
    internal sealed class ManagerLogArchivesUZS : BaseRepository<LogArchiveEntity, LogArchiveUZSModel>, IManagerLogArchivesUZS
	{
        #region Constructors

        public ManagerLogArchivesUZS(Unity.IUnityContainer container) : base(container)
        {
        }

        public ManagerLogArchivesUZS(SqliteDataContext dataContext, Unity.IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The returned sequence is whatever RepoAddRange yields for the given list.
        /// </summary>
        public IEnumerable<LogArchiveUZSModel> AddRange(List<LogArchiveUZSModel> archives)
        {
            return (RepoAddRange(archives));
        }

        /// <summary>
        /// Returns every entry for the device and archive type pair, newest number first, e.g.
        /// entries numbered 118, 120 and 119 come back as 120, 119, 118.
        /// </summary>
        public List<LogArchiveUZSModel> GetAllByDeviceId(int deviceId, int archiveTypeId)
        {
            try
            {
                Locker.WaitOne();

                return Mapper.Map<List<LogArchiveUZSModel>>(
                    Include()
                    .AsNoTracking()
                    .Where(_ => _.DeviceId == deviceId && _.ArchiveTypeId == archiveTypeId)
                    .OrderByDescending(_ => _.EntryAbsoluteNum)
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

        public LogArchiveUZSModel GetLastArchiveByDeviceId(int deviceId, int archiveTypeId)
        {
            try
            {
                Locker.WaitOne();

                // FirstOrDefault after the descending sort picks the largest EntryAbsoluteNum: of
                // entries 7, 12 and 9 it returns 12. With no matching entry it yields null, and
                // that null is what gets mapped.
                var logArchiveEntity = Include()
                    .AsNoTracking()
                    .Where(_ => _.DeviceId == deviceId && _.ArchiveTypeId == archiveTypeId)
                    .OrderByDescending(_ => _.EntryAbsoluteNum)
                    .FirstOrDefault();

                return Mapper.Map<LogArchiveUZSModel>(logArchiveEntity);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                throw new Exception(string.Format(Resources.ErrorGettingObject, nameof(LogArchiveEntity)), exception);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Despite taking a device id, this removes only that device's entries of the given archive
        /// type; the device's entries of other types are kept.
        /// </summary>
        public void DeleteAllByDeviceId(int deviceId, int archiveTypeId)
        {
            RepoRemoveRange(_ => _.DeviceId == deviceId && _.ArchiveTypeId == archiveTypeId);
        }

        #endregion

        #region Repoistories methods

        /// <summary>
        /// Device and ArchiveType are loaded with each entry so the mapped model has them without
        /// extra queries.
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
