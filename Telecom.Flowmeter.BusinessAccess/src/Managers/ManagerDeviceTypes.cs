/*
 * Reads device types from the SQLite store through the base repository and maps them to
 * DeviceTypeModel objects. Include builds the shared query that loads each type's group and users
 * and sorts by Priority. GetAll and GetByGroup start from that query, while Count, Get and
 * GetByCode pass no query of their own.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Properties;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerDeviceTypes : BaseRepository<DeviceTypeEntity, DeviceTypeModel>, IManagerDeviceTypes
    {
        public ManagerDeviceTypes(IUnityContainer container) : base(container)
        {
        }
        public ManagerDeviceTypes(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }
        public IEnumerable<DeviceTypeModel> GetAll()
        {
            return RepoGetAll(Include());
        }
        public int Count()
        {
            return RepoGetAll().Count();
        }
        public DeviceTypeModel GetByCode(DeviceTypeEnum code)
        {
            // The stored Code is matched against the enum member's name, so a type is found only
            // when its Code text equals that name exactly.
            return RepoGet(a => a.Code == code.ToString());
        }
        public DeviceTypeModel Get(int id)
        {
            return RepoGet(a => a.Id == id);
        }

        protected override IQueryable<DeviceTypeEntity> Include()
        {
            return DbSet().Include(_=>_.DeviceGroup).Include(_=>_.Users).OrderBy(_=>_.Priority);
        }
        public List<DeviceTypeModel> GetByGroup(DeviceGroupEnum group)
        {
            try
            {
                // The shared Locker is held for both the query and the mapping, and the finally
                // releases it on success and on failure. Any error is logged and rethrown inside a
                // new Exception that names DeviceTypeModel.
                Locker.WaitOne();
                // The group's numeric enum value is compared with DeviceGroupId.
                return
                    Mapper.Map<List<DeviceTypeEntity>, List<DeviceTypeModel>>(
                        Include().Where(_ => _.DeviceGroupId == (int)group).ToList());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw new Exception(string.Format(Resources.ErrorGettingObject, "DeviceTypeModel"), ex);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }
    }
}
