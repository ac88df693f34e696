/*
 * Describes a disposable sensor setup for one path. It exposes register wrappers for frequency,
 * transmit half-period, its damping and delay, and signal speed level, four read-only polarity bit
 * flags, and Save. Path can be set, unlike every other property.
 */
using System;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models.ExtTempRange
{
    internal interface ISensorSetup: IDisposable
    {
        IPath Path { get; set; }

        void Save();

        WrapperRegister FrequencyW { get; }

        WrapperRegister TxHalfPeriodW { get; }

        WrapperRegister RowTxHalfPeriodDampW { get; }

        WrapperRegister DelayRowTxHalfPeriodDampW { get; }

        WrapperRegister SignalInqSpeedlevelW { get; }

        bool TxPolarityBit0 { get; }

        bool TxPolarityBit1 { get; }

        bool TxPolarityBit5 { get; }

        bool TxPolarityBit6 { get; }
    }
}
