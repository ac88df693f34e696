/*
 * Reads register profiles for firmwares from the SQLite context. Most lookups start from the
 * overridden Include query, which eagerly loads seven related entities and sorts by Address. They
 * then filter by firmware, register code or category, with enum arguments cast to the int ids the
 * entities store. GetByDeviceTypeId first resolves the firmware ids linked to a device type and
 * then filters profiles by them, holding the inherited Locker for the whole step.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerRegisterProfiles : BaseRepository<RegisterProfileEntity, RegisterProfileModel>, IManagerRegisterProfiles
    {
        #region Public methods

        public ManagerRegisterProfiles(IUnityContainer container) : base(container)
        {
        }

        public ManagerRegisterProfiles(SqliteDataContext dataContext, IUnityContainer container): base(dataContext, container)
        {
        }

        public RegisterProfileModel Add(RegisterProfileModel model)
        {
            throw new NotImplementedException();
        }

        public bool Delete(RegisterProfileModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<RegisterProfileModel> GetAll(int firmWareId)
        {
            // Going through Include means each profile comes with its related data loaded, and the
            // sequence is ordered by Address.
            return RepoFind(Include(), a => a.FirmWareId == firmWareId);
        }

        public RegisterProfileModel Get(int id)
        {
            return RepoGet(Include(), a => a.Id == id);
        }

        public bool Update(RegisterProfileModel model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<RegisterProfileModel> GetAll()
        {
            throw new NotImplementedException();
        }

        public RegisterProfileModel GetByCode(int firmWareId, RegisterCodeEnum code)
        {
            // Both conditions must hold; the enum is cast to the int stored in RegisterCodeId.
            return RepoGet(Include(), a => a.FirmWareId == firmWareId && a.RegisterCodeId == (int) code);
        }

        public IEnumerable<RegisterProfileModel> GetByCodeDeviceType()
        {
            // Filters the plain DbSet, with no related data or ordering, to register code 1, then
            // keeps the first profile per Address. Profiles from different firmwares that share an
            // address therefore collapse into one, and which one survives follows the order
            // RepoFind yields.
            return RepoFind(DbSet(), a => a.RegisterCodeId == 1)
                .GroupBy(a => a.Address).Select(m => m.First());
        }

        /// <summary>
        /// This is the base query shared by most lookups here. It loads RegisterCode, FirmWare,
        /// RegisterCategory, Group, Units, Permissions and RegisterType along with each profile and
        /// orders by Address; filters added afterwards keep that order.
        /// </summary>
        protected override IQueryable<RegisterProfileEntity> Include()
        {
            return DbSet()
                .Include(_ => _.RegisterCode)
                .Include(_ => _.FirmWare)
                .Include(_ => _.RegisterCategory)
                .Include(_ => _.Group)
                .Include(_ => _.Units)
                .Include(_ => _.Permissions)
                .Include(_ => _.RegisterType)
                .OrderBy(_ => _.Address);
        }

        public IEnumerable<RegisterProfileModel> GetByCategory(int firmWareId, RegisterCategoryEnum category)
        {
            return RepoFind(Include(), a => a.FirmWareId == firmWareId && a.RegisterCategoryId == (int) category);
        }

        public IEnumerable<RegisterProfileModel> AddRange(List<RegisterProfileModel> models)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<RegisterProfileModel> GetByDeviceTypeId(int deviceTypeId, RegisterCodeEnum code)
        {
            try
            {
                // Waits on the inherited Locker before touching the context; the finally block
                // releases it even when a query or the mapping throws.
                Locker.WaitOne();
                // Collects the id of every firmware whose DeviceTypes include the requested type;
                // AsNoTracking keeps these read-only rows out of the change tracker. If none
                // match, the array is empty and the profile query below yields nothing.
                int[] firmWareIds =
                    DataAccessService.FirmWares.AsNoTracking().Where(d => d.DeviceTypes.Select(m => m.Id).Contains(deviceTypeId))
                        .Select(s => s.Id)
                        .ToArray();

                // Contains on the local array filters FirmWareId against all matching firmwares at
                // once. The result holds every profile with the given register code on any of
                // them, sorted by Address through Include.
                return Mapper.Map<IEnumerable<RegisterProfileModel>>(Include().AsNoTracking()
                                                                              .Where(_ => firmWareIds.Contains(_.FirmWareId) && _.RegisterCodeId == (int) code));
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }
        #endregion
    }
}
