/*
 * Recreates the RegisterCategories lookup table and adds two rows, one per register category, with
 * both Code and Name set to the enum member name.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class RegisterCategoriesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Unlike the status table, Code has no UNIQUE constraint here. Id is the key that
            // RegisterCategoryId columns point to.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS RegisterCategories;

                        CREATE TABLE RegisterCategories (
                            Id              INTEGER     PRIMARY KEY NOT NULL,
                            Code            TEXT (50)   NOT NULL,
                            Name            TEXT (250)  NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            var categories = DbContext.RegisterCategories;

            // Ids 1 and 2 are fixed, so RegisterCategoryId values in the register tables resolve
            // to HoldingRegister and InputRegister respectively.
            var read = new RegisterCategoryEntity()
            {
                Id = 1,
                Code = RegisterCategoryEnum.HoldingRegister.ToString(),
                Name = RegisterCategoryEnum.HoldingRegister.ToString()
            };
            categories.Add(read);

            var write = new RegisterCategoryEntity()
            {
                Id = 2,
                Code = RegisterCategoryEnum.InputRegister.ToString(),
                Name = RegisterCategoryEnum.InputRegister.ToString()
            };
            // Both entities are only added to the context; this method itself does not call
            // SaveChanges.
            categories.Add(write);
        }
    }
}
