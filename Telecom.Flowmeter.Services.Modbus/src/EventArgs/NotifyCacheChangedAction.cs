/*
 * Carries the kind of cache change and the points it affects.
 */
using System;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.Modbus.EventArgs
{
    public class NotifyCacheChangedAction<T> : System.EventArgs where T : IHistoryPoint
    {
        /// <summary>
        /// The constructor is internal, so only this assembly creates these objects. Items keeps
        /// the array reference it is given.
        /// </summary>
        internal NotifyCacheChangedAction(NotifyCacheChangedEnum action, T[] items)
        {
            this.Action = action;
            this.Items = items;
        }
        public T[] Items { get; }
        public NotifyCacheChangedEnum Action { get; }
    }
}
