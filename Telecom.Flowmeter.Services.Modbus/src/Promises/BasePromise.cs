using System;

namespace Telecom.Flowmeter.Services.Modbus.Promises
{
    /// <summary>
    /// Outcome of a device operation: it failed when it carries an exception; a message is
    /// information for the user (shown by the notification service).
    /// </summary>
    public abstract class BasePromise
    {
        protected BasePromise(Exception exception = null, string message = null)
        {
            InnerException = exception;
            Message = message;
        }

        public Exception InnerException { get; }

        public string Message { get; }

        public bool IsSuccess => InnerException == null;
    }
}
