/*
 * Stores diagnostic sessions through the shared base repository and hands each added, updated or
 * deleted result to the CollectionChanged extension along with the kind of change. Add takes the
 * base's Locker mutex and opens a transaction on the data-access context. It inserts the mapped
 * entity with its Device navigation cleared, saves, and copies Device and Description from the
 * caller's model onto the returned model before committing. Subscribers attach to a static event,
 * so handlers registered through any instance see changes made by every instance. ClosingSessions
 * marks every session whose stored Result is 1 as aborted and stamps its end time.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.ManagerExtension;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Properties;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerDiagnosticSessions : BaseRepository<DiagnosticSessionEntity, DiagnosticSessionModel>,
        IManagerDiagnosticSessions
    {
        /// <summary>
        /// Static backing field, so every instance of this manager shares one subscriber list; the
        /// public event below only forwards add and remove to it.
        /// </summary>
        private static event EventHandler<EventTypeEnum> _CollectionChanged;

        public event EventHandler<EventTypeEnum> CollectionChanged
        {
            add => _CollectionChanged += value;
            remove => _CollectionChanged -= value;
        }

        #region Constructors

        public ManagerDiagnosticSessions(IUnityContainer container) : base(container)
        {
        }

        #endregion

        #region Implementation of IManagerBase

        public DiagnosticSessionModel Add(DiagnosticSessionModel model)
        {
            // The mutex is taken before the transaction starts, so only one thread inserts at a
            // time through this manager.
            Locker.WaitOne();
            DbContextTransaction transaction;
            try
            {
                transaction = ((DbContext) DataAccessService).Database.BeginTransaction();
            }
            catch
            {
                // The finally block below is not reached if BeginTransaction throws, so the mutex
                // is released here before rethrowing.
                Locker.ReleaseMutex();
                throw;
            }
            using (transaction)
            {
                try
                {
                    var parentDiagnosticSession = Mapper.Map<DiagnosticSessionModel>(DbSet()
                        .Add(Mapper.Map<DiagnosticSessionEntity>(model)
                            .ChangedEntity(a =>
                            {
                                // Clearing Device keeps Entity Framework from treating the
                                // referenced device as a new row to insert when the entity graph
                                // is added.
                                a.Device = null;
                                return a;
                            }))
                        .SaveChanged(DataAccessService));

                    // The model mapped back from the saved entity has no Device, because it was
                    // cleared before saving, so the caller's Device and Description are copied
                    // onto it.
                    var result = parentDiagnosticSession.ChangedModel(a =>
                    {
                        a.Device = model.Device;
                        a.Description = model.Description;
                        return a;
                    });

                    transaction.Commit();
                    // The change is passed on only after the commit succeeds, so a rolled-back add
                    // produces no Add event.
                    return result.CollectionChanged(_CollectionChanged, EventTypeEnum.Add);
                }
                catch (Exception e)
                {
                    // Failures are rolled back and logged, and null is returned instead of
                    // throwing; the finally block releases the mutex on both paths.
                    transaction.Rollback();
                    Logger.Error(e);
                    return null;
                }
                finally
                {
                    Locker.ReleaseMutex();
                }
            }
        }

        public bool Delete(DiagnosticSessionModel model)
        {
            // Matches on Id alone; the rest of the model's values play no part in which row is
            // removed.
            return RepoRemove(a => a.Id == model.Id).CollectionChanged(_CollectionChanged, EventTypeEnum.Remove);
        }

        public IEnumerable<DiagnosticSessionModel> GetAll()
        {
            throw new NotImplementedException();
        }

        public List<DiagnosticSessionModel> GetAllByDeviceId(int deviceId)
        {
            return RepoFind(a => a.DeviceId == deviceId);
        }

        public DiagnosticSessionModel Get(int id)
        {
            return RepoGet(a => a.Id == id);
        }

        public bool Update(DiagnosticSessionModel model)
        {
            return RepoUpdate(a => a.Id == model.Id, a =>
            {
                // The result enum is stored as its integer value.
                a.Result = (int) model.Result;
                a.Name = model.Name;
                a.BeginTime = model.BeginTime;
                a.EndTime = model.EndTime == null ? (DateTime?) null : (DateTime) model.EndTime;
                a.Created = model.Created;
                // Device and DeviceId are not among the updated columns, so an update cannot move
                // a session to another device.
                a.Path = model.Path;
            }).CollectionChanged(_CollectionChanged, EventTypeEnum.Update);
        }

        #endregion

        /// <summary>
        /// Eager-loads the device together with its type, the type's group and its firmware, so
        /// mapped models carry the full device chain.
        /// </summary>
        protected override IQueryable<DiagnosticSessionEntity> Include()
        {
            return DbSet()
                .Include(_ => _.Device)
                .Include(_ => _.Device.DeviceType)
                .Include(_ => _.Device.DeviceType.DeviceGroup)
                .Include(_ => _.Device.FirmWare);
        }

        public void ClosingSessions()
        {
            // Selects every row whose stored Result is 1 and rewrites them all in one update; no
            // CollectionChanged event is raised for these changes.
            RepoUpdateAll(a => a.Result == 1, a =>
            {
                foreach (var item in a)
                {
                    item.Result = (int) DiagnosticSessionResultEnum.Aborted;
                    item.EndTime = DateTime.Now;
                }
            });
        }

        public IEnumerable<DiagnosticSessionModel> AddRange(List<DiagnosticSessionModel> models)
        {
            throw new NotImplementedException();
        }

        private void CreateDiagnosticSession(DiagnosticSessionModel diagnosticSession, DeviceModel device)
        {
            var model = Mapper.Map<DiagnosticSessionEntity>(diagnosticSession);
            model.DeviceId = device.Id;
            model.Device = null;
            DataAccessService.DiagnosticSessions.Add(model);
            ((DbContext) DataAccessService).SaveChanges();
        }
    }
}
