/*
 * Reads, adds and removes a device's registers and copies register profiles onto a device. Reads
 * load the related code, category, device, group, units, permissions and type, ordered by address.
 * Every read result passes through FilterSecurity, which keeps only registers the current thread's
 * CustomPrincipal may read; with no such principal, reads return nothing or null. Clone writes a
 * whole set of profiles as new registers inside one transaction, under the Locker mutex.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Properties;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerRegisters : BaseRepository<RegisterEntity, RegisterModel>, IManagerRegisters
    {
        public ManagerRegisters(IUnityContainer container) : base(container)
        {
        }

        public ManagerRegisters(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {

        }

        /// <summary>
        /// Each profile becomes a new register row with its permissions. Either all of them are
        /// saved and committed, or the transaction is rolled back and the error is rethrown wrapped
        /// with ErrorCreatingObjects.
        /// </summary>
        public void Clone(IEnumerable<RegisterProfileModel> registerProfiles, DeviceModel device)
        {
            try
            {
                Locker.WaitOne();
                using (var transaction = DataAccessService.Database.BeginTransaction())
                {
                    try
                    {
                        var cloned = Mapper.Map<IEnumerable<RegisterProfileModel>, IEnumerable<RegisterModel>>(registerProfiles);
                        cloned.AsParallel().ForAll(
                            _ =>
                            {
                                // Navigation properties are cleared so that adding the graph does
                                // not also insert the device, group, code, units, type or category
                                // as new rows; the foreign key ids carried over from the profile
                                // link them instead.
                                _.Device = null;
                                _.DeviceId = device.Id;
                                // Id 0 lets the database assign a new key, so the clone does not
                                // collide with the profile's id.
                                _.Id = 0;
                                _.Group = null;
                                _.RegisterCode = null;
                                _.Units = null;
                                _.RegisterType = null;
                                _.RegisterCategory = null;
                                // Each permission gets a fresh key and points at the clone object,
                                // so it is linked to the new register once SaveChanges assigns
                                // that register's key.
                                _.Permissions.AsParallel().ForAll(p =>
                                {
                                    p.Id = 0;
                                    p.RegisterId = 0;
                                    p.Register = _;
                                });
                            });

                        var registers = Mapper.Map<IEnumerable<RegisterModel>, IEnumerable<RegisterEntity>>(cloned);

                        DataAccessService.Registers.AddRange(registers);
                        // The commit comes only after SaveChanges succeeds; any failure before it
                        // falls to the catch and is rolled back.
                        DataAccessService.SaveChanges();
                        transaction.Commit();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                        transaction.Rollback();
                        throw new Exception(string.Format(Resources.ErrorCreatingObjects, "RegisterModel"), e);
                    }
                }
            }
            finally
            {
                // The mutex is released here whether the clone succeeded or threw.
                Locker.ReleaseMutex();
            }
            
        }

        /// <summary>
        /// Nothing calls the batch updates; like the other unused manager members they are not
        /// implemented.
        /// </summary>
        public bool Update(IEnumerable<RegisterModel> registers)
        {
            throw new NotImplementedException();
        }

        public bool Update(Dictionary<ushort, byte[]> registers)
        {
            throw new NotImplementedException();
        }

        public RegisterModel Add(RegisterModel model)
        {
            return RepoAdd<RegisterEntity>(DataAccessService.Registers, model);
        }

        public bool Delete(RegisterModel model)
        {
            return RepoRemove<RegisterEntity>(DataAccessService.Registers, _ => _.Id == model.Id);
        }

        /// <summary>
        /// Returns null when the current user lacks read permission on the matching register.
        /// </summary>
        public RegisterModel GetByAddress(int deviceId, int address)
        {
            return FilterSecurity(RepoGet(Include(), _ => _.DeviceId == deviceId && _.Address == address));
        }


        /// <summary>
        /// Returns the registers of the given device in the group, when that device has this
        /// firmware.
        /// </summary>
        public IEnumerable<RegisterModel> GetByGroupId(int deviceId, int firmWareId, int? groupId, IFilterEntity filter)
        {
            // The result is a lazy iterator, so the permission check reads Thread.CurrentPrincipal
            // on whichever thread enumerates it, not at the time of the call.
            return FilterSecurity(RepoFind<RegisterEntity>(Include(filter), _ => 
                _.DeviceId == deviceId
                && _.GroupId == groupId 
                && _.Device.FirmWareId  == firmWareId ));
        }


        public RegisterModel Get(int id)
        {
            return FilterSecurity(RepoGet(Include(), _ => _.Id == id));
        }

        public IEnumerable<RegisterModel> GetAll(int deviceId, int firmWareId, IFilterEntity filter)
        {
            // ToList runs the query and the permission check at once, on the calling thread's
            // principal.
            return FilterSecurity(RepoFind<RegisterEntity>(Include(filter), _ =>
                 _.DeviceId == deviceId
                 && _.Device.FirmWareId == firmWareId)).ToList();

        }

        protected override IQueryable<RegisterEntity> Include()
        {
            // Permissions must be loaded for FilterSecurity to check read rights on each result.
            return DbSet()
                .Include(_ => _.RegisterCode)
                .Include(_ => _.RegisterCategory)
                .Include(_ => _.Device)
                .Include(_ => _.Group)
                .Include(_ => _.Units)
                .Include(_ => _.Permissions)
                .Include(_ => _.RegisterType)
                .OrderBy(_ => _.Address)
                .OrderBy(_ => _.Address);
        }

        public bool DeleteByFirmWareId(int deviceId, int firmWareId)
        {
            // Removes the device's registers only when the device currently has this firmware;
            // with any other firmware id nothing matches.
            return RepoRemoveRange(DbSet(), _ => _.DeviceId == deviceId && _.Device.FirmWareId == firmWareId);
        }

        /// <summary>
        /// A register is kept only if one of its permissions names the user and grants Read. For
        /// example, with user id 5, a register whose permissions are (UserId 5, Read false) and
        /// (UserId 7, Read true) is dropped.
        /// </summary>
        private IEnumerable<RegisterModel> FilterSecurity(IEnumerable<RegisterModel> registers)
        {
            var user = Thread.CurrentPrincipal as CustomPrincipal;
            if (user == null) yield break;
            foreach (var register in registers)
            {
                if (register.Permissions.Any(a => a.UserId == user.Identity.User.Id && a.Read))
                {
                    yield return register;
                }
            }
        }

        private RegisterModel FilterSecurity(RegisterModel register)
        {
            var user = Thread.CurrentPrincipal as CustomPrincipal;
            if (user == null) return null;
            if (register.Permissions.Any(a => a.UserId == user.Identity.User.Id && a.Read))
            {
                return register;
            }
            return null;
        }

        /// <summary>
        /// Unlike Clone, this keeps the Device reference and existing ids and saves nothing.
        /// DeviceId and Device are set lazily, each time the result is enumerated.
        /// </summary>
        public IEnumerable<RegisterModel> Convert(DeviceModel device, IEnumerable<RegisterProfileModel> registersProfile)
        {
            return Mapper.Map<IEnumerable<RegisterModel>>(registersProfile).Select(a =>
            {
                a.DeviceId = device.Id;
                a.Device = device;
                return a;
            });
        }
    }
}
