using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Направление события
    public class EventDirectionModel : EventBaseModel
    {
    }
}
