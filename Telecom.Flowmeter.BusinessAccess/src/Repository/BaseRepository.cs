/*
 * Reads, adds, changes and deletes SQLite entities through Entity Framework, with AutoMapper
 * turning each entity into its model and back. The public methods hand off to protected Repo
 * methods, which derived repositories can also call with their own predicates, queries or sets.
 * Every database call runs inside Locked or Changed, and both hold the shared mutex. Read and add
 * failures are logged and rethrown wrapped, while update and delete failures are logged and come
 * back as false. Default reads start from Include(), so an override of it changes what every such
 * read loads.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using AutoMapper;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Properties;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Repository
{
    /// <summary>
    /// Один мьютекс на все репозитории (в обобщённом классе статическое поле было бы своим для
    /// каждой пары сущность-модель).
    /// </summary>
    internal static class DataBaseLock
    {
        /// <summary>
        /// The mutex has no name, so it orders threads of this process only.
        /// </summary>
        internal static readonly Mutex Locker = new Mutex();
    }

    /// <summary>
    /// Базовый репозиторий менеджеров: чтение, добавление, изменение и удаление сущностей БД
    /// с преобразованием в модели приложения. Все обращения к файлу БД идут под общим мьютексом.
    /// </summary>
    /// <typeparam name="TEntity">Сущность БД.</typeparam>
    /// <typeparam name="TModel">Модель приложения.</typeparam>
    internal abstract class BaseRepository<TEntity, TModel>
        where TEntity : Entity
        where TModel : BaseModel
    {
        /// <summary>
        /// Общий для всех менеджеров мьютекс доступа к файлу БД (повторно входимый в одном потоке).
        /// </summary>
        protected static Mutex Locker => DataBaseLock.Locker;

        /// <summary>
        /// The new SqliteDataAccessService becomes this repository's own context, so repositories
        /// built this way share no context instance.
        /// </summary>
        protected BaseRepository(IUnityContainer container)
            : this(new SqliteDataAccessService(), container)
        {
        }

        /// <summary>
        /// IMapper and ILogger are resolved once, here. The container must already have both
        /// registered before any repository is built.
        /// </summary>
        protected BaseRepository(SqliteDataContext dataContext, IUnityContainer container)
        {
            DataAccessService = dataContext;
            Container = container;
            Mapper = container.Resolve<IMapper>();
            Logger = container.Resolve<ILogger>();
        }

        protected IUnityContainer Container { get; }

        protected SqliteDataContext DataAccessService { get; }

        protected IMapper Mapper { get; }

        protected ILogger Logger { get; }

        protected DbSet<TEntity> DbSet()
        {
            return DataAccessService.Set<TEntity>();
        }

        /// <summary>
        /// Запрос с подгрузкой связанных сущностей, нужных модели.
        /// </summary>
        protected virtual IQueryable<TEntity> Include()
        {
            return DbSet();
        }

        protected virtual IQueryable<TEntity> Include(IFilterEntity filter)
        {
            // Filtered queries are built on Include(), so an override of Include() also shapes
            // every filtered query.
            return filter == null ? Include() : filter.ApplyFilter(Include());
        }

        #region Implementation of IManagerBase

        public TModel Get(int id)
        {
            return RepoGet(Include(), a => a.Id == id);
        }

        public IEnumerable<TModel> GetAll()
        {
            return RepoGetAll(Include());
        }

        public TModel Add(TModel model)
        {
            return RepoAdd(model);
        }

        public IEnumerable<TModel> AddRange(List<TModel> models)
        {
            return RepoAddRange(models);
        }

        public bool Update(TModel model)
        {
            // The entity with the model's Id is found, and the model is mapped into a fresh
            // TEntity. SetValues then copies that TEntity's scalar values onto the tracked entity.
            // If no entity has that Id, First throws and Changed returns false.
            return RepoUpdate(a => a.Id == model.Id, a =>
                DataAccessService.Entry(a).CurrentValues.SetValues(Mapper.Map<TEntity>(model)));
        }

        public bool Delete(TModel model)
        {
            // Only the model's Id is used to find the row. Its other values are ignored.
            return RepoRemove(a => a.Id == model.Id);
        }

        #endregion

        #region Чтение

        private IQueryable<TSource> Query<TSource>() where TSource : class
        {
            // IQueryable is covariant, so the cast succeeds when TSource is TEntity or a type it
            // derives from, and the query keeps Include()'s loads. For any other TSource, the
            // plain set is used with nothing extra loaded.
            return Include() as IQueryable<TSource> ?? DataAccessService.Set<TSource>();
        }

        protected TModel RepoGet(Expression<Func<TEntity, bool>> predicate)
        {
            return RepoGet(Include(), predicate);
        }

        protected TModel RepoGet<TSource>(Expression<Func<TSource, bool>> predicate) where TSource : class
        {
            return RepoGet(Query<TSource>(), predicate);
        }

        protected TModel RepoGet<TSource>(IQueryable<TSource> query, Expression<Func<TSource, bool>> predicate) where TSource : class
        {
            // The query runs inside the lock. On failure, the message is errorFormat formatted
            // with the model type's name.
            return Locked(() => Mapper.Map<TModel>(query.FirstOrDefault(predicate)),
                Resources.ErrorGettingObject);
        }

        protected TModel RepoFirstOrDefault()
        {
            return Locked(() => Mapper.Map<TModel>(Include().FirstOrDefault()), Resources.ErrorGettingObject);
        }

        protected List<TModel> RepoGetAll()
        {
            return RepoGetAll(Include());
        }

        protected List<TModel> RepoGetAll<TSource>(IQueryable<TSource> query) where TSource : class
        {
            // ToList runs the query in the database first. The mapping then runs in memory,
            // because a Mapper call cannot be translated into SQL.
            return Locked(() => query.ToList().Select(a => Mapper.Map<TModel>(a)).ToList(),
                Resources.ErrorGettingAllRecords);
        }

        protected List<TModel> RepoFind(Expression<Func<TEntity, bool>> predicate)
        {
            return RepoFind(Include(), predicate);
        }

        protected List<TModel> RepoFind<TSource>(Expression<Func<TSource, bool>> predicate) where TSource : class
        {
            return RepoFind(Query<TSource>(), predicate);
        }

        protected List<TModel> RepoFind<TSource>(IQueryable<TSource> query, Expression<Func<TSource, bool>> predicate) where TSource : class
        {
            // The Where is only composed here. It runs inside RepoGetAll's lock and shares its
            // error message.
            return RepoGetAll(query.Where(predicate));
        }

        #endregion

        #region Добавление

        protected TModel RepoAdd(TModel model, Func<TEntity, TEntity> prepare = null)
        {
            return RepoAdd(DbSet(), model, prepare);
        }

        /// <summary>
        /// The set must belong to DataAccessService, because only that context is saved. The
        /// prepare step may adjust or replace the entity before it is added. Mapping back after
        /// SaveChanges lets the returned model carry values the save set on the entity, such as a
        /// generated key.
        /// </summary>
        protected TModel RepoAdd<TSource>(DbSet<TSource> set, TModel model, Func<TSource, TSource> prepare = null) where TSource : class
        {
            return Locked(() =>
            {
                var entity = Mapper.Map<TSource>(model);
                if (prepare != null)
                    entity = prepare(entity);
                set.Add(entity);
                DataAccessService.SaveChanges();
                return Mapper.Map<TModel>(entity);
            }, Resources.ErrorCreatingObjects);
        }

        protected IEnumerable<TModel> RepoAddRange(List<TModel> models, Func<TEntity, TEntity> prepare = null)
        {
            return Locked(() =>
            {
                var entities = models.Select(a => Mapper.Map<TEntity>(a)).ToList();
                if (prepare != null)
                    entities = entities.Select(prepare).ToList();
                // If SaveChanges throws, the transaction is disposed without Commit, so EF rolls
                // it back, and Locked rethrows the error wrapped.
                using (var transaction = DataAccessService.Database.BeginTransaction())
                {
                    DbSet().AddRange(entities);
                    DataAccessService.SaveChanges();
                    transaction.Commit();
                }
                return entities.Select(a => Mapper.Map<TModel>(a)).ToList();
            }, Resources.ErrorCreatingObjects);
        }

        #endregion

        #region Изменение и удаление

        /// <summary>
        /// Изменяет первую сущность, подходящую под условие. Нет такой сущности или ошибка
        /// сохранения - false.
        /// </summary>
        protected bool RepoUpdate(Expression<Func<TEntity, bool>> predicate, Action<TEntity> update)
        {
            // Nothing matching means First throws, so the result is false.
            return RepoUpdate(() => update(DbSet().First(predicate)));
        }

        protected bool RepoUpdateAll(Expression<Func<TEntity, bool>> predicate, Action<IEnumerable<TEntity>> update)
        {
            // Unlike RepoUpdate, no match is not a failure. The action gets an empty list, nothing
            // is saved, and the result is true.
            return RepoUpdate(() => update(DbSet().Where(predicate).ToList()));
        }

        protected bool RepoUpdate(Action update)
        {
            return Changed(() =>
            {
                update();
                DataAccessService.SaveChanges();
            });
        }

        protected bool RepoRemove(Expression<Func<TEntity, bool>> predicate)
        {
            return RepoRemove(DbSet(), predicate);
        }

        /// <summary>
        /// Удаляет первую сущность, подходящую под условие. Нет такой сущности - false.
        /// </summary>
        protected bool RepoRemove<TSource>(DbSet<TSource> set, Expression<Func<TSource, bool>> predicate) where TSource : class
        {
            return Changed(() =>
            {
                // First throws when nothing matches, so removing a missing row gives false.
                set.Remove(set.First(predicate));
                DataAccessService.SaveChanges();
            });
        }

        protected bool RepoRemoveRange(Expression<Func<TEntity, bool>> predicate)
        {
            return RepoRemoveRange(DbSet(), predicate);
        }

        protected bool RepoRemoveRange<TSource>(DbSet<TSource> set, Expression<Func<TSource, bool>> predicate) where TSource : class
        {
            // The Where is deferred. It runs only at ToList inside Changed's lock, and an empty
            // match removes nothing and returns true.
            return RepoRemoveRange(set, set.Where(predicate));
        }

        protected bool RepoRemoveRange<TSource>(DbSet<TSource> set, IEnumerable<TSource> items) where TSource : class
        {
            return Changed(() =>
            {
                set.RemoveRange(items.ToList());
                DataAccessService.SaveChanges();
            });
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// WaitOne and ReleaseMutex pair up on success and failure alike. A Mutex must be released
        /// by the thread that took it, which holds here because action runs synchronously. The
        /// mutex is re-entrant, so an action that calls another locked method on the same thread
        /// does not block. The original exception becomes the InnerException.
        /// </summary>
        private TResult Locked<TResult>(Func<TResult> action, string errorFormat)
        {
            try
            {
                Locker.WaitOne();
                return action();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw new Exception(string.Format(errorFormat, typeof(TModel).Name), e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Any exception is swallowed after logging. Callers see only false and get no detail.
        /// </summary>
        private bool Changed(Action action)
        {
            try
            {
                Locker.WaitOne();
                action();
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        #endregion
    }
}
