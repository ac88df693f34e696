/*
 * Pairs a register model with a typed reading of it: Value stays null until UpdateValue is called,
 * and each call re-reads the register through CastValue.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders
{
    internal class CastOfRegister<T> where T : struct
    {
        public CastOfRegister(RegisterModel register)
        {
            this.Register = register;
        }

        public RegisterModel Register { get; }
        public T? Value { get; private set; }

        public void UpdateValue()
        {
            this.Value = this.Register.CastValue<T>();
        }
    }
}
