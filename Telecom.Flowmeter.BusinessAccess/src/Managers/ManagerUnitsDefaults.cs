using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Repository;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <inheritdoc cref="IManagerUnitsDefaults" />
    /// <summary>
    ///    Class controller of <see cref="UnitsDefaultModel" />
    /// </summary>
    /// <seealso cref="IManagerUnitsDefaults" />
    /// <seealso cref="IManagerBase{UnitsDefaultModel}" />
    internal sealed class ManagerUnitsDefaults : BaseRepository<UnitsDefaultEntity, UnitsDefaultModel>, IManagerUnitsDefaults
    {
        #region Constructor

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerUnitsDefaults" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <seealso cref="BaseRepository{TInput,TOut}" />
        public ManagerUnitsDefaults(IUnityContainer container) : base(container)
        {
        }

        #endregion

        #region Implementation of IManagerBase<UnitsDefaultModel>

        /// <summary>
        /// Gets all by firm ware.
        /// </summary>
        /// <param name="firmWareId">The firm ware.</param>
        /// <returns> The collection return </returns>
        public List<UnitsDefaultModel> GetAllByFirmWareId(int firmWareId)
        {
            // Filters on FirmWareId; a firmware with no defaults gives an empty list rather than
            // null when the base repository returns an empty result.
            return RepoFind(_ => _.FirmWareId == firmWareId);
        }

        /// <summary>
        /// Standard query to include necessary relations. This configuration helps to retrieve the complete
        /// object.
        /// </summary>
        /// <returns>
        /// <see cref="IQueryable{CommitmentEntity}" />. The IQueryable query used for edit and delete and other purpose.
        /// </returns>
        protected override IQueryable<UnitsDefaultEntity> Include()
        {
            // Units and UnitsValue are loaded together with each default, so callers can read both
            // after the context is gone.
            return DbSet().Include(_ => _.Units).Include(_ => _.UnitsValue);
        }

        #endregion
    }
}
