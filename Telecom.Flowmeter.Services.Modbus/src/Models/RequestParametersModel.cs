/*
 * Describes one read covering a list of registers: it starts at the first register's address and
 * spans the sum of their point counts.
 */
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public class RequestParametersModel
    {
        public RequestParametersModel(IReadOnlyList<RegisterModel> registers)
        {
            // The start comes from the first element whatever the order of the list, and First
            // throws on an empty list. Registers at 100 with 2 and 4 points give start 100 and 6
            // points.
            this.StartAddress = registers.First().Address;
            this.NumberOfPoints = (ushort)registers.Sum(a => a.NumberOfPoint);
            this.Registers = registers;
        }

        public ushort StartAddress { get; private set; }
        public ushort NumberOfPoints { get; private set; }
        public IReadOnlyList<RegisterModel> Registers { get; private set; }
    }
}
