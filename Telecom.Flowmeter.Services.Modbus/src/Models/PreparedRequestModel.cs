/*
 * Bundles a slave address with a register list and a list of request parameter groups, each of
 * which holds its own register subset. All three are fixed in the constructor, and no check ties
 * the two lists together.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public class PreparedRequestModel
    {
        public PreparedRequestModel(byte slaveAddress, IReadOnlyList<RegisterModel> registers, IReadOnlyList<RequestParametersModel> requests)
        {
            this.SlaveAddress = slaveAddress;
            this.Registers = registers;
            this.Requests = requests;
        }
        public IReadOnlyList<RegisterModel> Registers { get; private set; }

        public IReadOnlyList<RequestParametersModel> Requests { get; private set; }

        public byte SlaveAddress { get; private set; }
    }
}
