/*
 * Creates, reads, updates and deletes devices in the SQLite store, and moves a device to a new
 * firmware. Reads go through Include, which loads the device type, its group and the firmware, and
 * the results are mapped to DeviceModel. Delete, FirmwareUpgrade and GetDeviceWithFirmWare take
 * the shared Locker themselves and work on DataAccessService directly, and the first two use
 * explicit transactions. FirmwareUpgrade also builds firmware, register profile and register
 * managers over the same context and container.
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
    internal sealed class ManagerDevices : BaseRepository<DeviceEntity, DeviceModel>, IManagerDevices
    {
        public ManagerDevices(IUnityContainer container) : base(container)
        {
        }
        public ManagerDevices(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        public DeviceModel Add(DeviceModel model)
        {
            // RepoAdd gets a callback that clears DeviceType on the object it receives. The result
            // is then reloaded with Get, so the returned model carries its type, group and
            // firmware.
            var added = RepoAdd(model, (a) =>
            {
                a.DeviceType = null;
                return a;
            });
            return Get(added.Id);
        }
        public bool Delete(DeviceModel model)
        {
            // The lock is taken first. If BeginTransaction throws, the catch releases the lock and
            // rethrows; otherwise the inner finally releases it once the delete has committed or
            // rolled back.
            Locker.WaitOne();
            DbContextTransaction tr;
            try
            {
                tr = DataAccessService.Database.BeginTransaction();
            }
            catch
            {
                Locker.ReleaseMutex();
                throw;
            }
            using (tr)
            {
                try
                {
                    // First throws when no device has this id, which lands in the catch, rolls
                    // back and returns false instead of throwing.
                    DataAccessService.Devices.Remove(DataAccessService.Devices.First(_ => _.Id == model.Id));
                    DataAccessService.SaveChanges();
                    tr.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    tr.Rollback();
                    return false;
                }
                finally
                {
                    Locker.ReleaseMutex();
                }
            }
        }
        public IEnumerable<DeviceModel> GetAll()
        {
            return RepoGetAll(Include());
        }
        public DeviceModel Get(int id)
        {
            return RepoGet(Include(), (a) => a.Id == id);
        }
        protected override IQueryable<DeviceEntity> Include()
        {
            return DbSet().Include(_ => _.DeviceType).Include(_ => _.DeviceType.DeviceGroup).Include(_ => _.FirmWare);
        }
        /// <summary>
        /// The enum's numeric value is used as the device type id, so its members must match the
        /// stored ids.
        /// </summary>
        public DeviceModel GetDeviceBySerialNumber(byte[] serialNumber, DeviceTypeEnum deviceType)
        {
            // Byte arrays are compared with ==, which the store translates to a binary equality;
            // SequenceEqual cannot be translated to SQL.
            return RepoGet(Include(), a => a.SerialNumber == serialNumber && a.DeviceType.Id == (int)deviceType);
        }
        public DeviceModel GetDeviceBySerialNumber(string serialNumber, int deviceType)
        {
            return RepoGet(Include(), a => a.DisplaySerialNumber == serialNumber && a.DeviceType.Id == deviceType);
        }

        public bool Update(DeviceModel model)
        {
            // Only these five fields are copied, and DeviceTypeId and FirmWareId keep their stored
            // values.
            return RepoUpdate((a) => a.Id == model.Id, (a) =>
            {
                a.ConnectionSetting = model.ConnectionSetting;
                a.Description = model.Description;
                a.DisplaySerialNumber = model.DisplaySerialNumber;
                a.Name = model.Name;
                a.SerialNumber = model.SerialNumber;
            });
        }
        public DeviceModel FirmwareUpgrade(DeviceModel device, int newfirmWareVersion)
        {
            var managerFirmWares = new ManagerFirmWares(DataAccessService, Container);
            var managerRegisterProfiles = new ManagerRegisterProfiles(DataAccessService, Container);
            var managerRegisters = new ManagerRegisters(DataAccessService, Container);
            try
            {
                Locker.WaitOne();
                using (var tr = DataAccessService.Database.BeginTransaction())
                {
                    try
                    {
                        // The int version is cast to ushort before the lookup, so for example
                        // 65537 becomes 1.
                        var firmWare = managerFirmWares.GetByVersion(device.DeviceTypeId, (ushort)newfirmWareVersion);
                        var dev = DataAccessService.Devices.First(_ => _.Id == device.Id);
                        // The registers copied from the old firmware's profiles go, and the device
                        // gets a copy of each profile of the new firmware once the link is saved.
                        managerRegisters.DeleteByFirmWareId(dev.Id, dev.FirmWareId);
                        // DeleteByFirmWareId above must run before this assignment, because it
                        // needs the old FirmWareId.
                        dev.FirmWareId = firmWare.Id;
                        DataAccessService.SaveChanges();
                        tr.Commit();
                        // Cloning and the final read run after Commit, so they are outside the
                        // committed transaction.
                        managerRegisters.Clone(managerRegisterProfiles.GetAll(firmWare.Id), device);
                        return RepoGet(a => a.Id == device.Id);
                    }
                    catch (Exception ex)
                    {
                        // Rollback and rethrow hand the error to the outer catch, which logs it
                        // and returns null, and the finally releases the lock.
                        tr.Rollback();
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        public DeviceModel GetDeviceWithFirmWare(string serialNumber, int deviceTypeId, int firmWareId)
        {
            try
            { 
                Locker.WaitOne();
                // Both lookups use First, so a missing firmware or device ends in the catch, which
                // logs and returns null.
                var firmware =DataAccessService.FirmWares.First(_=>_.Id==firmWareId);
                var device =
                    DataAccessService.Devices.Include(_ => _.DeviceType)
                        .Include(_ => _.DeviceType.DeviceGroup)
                        .First(
                            _ => _.DisplaySerialNumber == serialNumber && _.DeviceTypeId == deviceTypeId);
                // The firmware is attached to the loaded entity only for the returned model, and
                // no SaveChanges is called here.
                device.FirmWare = firmware;
                device.FirmWareId = firmware.Id;
                return Mapper.Map<DeviceModel>(device);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }
    }
}
