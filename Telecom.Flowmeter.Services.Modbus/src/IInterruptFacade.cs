/*
 * Pause hands out an object that is later given back to Resume, and InterruptChanged reports the
 * pause state.
 */
using System;
using Telecom.Flowmeter.Services.Modbus.Enums;

namespace Telecom.Flowmeter.Services.Modbus
{
    public interface IInterruptFacade
    {
        event EventHandler<InterruptStateEnum> InterruptChanged;
        object Pause();
        void Resume(object monopolyObject);
        bool IsPause { get; }
    }
}
