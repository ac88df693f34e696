/*
 * Records a database version as a Created time plus a Hash string, one row per entry in
 * DataBaseVersions.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DataBaseVersions")]
    public class DataBaseVersionEntity : Entity
    {
        public DateTime Created { get; set; }

        public string Hash { get; set; }
    }
}
