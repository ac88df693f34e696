/*
 * Contract shared by all table classes: a readable and writable int Id.
 */
namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    public interface IEntity
    {
        int Id { get; set; }
    }
}
