/*
 * Adds nothing to EventBaseModel; source entries only get their own type.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class EventSourceModel : EventBaseModel {}
}
