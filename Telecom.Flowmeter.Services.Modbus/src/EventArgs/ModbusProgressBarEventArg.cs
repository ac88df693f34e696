/*
 * Reports a connection status for a progress display, optionally with a message and a numeric
 * range with the current position.
 */
using Telecom.Flowmeter.Services.Modbus.Enums;
using System;

namespace Telecom.Flowmeter.Services.Modbus.EventArgs
{
    public class ModbusProgressBarEventArg : System.EventArgs
    {
        public ConnectStatusEnum Status { get; private set; }
        public int Progress { get; private set; }
        public int MinValue { get; private set; }
        public int MaxValue { get; private set; }
        public String Content { get; private set; }
        public ModbusProgressBarEventArg(ConnectStatusEnum status)
        {
            this.Status = status;
        }
        /// <summary>
        /// Min, max and progress stay at 0 with this constructor, and Content stays null with the
        /// status-only one.
        /// </summary>
        public ModbusProgressBarEventArg(ConnectStatusEnum status, String content)
        {
            this.Status = status;
            this.Content = content;
        }
        /// <summary>
        /// No range check is made, so Progress may lie outside MinValue to MaxValue.
        /// </summary>
        public ModbusProgressBarEventArg(ConnectStatusEnum status, String content, int minValue, int maxValue, int progress)
        {
            this.Status = status;
            this.Content = content;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.Progress = progress;
        }
    }
}
