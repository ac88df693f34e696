/*
 * Gives access to session detail rows: single and batch inserts, fetch by Id, and fetch of all
 * details belonging to one session. Each of these delegates to the BaseRepository helpers with a
 * predicate on Id or SessionId, without loading related entities.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerSessionDetails: BaseRepository<SessionDetailEntity, SessionDetailModel>, IManagerSessionDetails
    {
        #region Public methods

        public ManagerSessionDetails(IUnityContainer container) : base(container)
        {
        }

        public ManagerSessionDetails(SqliteDataContext dataContext, IUnityContainer container): base(dataContext, container)
        {
        }

        public SessionDetailModel Add(SessionDetailModel model)
        {
            return RepoAdd(model);
        }

        public IEnumerable<SessionDetailModel> AddRange(List<SessionDetailModel> models)
        {
            // The whole list goes to RepoAddRange in one call rather than through repeated Add
            // calls.
            return RepoAddRange(models);
        }

        public bool Delete(SessionDetailModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SessionDetailModel> GetAll()
        {
            throw new NotImplementedException();
        }

        public List<SessionDetailModel> GetAllBySessionId(int sessionId)
        {
            // Filters on the SessionId foreign key only, against the plain set, so details come
            // back without related entities.
            return RepoFind(a=>a.SessionId == sessionId);
        }

        public SessionDetailModel Get(int id)
        {
            return RepoGet(a => a.Id == id);
        }

        public bool Update(SessionDetailModel model)
        {
            throw new NotImplementedException();
        }
        #endregion

    }
}
