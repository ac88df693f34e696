using System;
using System.Linq;
using System.Xml;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Unity;

namespace Telecom.Flowmeter.Services.DiagnosticSession.Sources
{
    /// <summary>
    /// Records the connected device's registers (all but the system ones). The metadata lists
    /// each register's address, length, offset in the frame block, real-time flag and type; each
    /// frame holds the values of all of them in that order, as one base64 block.
    /// </summary>
    internal class RegisterSource : ISourceType
    {
        private readonly IModbus _modbusService;
        private readonly object _blockingObject;
        private readonly RegisterModel[] _registers;
        private readonly int[] _offsets;
        private readonly int _length;
        private readonly PreparedRequestModel _request;

        public RegisterSource(IUnityContainer container, object blockingObject)
        {
            _modbusService = container.Resolve<IModbus>();
            _blockingObject = blockingObject;
            _registers = _modbusService.ConnectedDevice.Registers.Where(a => !a.IsSystem).ToArray();
            _offsets = new int[_registers.Length];
            for (var i = 0; i < _registers.Length; i++)
            {
                _offsets[i] = _length;
                _length += _registers[i].NumberOfPoint * 2;
            }
            _request = _modbusService.CreateRequest(_registers.ToList());
        }

        public void WriteMetainfo(XmlWriter writer)
        {
            writer.WriteStartElement("registers");
            for (var i = 0; i < _registers.Length; i++)
            {
                var register = _registers[i];
                writer.WriteStartElement("r");
                writer.WriteAttributeString("a", register.Address.ToString());
                writer.WriteAttributeString("l", (register.NumberOfPoint * 2).ToString());
                writer.WriteAttributeString("o", _offsets[i].ToString());
                writer.WriteAttributeString("rt", register.ReadRealTime.ToString());
                writer.WriteAttributeString("t", register.RegisterSystemType?.FullName);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A failed read writes the block without data, which playback takes as an invalid block.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("r");
            writer.WriteAttributeString("l", _length.ToString());
            if (_request != null && _modbusService.ExecuteRequest(_request, _blockingObject).IsSuccess)
            {
                var block = new byte[_length];
                for (var i = 0; i < _registers.Length; i++)
                {
                    var value = _registers[i].Value;
                    if (value != null)
                        Array.Copy(value, 0, block, _offsets[i], Math.Min(value.Length, _registers[i].NumberOfPoint * 2));
                }
                writer.WriteBase64(block, 0, block.Length);
            }
            writer.WriteEndElement();
        }
    }
}
