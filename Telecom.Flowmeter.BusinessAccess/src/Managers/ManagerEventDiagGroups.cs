using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Repository;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <inheritdoc cref="IManagerEventDiagGroups" />
    /// <summary>
    /// Event diagnostic groups Manager.
    /// </summary>
    /// <seealso cref="IManagerEventDiagGroups" />
    internal class ManagerEventDiagGroups : BaseRepository<EventDiagGroupEntity, EventDiagGroupModel>, IManagerEventDiagGroups
    {
        #region Constructor

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerEventDiagGroups" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <seealso cref="BaseRepository{TInput,TOut}" />
        public ManagerEventDiagGroups(IUnityContainer container) : base(container)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerEventDiagGroups" /> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="container">The container (IOC).</param>
        public ManagerEventDiagGroups(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Implementation of IManagerBase<EventDiagGroupModel>

        /// <summary>
        /// Gets all the <see cref="EventDiagGroupModel" />.
        /// </summary>
        /// <returns>
        /// The models stored.
        /// </returns>
        public IEnumerable<EventDiagGroupModel> GetAll()
        {
            // Returns every diagnostic group with no filter or ordering applied here; the order is
            // whatever the base repository returns.
            return RepoGetAll();
        }

        #endregion
    }
}
