/*
 * Event payload for a work-mode change that carries the previous and the new operation mode; the
 * constructor stores both as given without checking that they differ.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.EventModels
{
    public class WorkModeEventArgs : EventArgs
    {
        public OperationModeEnum OldValue { get; }
        public OperationModeEnum NewValue { get; }

        public WorkModeEventArgs(OperationModeEnum oldValue, OperationModeEnum newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }
}
