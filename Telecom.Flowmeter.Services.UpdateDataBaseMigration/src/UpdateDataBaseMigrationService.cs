/*
 * Checks the local database against the data service and updates it, running on thread-pool tasks.
 * Both public methods start with GetNewVersion, which asks the release service for its current
 * version and compares it with the local record read through the injected access service.
 * HasActualDataBase lets a failed call fault its task, whereas UpdateDataBase logs any exception
 * and reports Error. Migrate fetches every service list first, then writes through its own SQLite
 * context in one transaction, and commits only after the new version record is saved.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;
using Telecom.Flowmeter.DataAccess.Sqlite.Security;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration.Enums;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration.Models;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration
{
    /// <summary>
    /// Обновление базы данных пользователя с сервиса данных. Версия базы (последняя запись
    /// DataBaseVersions) сравнивается с актуальной версией сервиса (ReleaseService); при обновлении
    /// в базу добавляются группы приборов, типы приборов и версии прошивок сервиса, которых в ней
    /// ещё нет, и записывается версия сервиса. Адреса сервиса берутся из конфигурации приложения
    /// (system.serviceModel/client).
    /// </summary>
    public class UpdateDataBaseMigrationService : IUpdateDataBaseMigrationService
    {
        private readonly ISqliteAccessService _sqliteAccessService;
        private readonly ILogger _logger;

        public UpdateDataBaseMigrationService(ISqliteAccessService sqliteAccessService, ILogger logger)
        {
            _sqliteAccessService = sqliteAccessService;
            _logger = logger;
        }

        /// <summary>
        /// true, когда на сервисе есть версия базы данных, отличная от версии базы пользователя.
        /// Ошибка связи с сервисом передаётся вызывающему.
        /// </summary>
        public Task<bool> HasActualDataBase()
        {
            return Task.Run(() => GetNewVersion() != null);
        }

        public Task<UpdateStateModel> UpdateDataBase()
        {
            return Task.Run(() =>
            {
                try
                {
                    // The version is checked again here, so calling UpdateDataBase on an
                    // up-to-date base returns NoUpdate without calling Migrate.
                    var version = GetNewVersion();
                    if (version == null)
                        return new UpdateStateModel(UpdateStateEnum.NoUpdate);

                    Migrate(version);
                    return new UpdateStateModel(UpdateStateEnum.UpdateDateBase);
                }
                catch (Exception e)
                {
                    // Catches service failures and database failures alike. An exception inside
                    // Migrate leaves its transaction uncommitted, so disposing it rolls the writes
                    // back.
                    _logger.Error(e);
                    return new UpdateStateModel(UpdateStateEnum.Error);
                }
            });
        }

        /// <summary>
        /// Версия базы данных на сервисе, если она отличается от версии базы пользователя; иначе null.
        /// </summary>
        private VersionDataContract GetNewVersion()
        {
            SqliteDataBaseDataContract dataBase;
            // The client is disposed right after its one call, before the local version is read.
            using (var releaseService = new ReleaseServiceClient())
            {
                dataBase = releaseService.GetActualSqliteDataBase();
            }

            var actual = dataBase?.DataBaseVersion;
            var local = _sqliteAccessService.DataBaseVersions.GetDataBaseVersion();
            // No service version means no update. An empty local table (local null) makes any
            // service version new; otherwise equal hashes give null. For example, a local hash A
            // and a service hash B return the service version.
            return actual != null && (local == null || local.Hash != actual.Hash) ? actual : null;
        }

        /// <summary>
        /// Добавляет в одной транзакции записи сервиса, которых нет в базе (по Id), и новую версию.
        /// </summary>
        private void Migrate(VersionDataContract version)
        {
            DeviceGroupDataContract[] deviceGroups;
            DeviceTypeDataContract[] deviceTypes;
            FirmWareDataContract[] firmWares;
            // All three lists are fetched before the context and the transaction open, so a failed
            // service call leaves the database unchanged.
            using (var client = new DeviceGroupsServiceClient())
                deviceGroups = client.DeviceGroupsGetAll();
            using (var client = new DeviceTypesServiceClient())
                deviceTypes = client.DeviceTypesGetAll(Environment.MachineName);
            using (var client = new FirmWaresServiceClient())
                firmWares = client.FirmWaresGetAll(Environment.MachineName);

            var crc = new STMicroelectronicsCrc();
            using (var dbContext = new SqliteDataAccessService())
            using (var transaction = dbContext.Database.BeginTransaction())
            {
                // Existing Ids are read once. Records already present by Id are skipped and not
                // updated, so changes the service made to them are not applied.
                var groupIds = dbContext.DeviceGroups.Select(_ => _.Id).ToList();
                dbContext.DeviceGroups.AddRange(deviceGroups.Where(_ => !groupIds.Contains(_.Id)).Select(_ => new DeviceGroupEntity
                {
                    Id = _.Id,
                    Code = _.Code,
                    Name = _.Name,
                    NameEn = _.NameEn
                }));
                // Группы сохраняются до типов приборов, которые на них ссылаются.
                dbContext.SaveChanges();

                // Uses the same Id filter as the groups. DeviceType holds the Id cut to 16 bits in
                // machine byte order: on a little-endian machine, Id 258 gives {2, 1}.
                var typeIds = dbContext.DeviceTypes.Select(_ => _.Id).ToList();
                dbContext.DeviceTypes.AddRange(deviceTypes.Where(_ => !typeIds.Contains(_.Id)).Select(_ => new DeviceTypeEntity
                {
                    Id = _.Id,
                    Code = _.Code,
                    Name = _.Name,
                    NameEn = _.NameEn,
                    DeviceGroupId = _.DeviceGroupId,
                    Description = _.Description,
                    DescriptionEn = _.DescriptionEn,
                    Priority = _.Priority,
                    DeviceType = BitConverter.GetBytes((ushort)_.Id)
                }));
                // The types must be saved here because each firmware below queries the database
                // for its linked types, and unsaved types would not be found.
                dbContext.SaveChanges();

                var firmWareIds = dbContext.FirmWares.Select(_ => _.Id).ToList();
                foreach (var firmWare in firmWares.Where(_ => !firmWareIds.Contains(_.Id)))
                {
                    // A firmware without a type list gets no links instead of failing.
                    var linkedTypeIds = (firmWare.DeviceTypes ?? new DeviceTypeDataContract[0]).Select(_ => _.Id).ToList();
                    // MapRegistersCrc is the STM32-style CRC with its default seed, taken over the
                    // BitConverter bytes of RegistersMapSum. The linked types are entities tracked
                    // by this context, so the firmware links existing rows.
                    dbContext.FirmWares.Add(new FirmWareEntity
                    {
                        Id = firmWare.Id,
                        Name = firmWare.Name,
                        Description = firmWare.Description,
                        Version = firmWare.Version,
                        MapRegistersCrc = crc.CalculateHash(BitConverter.GetBytes(firmWare.RegistersMapSum)),
                        DeviceTypes = dbContext.DeviceTypes.Where(_ => linkedTypeIds.Contains(_.Id)).ToList()
                    });
                }

                // Added last and saved together with the firmwares, so after the commit the local
                // hash equals the service hash and GetNewVersion returns null.
                dbContext.DataBaseVersions.Add(new DataBaseVersionEntity
                {
                    Hash = version.Hash.ToString(),
                    Created = version.Created
                });
                dbContext.SaveChanges();
                // If any step throws before this commit, the earlier SaveChanges calls are rolled
                // back together with the transaction.
                transaction.Commit();
            }
        }
    }
}
