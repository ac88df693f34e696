/*
 * Reads register categories through the generic base repository. GetAll returns every category and
 * Get looks one up by Id, both as mapped models. The constructors pass the container, and
 * optionally an existing SqliteDataContext, on to the base.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed partial class ManagerRegisterCategories : BaseRepository<RegisterCategoryEntity, RegisterCategoryModel>, IManagerRegisterCategories
    {
        public ManagerRegisterCategories(IUnityContainer container) : base(container)
        {
        }

        public ManagerRegisterCategories(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        #region

        public IEnumerable<RegisterCategoryModel> GetAll()
        {
            return RepoGetAll();
        }

        public RegisterCategoryModel Get(int id)
        {
            return RepoGet(a => a.Id == id);
        }

        #endregion

    }
}
