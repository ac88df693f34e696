/*
 * Sets a named field from a float supplied through a delegate.
 */
using System;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure.Structure
{
    internal interface ISetValue
    {
        void SetValue(string propertyName, Func<float> valueF);
    }
}
