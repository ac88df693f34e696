/*
 * Stores and reads device data writing tasks in SQLite through the generic base repository. Add,
 * Update and Delete by model send their result, with the static event and an event type, to a
 * CollectionChanged call. Because that event is static, a handler added on any instance also hears
 * about changes made through every other instance. Each read goes through SetFrameCount, which
 * sums the task's fragment lengths into FrameCount. AbortTasks closes unfinished tasks while
 * holding the base Locker mutex.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.ManagerExtension;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal partial class ManagerDeviceDataWritingTasks : BaseRepository<DeviceDataWritingTaskEntity, DeviceDataWritingTaskModel>, IManagerDeviceDataWritingTasks
    {
        #region event

        /// <summary>
        /// Static, so one list of handlers serves all instances; the public event only adds
        /// handlers to this list and removes them from it.
        /// </summary>
        private static event AdvEventHandler<DeviceDataWritingTaskModel> _CollectionChanged;
        public event AdvEventHandler<DeviceDataWritingTaskModel> CollectionChanged
        {
            add
            {
                _CollectionChanged += value;
            }
            remove
            {
                _CollectionChanged -= value;
            }
        }
        #endregion

        public ManagerDeviceDataWritingTasks(IUnityContainer container) : base(container)
        {
        }

        public ManagerDeviceDataWritingTasks(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        #region

        public DeviceDataWritingTaskModel Add(DeviceDataWritingTaskModel model)
        {
            return RepoAdd(model, a =>
            {
                // The navigation objects are cleared on the entity being added so Entity Framework
                // does not also try to insert the referenced device or launch type; the link rests
                // on the id fields.
                a.Device = null;
                a.LaunchType = null;
                return a;
            }).CollectionChanged(_CollectionChanged, EventTypeEnum.Add);
        }

        public bool Delete(DeviceDataWritingTaskModel model)
        {
            // The row is found by the model's Id, and the passed model, not a reloaded one, goes
            // out with the Remove event.
            return RepoRemove(a => a.Id == model.Id).CollectionChanged(model, _CollectionChanged, EventTypeEnum.Remove);
        }

        public IEnumerable<DeviceDataWritingTaskModel> GetAll()
        {
            // Each task then gets its FrameCount from a separate fragment query.
            return SetFrameCount(RepoGetAll());
        }

        public DeviceDataWritingTaskModel Get(int id)
        {
            return SetFrameCount(RepoGet(a => a.Id == id));
        }

        public bool Update(DeviceDataWritingTaskModel model)
        {
            return RepoUpdate(a => a.Id == model.Id, a =>
            {
                a.Description = model.Description;
                // The offset times are stored as UTC, so 10:00 +03:00 is saved as 07:00; a null
                // time stays null.
                a.BeginTime = model.BeginTime?.UtcDateTime;
                a.EndTime = model.EndTime?.UtcDateTime;
                a.Interval = model.Interval;
                a.Name = model.Name;
                a.ResultId = model.ResultId;
                a.StatusId = model.StatusId;
                // DeviceId is not copied, so Update cannot move a task to another device.
                a.LaunchTypeId = model.LaunchTypeId;
            }).CollectionChanged(model, _CollectionChanged, EventTypeEnum.Update);
        }
        protected override IQueryable<DeviceDataWritingTaskEntity> Include()
        {
            // Queries built on this override load Device, Result, Status and LaunchType together
            // with each task.
            return DbSet().Include(_ => _.Device).Include(_ => _.Result).Include(_ => _.Status).Include(_ => _.LaunchType);
        }
        #endregion

        #region
        public IEnumerable<DeviceDataWritingTaskModel> GetAll(int deviceId)
        {
            // Filters on the DeviceId foreign key; frame counts are filled as in GetAll().
            return SetFrameCount(RepoFind(a => a.DeviceId == deviceId));
        }

        #endregion
        public bool Delete(int[] tasks)
        {
            // Removes every task whose Id is in the array in one call and raises no
            // CollectionChanged event; ids that match nothing are ignored, and an empty array
            // removes nothing.
            return RepoRemoveRange(DbSet(), DbSet().Where(_ => tasks.Contains(_.Id)));
        }

        private IEnumerable<DeviceDataWritingTaskModel> SetFrameCount(IEnumerable<DeviceDataWritingTaskModel> tasks)
        {
            // ToList runs the per-task queries now, so FrameCount is set once instead of on every
            // enumeration.
            return tasks.Select(SetFrameCount).ToList();
        }
        private DeviceDataWritingTaskModel SetFrameCount(DeviceDataWritingTaskModel task)
        {
            // DefaultIfEmpty(0) keeps Sum defined for a task with no fragments, giving 0;
            // fragments of length 100 and 28 give 128.
            task.FrameCount = (from m in DataAccessService.DeviceDataWritingFragments.AsNoTracking()
                               where m.TaskId == task.Id
                               select m.Length).DefaultIfEmpty(0).Sum();
            return task;
        }

        public void AbortTasks()
        {
            try
            {
                // The mutex is held across the query and SaveChanges so other code holding the
                // same Locker cannot write these rows in between.
                Locker.WaitOne();
                var baseTasks = from m in DataAccessService.DeviceDataWritingTasks
                                where m.StatusId == (int)DeviceDataWritingStatusEnum.Waiting ||
                                      m.StatusId == (int)DeviceDataWritingStatusEnum.InProgress ||
                                      m.StatusId == (int)DeviceDataWritingStatusEnum.Created
                                select m;
                foreach (var item in baseTasks)
                {
                    // Every task in Waiting, InProgress or Created ends as Complete with result
                    // Aborted. A single SaveChanges writes them all.
                    item.StatusId = (int)DeviceDataWritingStatusEnum.Complete;
                    item.ResultId = (int)DeviceDataWritingResultEnum.Aborted;
                }

                DataAccessService.SaveChanges();
            }
            finally
            {
                // Released in finally so a failed query or save does not leave the mutex held; no
                // CollectionChanged event is raised for aborted tasks.
                Locker.ReleaseMutex();
            }
            


        }

    }
}
