/*
 * Reads register codes, either the whole table or one row by id, through the base repository
 * helpers.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerRegisterCodes : BaseRepository<RegisterCodeEntity, RegisterCodeModel>, IManagerRegisterCodes
    {
        public ManagerRegisterCodes(IUnityContainer container) : base(container)
        {
        }

        public ManagerRegisterCodes(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {

        }

        public IEnumerable<RegisterCodeModel> GetAll()
        {
            // Returns every register code, with no filtering.
            return RepoGetAll();
        }


        public RegisterCodeModel Get(int id)
        {
            // Looks up one register code by its primary key.
            return RepoGet<RegisterCodeEntity>(_ => _.Id == id);
        }
    }
}
