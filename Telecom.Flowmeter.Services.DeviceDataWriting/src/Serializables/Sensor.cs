/*
 * Holds the two sensor signals of one measuring path, each with the time its read finished.
 */
using System;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.Serializables
{
    /// <summary>
    /// Сигнал датчика
    /// </summary>
    [Serializable]
    struct Sensor
    {
        public int PathNumber { get; set; }
        public DateTime CreatedSensorA { get; set; }
        public DateTime CreatedSensorB { get; set; }
        /// <summary>
        /// Stays null, like SensorB, when either read of the pair failed.
        /// </summary>
        public byte[] SensorA { get; set; }
        public byte[] SensorB { get; set; }
    }
}
