/*
 * Lets a caller pass any IQueryable to a typed filter: ApplyFilter casts it to the entity query,
 * runs the overridable ExecuteFilter, and casts the result back.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.BusinessAccess.Filters
{
    public abstract class BaseFilter<TEntity> : IFilterEntity where TEntity : Entity
    {
        /// <summary>
        /// The base step returns the query unchanged, so subclasses add their conditions first and
        /// then call it.
        /// </summary>
        protected virtual IQueryable<TEntity> ExecuteFilter(IQueryable<TEntity> data)
        {
            return data;
        }

        public IQueryable<T> ApplyFilter<T>(IQueryable<T> data)
        {
            return (IQueryable<T>) ExecuteFilter((IQueryable<TEntity>) data);
        }
    }
}
