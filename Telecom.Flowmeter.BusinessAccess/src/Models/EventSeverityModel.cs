/*
 * Adds nothing to EventBaseModel; severity entries only get their own type.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class EventSeverityModel : EventBaseModel { }
}
