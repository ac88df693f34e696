using System.Linq;

namespace Telecom.Flowmeter.BusinessAccess.Filters
{
    /// <summary>
    /// Интерфейс фильтра данных.
    /// </summary>
    public interface IFilterEntity
    {
        /// <summary>
        /// Выполнить фильтрацию данных.
        /// </summary>
        /// <typeparam name="T">Тип выходных данных.</typeparam>
        /// <param name="data">Исходные данные.</param>
        /// <return>Выходные данные.</return>
        IQueryable<T> ApplyFilter<T>(IQueryable<T> data);
    }
}
