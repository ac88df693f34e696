/*
 * Recreates the EventMessages table and fills it with the event messages of every firmware in a
 * lazily created device contract passed to the constructor. ExportData's first read of Value
 * builds that contract, and any later read reuses it. With foreign key enforcement on, the
 * referenced FirmWares rows must exist before the save.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventMessagesMigration : BaseMigration
    {
        private Lazy<DeviceDataContract> _device;

        public EventMessagesMigration(Lazy<DeviceDataContract> device)
        {
            _device = device;
        }
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Code is unique only within one firmware. UNIQUE(FirmWareId, Code) allows Code 3
            // under two firmwares, but a second Code 3 under the same firmware fails the save.
            // Unlike EventDiagMessages, both description columns are required here.
            var sql = @"DROP TABLE IF EXISTS EventMessages;

                        CREATE TABLE EventMessages (
                            Id                  INTEGER    PRIMARY KEY,
                            FirmWareId          INTEGER    REFERENCES FirmWares (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Name                TEXT (80)  NOT NULL,
                            Code                INTEGER    NOT NULL,
                            Description         TEXT (500) NOT NULL, 
                            DescriptionEn       TEXT (500) NOT NULL,
                            UNIQUE(FirmWareId, Code)                            
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Messages of all firmwares are added before a single SaveChanges call, which writes
            // them in one transaction, so a failure stores none of them.
            foreach (var firmWare in _device.Value.FirmWares)
            {
                var fw = firmWare.Key;
                DbContext.EventMessages.AddRange(fw.EventMessages
                    .Select(T => new EventMessageEntity
                    {
                        Code = T.Code,
                        Description = T.Description,
                        DescriptionEn = T.DescriptionEn,
                        Id = T.Id,
                        Name = T.Name,
                        FirmWareId = T.FirmWareId,
                    }));
            }

            DbContext.SaveChanges();
        }
    }
}
