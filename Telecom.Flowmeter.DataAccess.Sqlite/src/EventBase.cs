/*
 * Shared base for the event lookup classes, adding a Name, a Description and its English
 * DescriptionEn to the inherited Id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    public class EventBase : Entity
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string DescriptionEn { get; set; }
    }
}
