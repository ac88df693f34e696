using System;
using System.Linq;
using System.Xml;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Services.DiagnosticSession.Sources
{
    /// <summary>
    /// Records the signals of the sensors of every path: path n has the sensors 2n-1 and 2n. A
    /// sensor is chosen by writing its number and its signal is read back from the graph register.
    /// Each frame holds all signals in sensor order, as one base64 block.
    /// </summary>
    internal class SensorSource : ISourceType
    {
        private readonly IModbus _modbusService;
        private readonly object _blockingObject;
        private readonly RegisterModel _writeRegister;
        private readonly RegisterModel _readRegister;
        private readonly ushort[] _sensors;
        private readonly int _sensorLength;

        public SensorSource(IUnityContainer container, object blockingObject)
        {
            _modbusService = container.Resolve<IModbus>();
            _blockingObject = blockingObject;
            _writeRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.SetSensorNumber);
            _readRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.ReadSensorGraph);
            var numberPath = _modbusService.DeviceProperties?.MeasuringPoints?.FirstOrDefault()?.NumberPath ?? 0;
            // Without the two registers there is nothing to record.
            _sensors = _writeRegister == null || _readRegister == null
                ? new ushort[0]
                : Enumerable.Range(1, numberPath * 2).Select(a => (ushort)a).ToArray();
            _sensorLength = (_readRegister?.NumberOfPoint ?? 0) * 2;
        }

        public void WriteMetainfo(XmlWriter writer)
        {
            writer.WriteStartElement("sensors");
            for (var i = 0; i < _sensors.Length; i++)
            {
                writer.WriteStartElement("s");
                writer.WriteAttributeString("id", _sensors[i].ToString());
                writer.WriteAttributeString("l", _sensorLength.ToString());
                writer.WriteAttributeString("o", (i * _sensorLength).ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A sensor that does not answer leaves the block without data, which playback takes as an
        /// invalid block.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            if (_sensors.Length == 0)
                return;

            var length = _sensors.Length * _sensorLength;
            var block = new byte[length];
            var isValid = true;
            for (var i = 0; i < _sensors.Length && isValid; i++)
            {
                var result = _modbusService.ReadWriteRegister(_readRegister, _writeRegister, _sensors[i], false, _blockingObject);
                isValid = result.IsSuccess && result.Result != null;
                if (isValid)
                    Array.Copy(result.Result, 0, block, i * _sensorLength, Math.Min(result.Result.Length, _sensorLength));
            }

            writer.WriteStartElement("s");
            writer.WriteAttributeString("l", length.ToString());
            if (isValid)
                writer.WriteBase64(block, 0, block.Length);
            writer.WriteEndElement();
        }
    }
}
