/*
 * Manages sessions linked to a device and a user: adding, finding by device or id, closing open
 * sessions and setting an end date. Reads go through the overridden Include, which loads Device
 * and User and sorts by newest BeginDate first. Changes run inside RepoUpdate actions that modify
 * entities taken from DataAccessService.Sessions or from Include. A session counts as open while
 * its EndDate is null, which CloseAllSession relies on.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerSessions : BaseRepository<SessionEntity, SessionModel>, IManagerSessions
    {
        #region Public methods

        public ManagerSessions(IUnityContainer container) : base(container)
        {
        }

        public ManagerSessions(SqliteDataContext dataContext, IUnityContainer container): base(dataContext, container)
        {
        }

        public SessionModel Add(SessionModel model)
        {
            // The callback clears Device and User on the mapped entity before it is added, so
            // Entity Framework does not treat those related objects as new rows. Foreign-key
            // values such as DeviceId still link the session.
            return RepoAdd(DataAccessService.Sessions, model, sessionEntity =>
                {
                    sessionEntity.Device = null;
                    sessionEntity.User = null;
                    return sessionEntity;
                }); 
        }

        public IEnumerable<SessionModel> AddRange(List<SessionModel> models)
        {
            throw new NotImplementedException();
        }

        public void CloseAllSession()
        {
            RepoUpdate(() =>
            {
                // The Any check avoids loading rows when no session is open; otherwise every
                // session with a null EndDate is loaded and given the current UTC time.
                if (DataAccessService.Sessions.Any(_ => _.EndDate == null))
                {
                    // DateTime.UtcNow is read once per session inside ForEach, so sessions closed
                    // by one call can differ by a few ticks.
                    DataAccessService.Sessions.Where(_ => _.EndDate == null).ToList().ForEach(a => a.EndDate = DateTime.UtcNow);

                }
            });
        }

        public bool Delete(SessionModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SessionModel> GetAll()
        {
            throw new NotImplementedException();
        }

        public List<SessionModel> GetAll(int deviceId)
        {
            // Returns one device's sessions, newest BeginDate first, with Device and User loaded.
            return RepoFind(Include(), a=>a.DeviceId == deviceId);
        }

        public SessionModel Get(int id)
        {
            return RepoGet(Include(), a => a.Id == id);
        }

        public bool Update(SessionModel model)
        {
            return RepoUpdate(() =>
            {
                // Looks the session up inside the update action; if no session has model.Id,
                // nothing is changed.
                var sessionEntity = Include().FirstOrDefault(_ => _.Id == model.Id);
                if (sessionEntity != null)
                {
                    // model.EndDate must have a value, and its UtcDateTime is stored, so the
                    // offset is removed: 12:00+03:00 is saved as 09:00.
                    sessionEntity.EndDate = model.EndDate.Value.UtcDateTime; 
                    sessionEntity.Description = model.Description; 
                }
            });
        }
        #endregion

        protected override IQueryable<SessionEntity> Include()
        {
            try
            {
                // Device and User are loaded eagerly and sessions are ordered by BeginDate
                // descending; the catch logs any exception raised while building the query, then
                // throws it on.
                return DbSet().Include(_ => _.Device)
                   .Include(_ => _.User)
                   .OrderByDescending(_ => _.BeginDate).AsQueryable();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw e;
            }

        }
    }
}
