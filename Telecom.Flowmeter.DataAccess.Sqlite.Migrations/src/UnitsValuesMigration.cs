/*
 * Rebuilds UnitsValues and copies every unit value from the units service field by field, keeping
 * its Id and the UnitsId of its quantity. Caption, CaptionEn and Formula may be null and are
 * stored as null. Code carries no unique constraint here, so two quantities may share a unit code.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// The units a quantity can be shown in; Formula is the conversion factor.
    /// </summary>
    internal class UnitsValuesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // UnitsId cascades, so deleting a Units row removes its unit values. While foreign
            // keys are enforced, deleting a unit value in turn deletes the UnitsDefaults rows that
            // reference it and sets the UnitsModes choices that reference it to null.
            var sql = @"DROP TABLE IF EXISTS UnitsValues;

                        CREATE TABLE UnitsValues (
                            Id          INTEGER     PRIMARY KEY,
                            UnitsId     INTEGER     REFERENCES Units (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Code        TEXT (50)   NOT NULL,
                            Name        TEXT (250)  NOT NULL,
                            NameEn      TEXT (250)  NOT NULL,
                            Caption     TEXT (50)   NULL,
                            CaptionEn   TEXT (50)   NULL,
                            Formula     REAL        NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new UnitsServiceClient())
            {
                DbContext.UnitsValues.AddRange(client.UnitsGetAllUnitsValue().Select(T => new UnitsValueEntity
                {
                    Id = T.Id,
                    UnitsId = T.UnitsId,
                    Code = T.Code,
                    Name = T.Name,
                    NameEn = T.NameEn,
                    Caption = T.Caption,
                    CaptionEn = T.CaptionEn,
                    Formula = T.Formula
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
