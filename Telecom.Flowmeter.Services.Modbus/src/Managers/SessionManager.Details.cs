using System;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal partial class SessionManager
    {
        /// <summary>
        /// Records an event that has no register values, such as a changed password.
        /// </summary>
        internal void AddSessionDetail(string name)
        {
            AddSessionDetail(name, null, null, SessionEventTypeEnum.ParameterChanged);
        }

        /// <summary>
        /// A written value as the session log shows it.
        /// </summary>
        private string GetValue<T>(T value)
        {
            return value?.ToString();
        }
    }
}
