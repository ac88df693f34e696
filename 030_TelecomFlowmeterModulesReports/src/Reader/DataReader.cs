using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Reports.Reader
{
    /// <summary>
    /// Reads the general information report block of a device. Only the members the general
    /// information screen calls. The block's byte layout (where each field sits in the reply) is
    /// given nowhere in the project, so no block is read: ReadReportFromDevice refuses, and the
    /// screen shows its tables empty (its reader catches the failure).
    /// </summary>
    internal class DataReader
    {
        private readonly IModbus _modbus;
        private readonly INotificationService _notification;

        public DataReader(IModbus modbus, INotificationService notification)
        {
            _modbus = modbus;
            _notification = notification;
            Serial = modbus?.ConnectedDevice?.Device?.DisplaySerialNumber ?? "";
        }

        /// <summary>Serial number of the connected device, printed on the saved report.</summary>
        public string Serial { get; }

        /// <summary>Length of the report block in registers; unknown, so 0.</summary>
        public int LenghtReport => 0;

        public Task<byte[]> ReadReportFromDevice()
        {
            return Task.FromException<byte[]>(new NotSupportedException("The layout of the general information report block is not known."));
        }

        public Dictionary<string, string> CreateDictionary(byte[] data)
        {
            return new Dictionary<string, string>();
        }
    }
}
