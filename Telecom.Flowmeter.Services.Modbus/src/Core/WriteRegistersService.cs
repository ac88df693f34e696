using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Unity;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    /// <summary>
    /// Every write passes two gates before reaching the device manager: the link must be Connected,
    /// and the service must not be paused. A refused write comes back as a Promise rather than an
    /// exception.
    /// </summary>
    internal class WriteRegistersService : IORegistersService, IWriteRegistersFacade
    {
        public WriteRegistersService(IUnityContainer container) : base(container)
        {
        }

        public Promise WriteCoils(RegisterModel register, System.Enum newValue, bool isSaveSessionDetail = true)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                // When the link is not connected, nothing is sent to the device. The caller gets a
                // Promise that carries the exception instead of having it thrown.
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel
            if (ModbusService.IsPause)
            {
                // While paused, coil writes are dropped with an empty Promise. No monopoly object
                // is accepted here, so even the party holding the pause cannot write coils.
                return new Promise();
            }

            return ConnectionService.ManagerDevice.WriteCoils(register, newValue, isSaveSessionDetail);
        }

        public async System.Threading.Tasks.Task<Promise> WriteCoilsAsync(RegisterModel register, System.Enum newValue, bool isSaveSessionDetail = true)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel
            if (ModbusService.IsPause)
            {
                return new Promise();
            }

            return await ConnectionService.ManagerDevice.WriteCoilsAsync(register, newValue, isSaveSessionDetail);
        }

        /// <summary>
        /// This uses the same gates as coil writes and has no monopoly exemption, so a hex file
        /// write never starts during a pause.
        /// </summary>
        public async System.Threading.Tasks.Task<Promise> WriteFileAsync(HexFileInfoModel[] hexFilesInfo, System.Action<int?, int?, int> progressChanging, bool isSaveSessionDetail = true)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel
            if (ModbusService.IsPause)
            {
                return new Promise();
            }

            return await ConnectionService.ManagerDevice.WriteFileAsync(hexFilesInfo, progressChanging, isSaveSessionDetail);
        }

        /// <summary>
        /// During a pause, a write goes through only when monopolyObject equals
        /// ModbusService.MonopolyObject. Because object.Equals treats two nulls as equal, a pause
        /// with no owner still lets callers that pass null write.
        /// </summary>
        public Promise WriteRegister(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel
            if (ModbusService.IsPause && !object.Equals(ModbusService.MonopolyObject, monopolyObject))
            {
                return new Promise();
            }

            return ConnectionService.ManagerDevice.WriteRegister(register, newValue, isSaveSessionDetail);
        }

        /// <summary>
        /// T is limited to value types, and the value is passed to the device manager as given.
        /// </summary>
        public async System.Threading.Tasks.Task<Promise> WriteRegisterAsync<T>(RegisterModel register, T value, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel
            if (ModbusService.IsPause && !object.Equals(ModbusService.MonopolyObject, monopolyObject))
            {
                return new Promise();
            }

            return await ConnectionService.ManagerDevice.WriteRegisterAsync<T>(register, value, isSaveSessionDetail);
        }

        public async System.Threading.Tasks.Task<Promise> WriteRegisterAsync(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel hoặc device busy nhưng monopolyObject khác device busy so với monopolyObject hiện tại
            if (ModbusService.IsPause && !object.Equals(ModbusService.MonopolyObject, monopolyObject))
            {
                return new Promise();
            }

            return await ConnectionService.ManagerDevice.WriteRegisterAsync(register, newValue, isSaveSessionDetail);
        }

        /// <summary>
        /// The pause check runs once for the whole array, so at this layer either every entry is
        /// forwarded or none is.
        /// </summary>
        public Promise WriteMultipleRegisters(System.Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true, object monopolyObject = null)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel hoặc device busy nhưng monopolyObject khác device busy so với monopolyObject hiện tại
            if (ModbusService.IsPause && !object.Equals(ModbusService.MonopolyObject, monopolyObject))
            {
                return new Promise();
            }

            return ConnectionService.ManagerDevice.WriteMultipleRegisters(registers, isSaveSessionDetail);
        }

        public async System.Threading.Tasks.Task<Promise> WriteMultipleRegistersAsync(System.Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true, object monopolyObject = null)
        {
            // Kiểm tra dịch vụ có đang khả dụng
            if (ModbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
            {
                return new Promise(new System.NullReferenceException(Properties.Resources.ConnectionNotAvailable));
            }

            // Chế độ pause lock chờ sự kiện resume hay cancel hoặc device busy nhưng monopolyObject khác device busy so với monopolyObject hiện tại
            if (ModbusService.IsPause && !object.Equals(ModbusService.MonopolyObject, monopolyObject))
            {
                return new Promise();
            }

            return await ConnectionService.ManagerDevice.WriteMultipleRegistersAsync(registers, isSaveSessionDetail);
        }
    }
}
