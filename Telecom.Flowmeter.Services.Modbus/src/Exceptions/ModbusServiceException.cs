/*
 * Carries an ExceptionType for errors raised by the Modbus service, with a message taken either
 * from the caller or from a localized resource chosen by that type.
 */
using System;
using Telecom.Flowmeter.Services.Modbus.Properties;

namespace Telecom.Flowmeter.Services.Modbus.Exceptions
{
    public sealed class ModbusServiceException : Exception
    {
        /// <summary>
        /// Set by every constructor, so handlers can branch on the type instead of the message
        /// text.
        /// </summary>
        public ExceptionType ExceptionType { get; private set; }

        public ModbusServiceException(ExceptionType exceptionType)
            : base(PrepareMessage(exceptionType))
        {
            ExceptionType = exceptionType;
        }

        public ModbusServiceException(ExceptionType exceptionType, string message)
            : base(PrepareMessage(exceptionType, message))
        {
            ExceptionType = exceptionType;
        }

        public ModbusServiceException(ExceptionType exceptionType, string message, Exception innerException)
            : base(PrepareMessage(exceptionType, message), innerException)
        {
            ExceptionType = exceptionType;
        }

        /// <summary>
        /// Static because it runs inside the base constructor call. A non-empty message wins, and a
        /// null or empty one falls back to the resource, so ExceptionType.Timeout with an empty
        /// message gets Resources.Timeout.
        /// </summary>
        private static string PrepareMessage(ExceptionType exceptionType, string message = null)
        {
            if (!string.IsNullOrEmpty(message))
            {
                return message;
            }
            switch (exceptionType)
            {
                case ExceptionType.DeviceTypeNotFound:
                    return Resources.DeviceNotFound;
                case ExceptionType.FirmwareNotFound:
                    return Resources.FirmwareNotFound;
                case ExceptionType.FirmwareUpgrade:
                    return Resources.FirmwareUpgradeError;
                case ExceptionType.Timeout:
                    return Resources.Timeout;
                case ExceptionType.AccessToBlockedRegister:
                    return Resources.MessageErrorSelectEntryWhenSessionClosed;
                case ExceptionType.ChangingRegNotPossible:
                    return Resources.ChangingRegNotPossible;
                case ExceptionType.NotRights:
                    return Resources.NotRights;
                // Every type not listed above gets the generic unexpected-error text.
                default:
                    return Resources.UnexpectedError;
            }
        }
    }
}
