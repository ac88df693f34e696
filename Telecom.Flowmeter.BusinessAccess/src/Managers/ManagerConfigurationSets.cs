/*
 * Stores and queries named configuration sets tied to a device type, built on the shared
 * repository base. Add and Update write through the base's RepoAdd and RepoUpdate hooks. Reads go
 * through Include, which eager-loads the device type and sorts by Name, so GetAllByDeviceType
 * returns its list ordered by name.
 */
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
    /// <summary>
    /// Менеджер технологических конфигураций, сохранённых для типа прибора.
    /// </summary>
    internal sealed class ManagerConfigurationSets : BaseRepository<ConfigurationSetEntity, ConfigurationSetModel>, IManagerConfigurationSets
    {
        public ManagerConfigurationSets(IUnityContainer container) : base(container)
        {
        }

        public ManagerConfigurationSets(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {
        }

        public ConfigurationSetModel Add(ConfigurationSetModel model)
        {
            // Тип прибора связывается только по идентификатору.
            return RepoAdd(model, a =>
            {
                a.DeviceType = null;
                return a;
            });
        }

        public bool Update(ConfigurationSetModel model)
        {
            // Matches by Id and copies only Name and Configuration, so the device type of a stored
            // set stays as it was.
            return RepoUpdate(a => a.Id == model.Id, a =>
            {
                a.Name = model.Name;
                a.Configuration = model.Configuration;
            });
        }

        public List<ConfigurationSetModel> GetAllByDeviceType(DeviceTypeEnum deviceType)
        {
            // The enum member name is compared with DeviceType.Code, so Code must hold exactly
            // that name or no set is found.
            var code = deviceType.ToString();
            return RepoFind(Include(), a => a.DeviceType.Code == code);
        }

        protected override IQueryable<ConfigurationSetEntity> Include()
        {
            return DbSet().Include(_ => _.DeviceType).OrderBy(_ => _.Name);
        }
    }
}
