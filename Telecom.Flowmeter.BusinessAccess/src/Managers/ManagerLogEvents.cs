/*
 * Stores and reads a device's log events in SQLite. AddRange and both reads take the base class's
 * Locker mutex and release it in finally, and AddRange also wraps its insert in a transaction that
 * is rolled back on failure. Reads eager-load related data through the Include override and return
 * rows highest Id first.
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
    internal sealed class ManagerLogEvents : BaseRepository<LogEventEntity, LogEventModel>, IManagerLogEvents
    {
        public ManagerLogEvents(IUnityContainer container) : base(container)
        {
        }

        public ManagerLogEvents(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        /// <summary>
        /// Only the first element's DeviceId selects the stored rows that Except compares against,
        /// so the list should hold one device's events; returns the added entities mapped back to
        /// models.
        /// </summary>
        public IEnumerable<LogEventModel> AddRange(List<LogEventModel> events)
        {
            // If BeginTransaction throws, the catch below frees the mutex, because the finally
            // inside the using block is never reached.
            Locker.WaitOne();
            DbContextTransaction tr;
            try
            {
                tr = DataAccessService.Database.BeginTransaction();
            }
            catch
            {
                Locker.ReleaseMutex();
                throw;
            }
            using (tr)
            {
                try
                {
                    var list = Mapper.Map<List<LogEventEntity>>(events);
                    // An empty list makes First throw; the catch then rolls back and rethrows
                    // wrapped, with nothing saved.
                    var id = events.First().DeviceId;
                    var enteties = list.Except(DataAccessService.LogEvents.AsNoTracking().Where(_ => _.DeviceId == id)).ToList();
                    var entity = DataAccessService.LogEvents.AddRange(enteties);

                    // SaveChanges writes inside the open transaction; only Commit makes the rows
                    // permanent.
                    DataAccessService.SaveChanges();
                    tr.Commit();
                    return Mapper.Map<IEnumerable<LogEventModel>>(entity);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    tr.Rollback();
                    throw new Exception(string.Format(Resources.ErrorCreatingObjects, nameof(LogEventEntity)), ex);
                }
                finally
                {
                    Locker.ReleaseMutex();
                }
            }

        }

        public List<LogEventModel> GetAllByDeviceId(int id)
        {
            
            try
            {
                Locker.WaitOne();
                return Mapper.Map<List<LogEventModel>>(Include().AsNoTracking().Where(_ => _.DeviceId == id).OrderByDescending(_ => _.Id).ToList());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw new Exception(string.Format(Resources.ErrorGettingAllRecords, nameof(LogEventModel)), ex);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        public LogEventModel GetLastEventByDeviceId(int id)
        {
            
            try
            {
                Locker.WaitOne();
                // FirstOrDefault yields null when the device has no events, and that null is what
                // is passed to Mapper.Map.
                var entity = Include().AsNoTracking().Where(_ => _.DeviceId == id).OrderByDescending(_ => _.Id).FirstOrDefault();
                return Mapper.Map<LogEventModel>(entity);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw new Exception(string.Format(Resources.ErrorGettingObject, nameof(LogArchiveEntity)), ex);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        public void DeleteAllByDeviceId(int id)
        {
            // Unlike the other methods here, this one does not take Locker itself.
            RepoRemoveRange(_ => _.DeviceId == id);
        }

        /// <summary>
        /// Loads device, direction, message, severity and source with each event in the same query.
        /// </summary>
        protected override IQueryable<LogEventEntity> Include()
        {
            return DbSet().Include(_ => _.Device).Include(_ => _.EventDirection).Include(_ =>_.EventMessage).Include(_ => _.EventSeverity).Include(_ => _.EventSource);
        }
    }
}
