/*
 * Reads sensor signals for a set of measuring paths over Modbus. The constructor looks up a
 * register for selecting a sensor and one for reading its graph, then maps each path number to its
 * two sensor numbers. Request then goes through every path and calls the Modbus service once per
 * sensor number, stamping each read with the current time. A failure of either read leaves that
 * path's signals null. An exception, or a missing register, makes the whole result null.
 */
using System;
using System.Collections.Generic;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.DeviceDataWriting.Serializables;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.SourcesData
{
    internal class PathsSourceData
    {
        private readonly IModbus _modbusService;
        private readonly ILogger _logger;
        private RegisterModel _writeRegister;
        private RegisterModel _readRegister;
        /// <summary>
        /// Maps each path number to its two sensor numbers, sensor A first and sensor B second.
        /// </summary>
        private Dictionary<int, byte[]> _sensors;

        #region ctor

        /// <param name="pathNumbers">Массив чисел от 1 до 4</param>
        public PathsSourceData(int[] pathNumbers,IModbus modbusService,ILogger logger)
        {
            _modbusService = modbusService;
            _logger = logger;
            Init(pathNumbers);
        }

        #endregion

        #region Init

        private void Init(int[] pathNumbers)
        {
            _sensors = new Dictionary<int, byte[]>();
            _writeRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.SetSensorNumber);
            _readRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.ReadSensorGraph);

            foreach (var num in pathNumbers)
            {
                // Path n owns sensors 2n-1 and 2n; for example, path 3 gives sensors 5 and 6.
                var arr = new[]
                {
                   (byte) (num * 2 - 1), (byte)(num * 2)
                };
                // Add throws on a repeated key, so a duplicate in pathNumbers makes construction
                // fail.
                _sensors.Add(num, arr);
            }
        }

        #endregion

        #region Request
        /// <returns>Сигналы датчиков по всем путям. При ошибке - null</returns>
        public Sensor[] Request()
        {
            // If either register is missing from the device, no exchange is attempted and every
            // call returns null.
            if (_writeRegister == null || _readRegister == null || _sensors == null)
                return null;
            try
            {
                var retVal = new List<Sensor>();
                foreach (var sensor in _sensors)
                {
                    var sensorSignal = new Sensor { PathNumber = sensor.Key };
                    var promiseResult = _modbusService.ReadWriteRegister<byte>(_readRegister, _writeRegister, sensor.Value[0] );
                    sensorSignal.CreatedSensorA = DateTime.Now;
                    var promiseResult1 = _modbusService.ReadWriteRegister<byte>(_readRegister, _writeRegister, sensor.Value[1] );
                    sensorSignal.CreatedSensorB = DateTime.Now;
                    // Signals are kept only as a pair. The path is still listed with null signals
                    // when one read fails.
                    if (promiseResult.IsSuccess && promiseResult1.IsSuccess)
                    {
                        sensorSignal.SensorA = promiseResult.Result;
                        sensorSignal.SensorB = promiseResult1.Result;
                    }
                    retVal.Add(sensorSignal);
                }

                return retVal.ToArray();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }
     

        #endregion
    }
}
