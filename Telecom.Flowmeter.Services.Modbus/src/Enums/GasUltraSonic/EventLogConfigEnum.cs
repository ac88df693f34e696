/*
 * Flags enum over int that configures the event log; it defines a single bit.
 */
using System;

namespace Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic
{
    [Flags]
    public enum EventLogConfigEnum:int
    {
        /// <summary>Циклический режим журнала событий</summary>
        CyclicBit = 0x01
    }
}
