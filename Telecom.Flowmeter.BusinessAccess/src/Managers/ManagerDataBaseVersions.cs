using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Repository;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <inheritdoc cref="IManagerDataBaseVersions" />
    /// <summary>
    /// Database versions Manager.
    /// </summary>
    /// <seealso cref="IManagerDataBaseVersions" />
    internal class ManagerDataBaseVersions : BaseRepository<DataBaseVersionEntity, DataBaseVersionModel>, IManagerDataBaseVersions
    {
        #region Constructor

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerDataBaseVersions" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <seealso cref="BaseRepository{TInput,TOut}" />
        public ManagerDataBaseVersions(IUnityContainer container) : base(container)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerDataBaseVersions" /> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="container">The container (IOC).</param>
        public ManagerDataBaseVersions(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Implementation of IManagerBase<DataBaseVersionModel>

        /// <summary>
        /// Gets the data base version.
        /// </summary>
        /// <returns> The database version model. </returns>
        public DataBaseVersionModel GetDataBaseVersion()
        {
            // The row with the highest Id counts as the current database version; null when the
            // table is empty.
            return RepoGetAll(DbSet().OrderByDescending(_ => _.Id)).FirstOrDefault();
        }

        #endregion
    }
}
