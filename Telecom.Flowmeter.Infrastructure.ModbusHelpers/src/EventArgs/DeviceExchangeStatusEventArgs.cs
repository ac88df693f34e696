/*
 * Carries one ExchangeStatusEnum value that the exchange service and device managers hand to
 * subscribers whenever a read or write changes state.
 */
using System;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs
{
    public class DeviceExchangeStatusEventArgs : System.EventArgs
    {
        public ExchangeStatusEnum Status { get; }

        public DeviceExchangeStatusEventArgs(ExchangeStatusEnum status)
        {
            this.Status = status;
        }
    }
}
