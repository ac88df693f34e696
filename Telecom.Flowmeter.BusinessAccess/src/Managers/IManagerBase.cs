using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Базовый интерфейс менеджера.
    /// </summary>
    public interface IManagerBase<TModel> where TModel : BaseModel
    {
        /// <summary>
        /// Получить модель по идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор модели.</param>
        /// <returns>Модель.</returns>
        TModel Get(int id);

        /// <summary>
        /// Получить все модели.
        /// </summary>
        /// <returns>Колекция моделей.</returns>
        IEnumerable<TModel> GetAll();

        /// <summary>
        /// Добавить модель.
        /// </summary>
        /// <param name="model">Модель.</param>
        /// <returns>Добавленная модель.</returns>
        TModel Add(TModel model);

        /// <summary>
        /// Добавить колекцию моделей.
        /// </summary>
        /// <param name="models">Колекция моделей.</param>
        /// <returns>Добавленная колекция моделей.</returns>
        IEnumerable<TModel> AddRange(List<TModel> models);

        /// <summary>
        /// Обновить модель.
        /// </summary>
        /// <param name="model">Модель.</param>
        /// <returns>Успешно обновилась или нет.</returns>
        bool Update(TModel model);

        /// <summary>
        /// Удалить модель.
        /// </summary>
        /// <param name="model">Модель.</param>
        /// <returns>Успешно удалилась или нет.</returns>
        bool Delete(TModel model);
    }
}
