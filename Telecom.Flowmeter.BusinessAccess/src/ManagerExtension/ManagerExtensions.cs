using System;
using System.Data.Entity;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.ManagerExtension
{
    /// <summary>
    /// Цепочки вызовов менеджеров: уведомление подписчиков об изменении коллекции и правка
    /// сущности или модели по месту.
    /// </summary>
    public static class ManagerExtensions
    {
        /// <summary>
        /// Сообщает подписчикам об изменении коллекции и возвращает модель дальше по цепочке.
        /// </summary>
        public static TModel CollectionChanged<TModel>(this TModel model, AdvEventHandler<TModel> handler, EventTypeEnum eventType)
            where TModel : BaseModel
        {
            handler?.Invoke(model, eventType);
            return model;
        }

        /// <summary>
        /// Сообщает подписчикам об изменении коллекции моделью model и возвращает результат
        /// операции дальше по цепочке (уведомление идёт при любом результате).
        /// </summary>
        public static bool CollectionChanged<TModel>(this bool result, TModel model, AdvEventHandler<TModel> handler, EventTypeEnum eventType)
            where TModel : BaseModel
        {
            handler?.Invoke(model, eventType);
            return result;
        }

        public static TModel CollectionChanged<TModel>(this TModel model, EventHandler<EventTypeEnum> handler, EventTypeEnum eventType)
            where TModel : BaseModel
        {
            handler?.Invoke(model, eventType);
            return model;
        }

        public static bool CollectionChanged(this bool result, EventHandler<EventTypeEnum> handler, EventTypeEnum eventType)
        {
            handler?.Invoke(null, eventType);
            return result;
        }

        /// <summary>
        /// Правка сущности перед сохранением.
        /// </summary>
        public static TEntity ChangedEntity<TEntity>(this TEntity entity, Func<TEntity, TEntity> change)
        {
            return change(entity);
        }

        /// <summary>
        /// Правка модели после чтения.
        /// </summary>
        public static TModel ChangedModel<TModel>(this TModel model, Func<TModel, TModel> change)
            where TModel : BaseModel
        {
            return change(model);
        }

        /// <summary>
        /// Сохраняет изменения контекста и возвращает сущность с присвоенным идентификатором.
        /// </summary>
        public static TEntity SaveChanged<TEntity>(this TEntity entity, DbContext context)
        {
            context.SaveChanges();
            return entity;
        }
    }
}
