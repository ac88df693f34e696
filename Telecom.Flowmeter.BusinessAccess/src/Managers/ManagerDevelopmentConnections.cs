using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Repository;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <inheritdoc cref="IManagerDevelopmentConnections" />
    /// <summary>
    /// Development connections Manager.
    /// </summary>
    /// <seealso cref="IManagerDevelopmentConnections" />
    internal sealed class ManagerDevelopmentConnections : BaseRepository<DevelopmentConnectionEntity, DevelopmentConnectionModel>, IManagerDevelopmentConnections
    {
        #region Constructor

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerDevelopmentConnections" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <seealso cref="BaseRepository{TInput,TOut}" />
        public ManagerDevelopmentConnections(IUnityContainer container) : base(container)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerDevelopmentConnections" /> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="container">The container (IOC).</param>
        public ManagerDevelopmentConnections(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Implementation of IManagerBase<DevelopmentConnectionModel>

        /// <summary>
        /// Adds the specified <see cref="DevelopmentConnectionModel" />.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model created</returns>
        public DevelopmentConnectionModel Add(DevelopmentConnectionModel model)
        {
            // Stores a new connection row; Update and GetDefault only act on the first row, so
            // further rows are never read by them.
            return RepoAdd(model);
        }

        /// <summary>
        /// Gets all the <see cref="DevelopmentConnectionModel" />.
        /// </summary>
        /// <returns>
        /// The models stored.
        /// </returns>
        public IEnumerable<DevelopmentConnectionModel> GetAll()
        {
            return RepoGetAll();
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <returns> The development connection model.</returns>
        public DevelopmentConnectionModel GetDefault()
        {
            // The first stored row acts as the default connection settings.
            return RepoFirstOrDefault();
        }

        /// <summary>
        /// Updates the specified <see cref="DevelopmentConnectionModel" />.
        /// </summary>
        /// <param name="model">The model to be updated.</param>
        /// <returns>
        ///   <see langword="true" /> if the model was updated, otherwise <c>false</c>.
        /// </returns>
        public bool Update(DevelopmentConnectionModel model)
        {
            // Copies the serial settings onto the row already stored instead of attaching the
            // mapped entity, so its key and any other columns are kept.
            if (RepoFirstOrDefault() == null)
            {
                return RepoAdd(model) != null;
            }

            return RepoUpdate(() =>
            {
                DevelopmentConnectionEntity entity = Mapper.Map<DevelopmentConnectionEntity>(model);
                // One connection row exists here; an empty table is handled by adding the model above.
                DevelopmentConnectionEntity existEntity = DataAccessService.DevelopmentConnections.FirstOrDefault();
                existEntity.Address = entity.Address;
                existEntity.BaudRate = entity.BaudRate;
                existEntity.DataBits = entity.DataBits;
                existEntity.Parity = entity.Parity;
                existEntity.Port = entity.Port;
                existEntity.Protocol = entity.Protocol;
                existEntity.StopBits = entity.StopBits;
                existEntity.Timeout = entity.Timeout;
            });
        }

        #endregion
    }
}
