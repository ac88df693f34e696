/*
 * Holds one sample of register values and sensor signals, stamped with its creation time.
 */
using System;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.Serializables
{
    [Serializable]
    struct Frame
    {

        public RegisterShort[] Registers { get; set; }

        public Sensor[] Sensors { get; set; }

        public DateTime Created { get; set; }

    };
}
