/*
 * Manages unit-mode records. Reads go through the repository base. Updates change Mode and
 * UnitsValueId on tracked entities, one at a time or as a batch inside a transaction, while the
 * base class's Locker mutex is held. After a successful save, a static CollectionChanged event
 * tells subscribers about the update. Failures are logged and returned as false rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerUnitsModes : BaseRepository<UnitsModeEntity, UnitsModeModel>, IManagerUnitModes
    {
        public ManagerUnitsModes(IUnityContainer container) : base(container) { }
        public ManagerUnitsModes(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container) { }

        /// <summary>
        /// This event is static, so a handler added through any instance receives updates raised by
        /// every instance.
        /// </summary>
        public static event EventHandler<EventTypeEnum> _CollectionChanged;

        /// <summary>
        /// The instance event only forwards to the static one.
        /// </summary>
        public event EventHandler<EventTypeEnum> CollectionChanged
        {
            add => _CollectionChanged += value;
            remove => _CollectionChanged -= value;
        }

        public UnitsModeModel Add(UnitsModeModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UnitsModeModel> AddRange(List<UnitsModeModel> models)
        {
            throw new NotImplementedException();
        }

        public bool Delete(UnitsModeModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<UnitsModeModel> GetAll()
        {
            return RepoGetAll();
        }

        public UnitsModeModel GetByCode(UnitsModeEnum mode)
        {
            // Modes are stored as int, so the enum is cast before the comparison.
            return RepoGet(a => a.Mode == (int)mode);
        }

        public UnitsModeModel Get(int id)
        {
            throw new NotImplementedException();
        }

        public bool Update(UnitsModeModel model)
        {
            try
            {
                // Locker is held for the whole update, and the finally block releases it on every
                // path, including errors.
                Locker.WaitOne();
                if (model == null) throw new ArgumentNullException($"{model}");

                // First throws if no row has this Id. The catch below turns that into a logged
                // false.
                var entityModel = DataAccessService.UnitsModes.First(_ => _.Id == model.Id);
                entityModel.Mode = (int) model.Mode;
                entityModel.UnitsValueId = model.UnitsValueId;

                DataAccessService.SaveChanges();
                // Raised only after SaveChanges succeeds, so listeners never see an update that
                // failed to save.
                _CollectionChanged?.Invoke(this, EventTypeEnum.Update);
                return true;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                return false;
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Applies all changes in one transaction, so either every model is saved or none is. A
        /// single missing Id makes the whole batch fail.
        /// </summary>
        public bool Update(List<UnitsModeModel> models)
        {
            try
            {
                Locker.WaitOne();
                using (var transaction = DataAccessService.Database.BeginTransaction())
                {
                    try
                    {
                        foreach (var model in models)
                        {
                            var entityModel = DataAccessService.UnitsModes.First(_ => _.Id == model.Id);
                            entityModel.Mode = (int) model.Mode;
                            entityModel.UnitsValueId = model.UnitsValueId;
                        }

                        DataAccessService.SaveChanges();
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        // After the rollback, a new Exception without the original error reaches
                        // the outer catch. That catch logs it and returns false, and the event is
                        // not raised.
                        throw new Exception();
                    }
                }

                _CollectionChanged?.Invoke(this, EventTypeEnum.Update);

                return true;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                return false;
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Loads each mode's UnitsValue and Units in the same query.
        /// </summary>
        protected override IQueryable<UnitsModeEntity> Include()
        {
            return DbSet().Include(_ => _.UnitsValue)
                .Include(_ => _.Units);
        }
    }
}
