using System;

namespace Telecom.Flowmeter.Services.Modbus.Promises
{
    /// <summary>
    /// Outcome of an operation that returns no value.
    /// </summary>
    public class Promise : BasePromise
    {
        public Promise()
        {
        }

        public Promise(Exception exception) : base(exception)
        {
        }

        public Promise(string message) : base(null, message)
        {
        }
    }
}
