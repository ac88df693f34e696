/*
 * Connection parameters together with the NModbus master they produce: CreateMaster and
 * ModbusMaster, with protocol, slave address and timeout settable. It is cloneable and disposable,
 * hands out custom file function services by CustomServiceEnum, and can reconnect.
 */
using NModbus;
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Services;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public interface IConnectionSetting: ICloneable, IDisposable
    {
        ConnectionModeEnum ConnectionMode { get; }
        void CreateMaster();
        IModbusMaster ModbusMaster { get; }
        ProtocolEnum Protocol { get; set; }
        byte SlaveAddress { get; set; }
        bool IsInit { get;}
        bool IsConnected { get; }
        int Timeout { get; set; }
        IWriteCustomFunctionService GetFunctionService(CustomServiceEnum customService);
        bool Reconnect(bool force);
    }
}
