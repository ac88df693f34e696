/*
 * Scans serial ports for Modbus devices by trying each serial setting profile and reading
 * device-type registers until the returned bytes match a known device type. Profiles are grouped
 * by port name: each group runs sequentially in its own task, and different ports are probed in
 * parallel. Device types and register profiles are loaded once and shared read-only by every
 * group. Progress goes through a callback that receives how many profiles were finished and the
 * found device, or null when nothing was found.
 */
using NModbus;
using NModbus.Serial;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    public class FindDeviceService
    {
        public FindDeviceService(ISqliteAccessService sqliteAccessService)
        {
            SqliteAccessService = sqliteAccessService;
        }

        public async Task FindDevicesAsync(IEnumerable<FindSerialSettingModel> serialProfiles,
                                         CancellationToken cancelToken,
                                         Action<int,
                                                FoundDeviceModel> progressChanging)
        {
            await Task.Run(() =>
            {
                // Gom các serial profile theo các cổng comports có sẵn
                // Các serial profile cùng một cổng comport cùng tuần tự
                // Các serial profile khác cổng comport song song cả với nhau
                IEnumerable<IGrouping<string,
                                    FindSerialSettingModel>> groupSerialProfiles = serialProfiles.GroupBy(a => a.PortName);
                List<Task> listTaskFinds = new List<Task>();
                // Both lists are loaded once, before any task starts, so every port group matches
                // against the same data.
                IEnumerable<DeviceTypeModel> deviceTypes = SqliteAccessService.DeviceTypes.GetAll();
                IEnumerable<RegisterProfileModel> registerDeviceType = SqliteAccessService.RegisterProfiles.GetByCodeDeviceType();
                foreach (var item in groupSerialProfiles)
                {
                    // One task per port, so two profiles on the same port are never opened at the
                    // same time.
                    listTaskFinds.Add(ParallelFindProcess(deviceTypes, registerDeviceType, item, cancelToken, progressChanging));
                }
                // Blocks the pool thread started above, not the caller. If a token cancelled
                // before a group's task starts leaves that task cancelled, WaitAll throws an
                // AggregateException out of FindDevicesAsync.
                Task.WaitAll(listTaskFinds.ToArray());
            });
        }

        private async Task ParallelFindProcess(IEnumerable<DeviceTypeModel> deviceTypes,
                                               IEnumerable<RegisterProfileModel> registerDeviceType,
                                               IEnumerable<FindSerialSettingModel> groupSerialProfiles,
                                               CancellationToken cancelToken,
                                               Action<int,
                                                      FoundDeviceModel> progressChanging)
        {
            await Task.Run(() =>
            {
                // Each group gets its own instance and its own ModbusFactory, so groups share no
                // mutable state.
                ParallelFindProcess parallel = new ParallelFindProcess(SqliteAccessService, registerDeviceType, deviceTypes, cancelToken);
                parallel.Find(groupSerialProfiles, progressChanging);
            }, cancelToken);
        }

        private ISqliteAccessService SqliteAccessService { get; set; }
    }

    /// <summary>
    /// Probes one port's profiles in order; one instance serves one group and one call to Find.
    /// </summary>
    internal class ParallelFindProcess
    {
        public ParallelFindProcess(ISqliteAccessService sqliteAccessService, IEnumerable<RegisterProfileModel> deviceTypeProfiles, IEnumerable<DeviceTypeModel> deviceTypes, CancellationToken cancelToken)
        {
            CancelToken = cancelToken;
            SqliteAccessService = sqliteAccessService;
            DeviceTypeProfiles = deviceTypeProfiles;
            DeviceTypes = deviceTypes;
            Factory = new ModbusFactory();
        }

        public void Find(IEnumerable<FindSerialSettingModel> serialProfiles, Action<int, FoundDeviceModel> progressChanging)
        {
            try
            {
                foreach (FindSerialSettingModel settingModel in serialProfiles)
                {
                    DeviceTypeModel deviceType = FindDevice(settingModel);
                    if (deviceType is null)
                    {
                        // Each finished profile reports a count of 1, so a caller can add up the
                        // counts against the total number of profiles.
                        progressChanging?.Invoke(1, null);
                    }
                    else
                    {
                        progressChanging?.Invoke(1, new FoundDeviceModel(settingModel, deviceType));
                    }
                    // Cancellation is checked only after a profile's probe has finished and been
                    // reported, so a probe in progress runs until its reads time out.
                    if (CancelToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // FindDevice rethrows this exception, so the group stops here and reports the full
                // group count, including profiles that were already reported.
                progressChanging?.Invoke(serialProfiles.Count(), null);
            }
            catch (Exception)
            {
                progressChanging?.Invoke(serialProfiles.Count(), null);
            }
        }

        private DeviceTypeModel FindDevice(FindSerialSettingModel settingModel)
        {
            try
            {
                using SerialPort port = new SerialPort(settingModel.PortName, settingModel.BaudRate, settingModel.Parity, settingModel.DataBit, settingModel.StopBits)
                {
                    ReadTimeout = settingModel.Timeout
                };
                // Opening the port is where access-denied errors arise; they are the only ones
                // FindDevice lets through.
                port.Open();
                using SerialPortAdapter adapter = new SerialPortAdapter(port);
                using IModbusMaster modbusMaster = GetModbusMaster(adapter, settingModel);
                // Slave-busy replies are not counted against the transport's retry count.
                modbusMaster.Transport.SlaveBusyUsesRetryCount = false;
                // Register profiles are tried in stored order and the first one that identifies a
                // device wins, so later profiles are never read.
                foreach (RegisterProfileModel profile in DeviceTypeProfiles)
                {
                    DeviceTypeModel device = ReadDeviceType(modbusMaster, settingModel, profile);
                    if (device is not null)
                    {
                        return device;
                    }
                }

                return null;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Rethrown so Find can abandon the rest of this port's profiles instead of
                // retrying an inaccessible port for each one.
                throw ex;
            }
            catch (TimeoutException)
            {
                // Timeouts, I/O errors and any other failure mean no device with these settings,
                // and the scan moves on to the next profile.
                return null;
            }
            catch (System.IO.IOException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private DeviceTypeModel ReadDeviceType(IModbusMaster modbusMaster, FindSerialSettingModel settingModel, RegisterProfileModel profile)
        {
            try
            {
                // Reads NumberOfPoint holding registers from the profile's address on the
                // profile's slave address, using the port's ReadTimeout.
                ushort[] registerValue = modbusMaster.ReadHoldingRegisters(slaveAddress: settingModel.SlaveAddress,
                                                                           startAddress: profile.Address,
                                                                           numberOfPoints: profile.NumberOfPoint);
                if (registerValue is not null)
                {
                    // The register words are turned into bytes by the Convert extension before
                    // being compared with the stored device types.
                    return IdentifyDevice(registerValue.Convert());
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                // Any read failure, including a timeout or a Modbus exception reply, returns null
                // so that the caller tries the next profile.
                return null;
            }
        }

        private DeviceTypeModel IdentifyDevice(byte[] deviceType)
        {
            foreach (DeviceTypeModel item in DeviceTypes)
            {
                // SequenceEqual needs equal length and equal bytes in the same order, so a read
                // with a different register count never matches.
                if (item.DeviceType.SequenceEqual(deviceType))
                {
                    return item;
                }
            }
            return null;
        }

        private IModbusMaster GetModbusMaster(SerialPortAdapter adapter, FindSerialSettingModel settingModel)
        {
            // Any protocol other than ASCII, including unset values, gets an RTU master.
            if (settingModel.Protocol == BusinessAccess.Enums.ProtocolEnum.ASCII)
            {
                return Factory.CreateAsciiMaster(adapter);
            }
            else
            {
                return Factory.CreateRtuMaster(adapter);
            }
        }

        /// <summary>
        /// Checked only between profiles in Find, never during a read.
        /// </summary>
        private CancellationToken CancelToken { get; set; }

        private ISqliteAccessService SqliteAccessService { get; set; }

        private IModbusFactory Factory { get; set; }

        private IEnumerable<RegisterProfileModel> DeviceTypeProfiles { get; set; }

        private IEnumerable<DeviceTypeModel> DeviceTypes { get; set; }
    }
}
