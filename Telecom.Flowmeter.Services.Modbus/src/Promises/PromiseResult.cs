using System;

namespace Telecom.Flowmeter.Services.Modbus.Promises
{
    /// <summary>
    /// Outcome of an operation that returns a value; Result holds default(T) when nothing was
    /// returned.
    /// </summary>
    public class PromiseResult<T> : BasePromise
    {
        public PromiseResult()
        {
        }

        public PromiseResult(T value)
        {
            Result = value;
        }

        public PromiseResult(Exception exception) : base(exception)
        {
        }

        public PromiseResult(T value, Exception exception) : base(exception)
        {
            Result = value;
        }

        public PromiseResult(T value, string message) : base(null, message)
        {
            Result = value;
        }

        public T Result { get; }
    }
}
