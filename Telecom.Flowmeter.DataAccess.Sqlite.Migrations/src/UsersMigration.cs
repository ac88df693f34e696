/*
 * Rebuilds Users and the DeviceTypesUsers link table, then copies the service's users and, for
 * each user, the device type ids it lists. Users go in through the context and are saved first, so
 * every UserId exists before the link rows are inserted in one batch of SQL statements.
 */
using System.Linq;
using System.Text;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Users and the device types each user may work with (DeviceTypesUsers).
    /// </summary>
    internal class UsersMigration : BaseMigration
    {
        /// <summary>
        /// DeviceTypesUsers is dropped before Users and created after it, since it references
        /// Users. Login is unique with ON CONFLICT ROLLBACK, and HasPassword accepts only 0 or 1.
        /// </summary>
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Ids come from the service, so they are not autoincremented.
            var sql = @"DROP TABLE IF EXISTS DeviceTypesUsers;
                        DROP TABLE IF EXISTS Users;

                        CREATE TABLE Users (
                            Id              INTEGER     PRIMARY KEY,
                            Name            TEXT (250)  NOT NULL,
                            NameEn          TEXT (250)  NOT NULL,
                            Login           TEXT (50)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            CodeOnDevice    INTEGER     NOT NULL,
                            [Order]         INTEGER     NOT NULL,
                            HasPassword     INTEGER     CHECK (HasPassword = 0 OR HasPassword = 1) DEFAULT (0)
                        );

                        CREATE TABLE DeviceTypesUsers (
                            UserId          INTEGER     REFERENCES Users (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            DeviceTypeId    INTEGER     REFERENCES DeviceTypes (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            PRIMARY KEY (UserId, DeviceTypeId)
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new UsersServiceClient())
            {
                var users = client.UsersGetAll();

                DbContext.Users.AddRange(users.Select(T => new UserEntity
                {
                    Id = T.Id,
                    Name = T.Name,
                    NameEn = T.NameEn,
                    Login = T.Login,
                    CodeOnDevice = T.CodeOnDevice,
                    Order = T.Order,
                    HasPassword = T.HasPassword
                }));
                DbContext.SaveChanges();

                var sb = new StringBuilder();
                // Users with null DeviceTypeIds get no links. For example, user 5 with ids 1 and 2
                // appends two INSERT statements, one for (5, 1) and one for (5, 2). A repeated id
                // in one user's list breaks the composite primary key and fails the batch.
                foreach (var user in users.Where(_ => _.DeviceTypeIds != null))
                {
                    foreach (var deviceTypeId in user.DeviceTypeIds)
                    {
                        sb.Append($"INSERT INTO DeviceTypesUsers (UserId, DeviceTypeId) VALUES ({user.Id}, {deviceTypeId});");
                    }
                }

                // When no user lists any device type, the string stays empty and no command runs.
                if (sb.Length > 0)
                    DbContext.Database.ExecuteSqlCommand(sb.ToString());
            }
        }
    }
}
