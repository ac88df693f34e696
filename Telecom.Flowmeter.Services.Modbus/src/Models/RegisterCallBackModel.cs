/*
 * Read-only value pairing a register address and raw bytes with a Type and a real-time flag.
 * Copying the struct copies the array reference, so copies share the same bytes.
 */
using System;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public struct RegisterCallBackModel
    {
        public RegisterCallBackModel(ushort address, Type registerType, bool isRealTime, byte[] value)
        {
            this.Address = address; this.RegisterType = registerType; this.Value = value; IsRealTime = isRealTime;
        }
        public bool IsRealTime { get; private set; }
        public ushort Address { get; private set; }
        public byte[] Value { get; private set; }
        public Type RegisterType { get; private set; }
    }
}
