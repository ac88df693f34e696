using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Группа диагностического события
    public class EventDiagGroupModel : EventBaseModel
    {
    }
}
