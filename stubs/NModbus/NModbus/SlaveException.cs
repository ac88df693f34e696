// Stand-in for NModbus (not served): the error a master raises when the device refuses a request.
using System;

namespace NModbus
{
    /// <summary>
    /// The device answered with a Modbus exception reply: <see cref="FunctionCode"/> is the reply's
    /// function code (the request's code with bit 0x80 set, e.g. 131 for a refused read of holding
    /// registers) and <see cref="SlaveExceptionCode"/> the device's exception code.
    /// </summary>
    public class SlaveException : Exception
    {
        public SlaveException(string message, Exception innerException) : base(message, innerException)
        {
        }

        internal SlaveException(byte slaveAddress, byte functionCode, byte slaveExceptionCode)
            : base(Describe(slaveAddress, functionCode, slaveExceptionCode))
        {
            FunctionCode = functionCode;
            SlaveExceptionCode = slaveExceptionCode;
        }

        public byte FunctionCode { get; }

        public byte SlaveExceptionCode { get; }

        private static string Describe(byte slaveAddress, byte functionCode, byte code)
        {
            string name;
            switch (code)
            {
                case 1: name = " (illegal function)"; break;
                case 2: name = " (illegal data address)"; break;
                case 3: name = " (illegal data value)"; break;
                case 4: name = " (slave device failure)"; break;
                case 6: name = " (slave device busy)"; break;
                default: name = ""; break;
            }
            return $"Slave {slaveAddress} refused function code {functionCode & 0x7F}: exception code {code}{name}.";
        }
    }
}
