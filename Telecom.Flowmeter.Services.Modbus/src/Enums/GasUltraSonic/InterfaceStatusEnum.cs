/*
 * Flag bits in a uint interface status that mark sensors failing to respond; several bits can be
 * set together.
 */
using System;

namespace Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic
{
    [Flags]
    public enum InterfaceStatusEnum : uint
    {
        AnalogSensorNotRespond = 0x0800,
        HartTemperatureSensorNotRespond = 0x0400,
        HartPressureSensorNotRespond = 0x0200
    }
}
