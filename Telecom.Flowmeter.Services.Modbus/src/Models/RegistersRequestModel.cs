/*
 * Groups register results from one request with the request time and an optional frame id, which
 * the shorter constructor leaves null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public struct RegistersRequestModel
    {
        public RegistersRequestModel(IEnumerable<RegisterCallBackModel> registers, DateTime timeRequest)
        {
            // ToArray runs a lazy sequence once and fixes its contents, so later changes to the
            // source do not alter Registers; a null sequence throws here.
            this.Registers = registers.ToArray();
            this.TimeRequest = timeRequest;
            this.FrameId = null;
        }

        public RegistersRequestModel(int? frameId, IEnumerable<RegisterCallBackModel> registers, DateTime timeRequest)
        {
            this.Registers = registers.ToArray();
            this.TimeRequest = timeRequest;
            this.FrameId = frameId;
        }

        public DateTime TimeRequest { get; private set; }
        public int? FrameId { get; private set; }
        public RegisterCallBackModel[] Registers { get; private set; }
    }
}
