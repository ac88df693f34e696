/*
 * Turns a liquid Coriolis flowmeter's diagnostic registers into a grouped tree of warning and
 * error flags, plus a periodic status event. LoadBitFlagAsync must run first. It wraps the time,
 * error, warning and solver-status registers, loads the diagnostic messages for the current
 * firmware and user, and builds the tree. Only after that does it subscribe to the Modbus request
 * event. On each request the handler refreshes the register values, recomputes every flag in
 * place, and raises DataReceived with the work mode, overall severity and device-to-PC clock
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Resources;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BitStatus;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders.Strategy;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Design;
using Telecom.Flowmeter.Design.Models;
using System.Data;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders.Strategy
{
    internal class LiquidCoriolisDataProvider : IDiagnosticDataProvider, IDisposable
    {
        /// <summary>
        /// Each name is compared with a message's EventDiagGroup.Description, so these resource
        /// strings must equal those descriptions. The array order becomes the order of the groups
        /// in the tree.
        /// </summary>
        private readonly string[] _unitGroupList =
        {
            Properties.Resources.SystemName,
            Properties.Resources.MeasurerName,
            Properties.Resources.InterfacesName,
            Properties.Resources.ArchivesName,
            Properties.Resources.EventlogsName
        };

        #region Fields

        private IModbus _modbusService;
        private ISqliteAccessService _sqliteAccessService;

        /// <summary>
        /// These four wrappers stay null until LoadBitFlagAsync runs, and every later read depends
        /// on them.
        /// </summary>
        private CastOfRegister<DateTime> _flowmeterTimeRegister;
        private CastOfRegister<ulong> _statusErrorsRegister;
        private CastOfRegister<ulong> _statusWarningsRegister;
        private CastOfRegister<ulong> _solverStatusRegister;

        /// <summary>
        /// This list is filtered in place and reused on every request to refresh the flags.
        /// </summary>
        private List<EventDiagMessageModel> _diagnosticMessages;
        private List<BitFlag> _BitFlagCollection;
        private List<GroupUnits> _CollectionDiagnosticUnit;

        private bool _disposedValue = false;

        #endregion

        #region Events

        public event EventHandler<DiagnosticDataEventArgs> DataReceived;

        #endregion

        #region Properties

        public IReadOnlyList<BitFlag> BitFlagCollection => _BitFlagCollection;
        public IReadOnlyList<GroupUnits> CollectionDiagnosticUnit => _CollectionDiagnosticUnit;

        #endregion

        #region Methods

        public LiquidCoriolisDataProvider(IModbus modbusService, ISqliteAccessService sqliteAccessService)
        {
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;
        }

        /// <summary>
        /// Runs its body only once. The handler is detached only on the disposing path, while both
        /// services are released either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposedValue) return;

            if (disposing)
            {
                _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
            }

            _modbusService = null;
            _sqliteAccessService = null;

            _disposedValue = true;
        }

        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки выше, в методе Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Initialize

        public async Task LoadBitFlagAsync()
        {
            // Register wrapping, message loading and tree building run on a worker thread. The
            // await keeps the subscription below from happening until they finish.
            await Task.Run(() =>
            {
                GetRegistersDevice();

                var firmId = _modbusService.ConnectedDevice.Device.FirmWare.Id;
                // Without an authenticated user, messages are looked up with user id 0.
                var userId = _modbusService.AuthService.IsAuthenticated
                    ? _modbusService.AuthService.CurrentUser.Identity.User.Id
                    : 0;

                _diagnosticMessages = _sqliteAccessService.EventDiagMessages.GetAllByFirmWareAndUser(firmId, userId).ToList();

                _BitFlagCollection = new List<BitFlag>();

                FilterMessages();

                LoadDiagnosticUnit(_diagnosticMessages);
            });

            // Subscribing last means the handler never sees null register wrappers or an unloaded
            // message list.
            _modbusService.RegistersRequest += ModbusService_RegistersRequest;
        }

        /// <summary>
        /// Подготовка событий для отображения.
        /// </summary>
        private void FilterMessages()
        {
            // This collects message names rather than objects, so every message sharing a filtered
            // name is dropped.
            var filter = new List<string>();

            // INTERFACE_2
            if (_modbusService.GetRegisterByCode(RegisterCodeEnum.NumberInterface).CastValue<ulong>() == 1)
            {
                filter.AddRange(_diagnosticMessages.Where(p => p.Name.Contains("INTERFACE_2")).Select(x => x.Name).ToList());
            }

            var filterRes = _diagnosticMessages.Where(x => !filter.Contains(x.Name)).ToList();

            // Clearing and refilling keeps the same list instance that the request handler later
            // passes to LoadDiagnosticUnit.
            _diagnosticMessages.Clear();
            _diagnosticMessages.AddRange(filterRes);
        }

        private void GetRegistersDevice()
        {
            _flowmeterTimeRegister = new CastOfRegister<DateTime>(_modbusService.GetRegisterByCode(RegisterCodeEnum.FlowmeterTime));
            _statusErrorsRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode(RegisterCodeEnum.DiagnosisCritical));
            _statusWarningsRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode(RegisterCodeEnum.DiagnosisWarning));
            _solverStatusRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode(RegisterCodeEnum.SolverStatus));

            var mp = _modbusService.DeviceProperties.MeasuringPoints.First();
        }

        #endregion

        /// <summary>
        /// Загружает коллекицю <see cref="List{GroupUnits}"/>.
        /// </summary>
        /// <param name="diagnosticMessages">Коллекция диагностических сообщений <see cref="ICollection{EventDiagMessageModel}"/>.</param>
        private void LoadDiagnosticUnit(IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            // Only the first call builds the tree. Later calls just rewrite StatusFlag on the
            // existing units, so the tree's structure stays as first built.
            if (_CollectionDiagnosticUnit == null)
            {
                _CollectionDiagnosticUnit = GetGroupUnits(diagnosticMessages);
            }
            else
            {
                foreach (var unit in _CollectionDiagnosticUnit)
                {
                    foreach (var subGroupUnit in unit.Content)
                    {
                        foreach (var dataUnit in subGroupUnit.SubgroupContent)
                        {
                            dataUnit.StatusFlag = CheckFlagUnit(dataUnit.BitPosition, subGroupUnit.NameUnitGroup, dataUnit.TypeUnit).ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Загружает и взращает коллекцию <see cref="List{GroupUnits}"/.>
        /// </summary>
        /// <param name="diagnosticMessages">Колекция вымываемых диагностических сообщений<see cref="List{EventDiagMessageModel}"/>.</param>
        private List<GroupUnits> GetGroupUnits(IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            var listGroup = new List<GroupUnits>();

            foreach (var unitGroup in _unitGroupList)
            {
                // Every message is grouped under the same key, unitGroup, so q holds one
                // GroupUnits when there are any messages and none when the list is empty. Each
                // group always gets exactly two subgroups, Warning then Error, and either may have
                // an empty content list.
                var q = diagnosticMessages.GroupBy(x => unitGroup).Select(g => new GroupUnits()
                {
                    GroupName = unitGroup,
                    Content = new List<SubGroupUnit>()
                    {
                        new SubGroupUnit()
                        {
                            SubgroupName = Properties.Resources.Warning,
                            NameUnitGroup = unitGroup,
                            SubgroupContent =
                                diagnosticMessages.Where(x => x.EventDiagGroup.Description == unitGroup && x.EventSeverityId == 2)
                                    .Select(p => new DataUnit()
                                    {
                                        Description = p.Description,
                                        BitPosition = p.BitPosition,
                                        TypeUnit = p.EventSeverityId,
                                        StatusFlag = CheckFlagUnit(p.BitPosition, unitGroup, p.EventSeverityId).ToArray()
                                    }).ToList()
                        },
                        new SubGroupUnit()
                        {
                            SubgroupName = Properties.Resources.Error,
                            NameUnitGroup = unitGroup,
                            SubgroupContent = diagnosticMessages.Where(x => x.EventDiagGroup.Description == unitGroup && x.EventSeverityId == 3)
                                    .Select(p => new DataUnit()
                                    {
                                        Description = p.Description,
                                        BitPosition = p.BitPosition,
                                        TypeUnit = p.EventSeverityId,
                                        StatusFlag = CheckFlagUnit(p.BitPosition, unitGroup, p.EventSeverityId).ToArray()
                                    }).ToList()
                        }
                    }
                }).ToList();

                // A group is added only when q is non-empty, that is, when at least one diagnostic
                // message exists. Content always has two entries here.
                if (q.Count != 0 && q[0].Content.Count != 0)
                {
                    listGroup.AddRange(q);
                }
            }

            return listGroup;


        }

        /// <summary>
        /// Возвращает список флагов данных блоков.
        /// </summary>
        /// <param name="bitPosition">Битовая позиция события.</param>
        /// <param name="typeUnit">Вид данных блока.</param>
        /// <returns>Возвращает список <see cref="List{Boolean}"/>.</returns>
        private IEnumerable<bool> CheckFlagUnit(int bitPosition, string unitGroupName, int typeUnit)
        {
            // Yields one bool for severity 2 or 3 and nothing for any other severity, so
            // StatusFlag then becomes an empty array. For example, a warnings value of 0b1010
            // gives true for bit 1 and false for bit 2. If the register value is null, the lifted
            // comparison yields false. C# masks a ulong shift count to six bits, so bit 64 reads
            // the same as bit 0.
            switch (typeUnit)
            {
                case 2:
                    yield return ((_statusWarningsRegister.Value >> bitPosition) & 1) == 1;
                    break;

                case 3:
                    yield return ((_statusErrorsRegister.Value >> bitPosition) & 1) == 1;
                    break;
            }
                
        }

        private void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // The cached register values are refreshed before the flags are recomputed, so flags
            // and event describe the same reading.
            ConvertRegistersToValue();

            LoadDiagnosticUnit(_diagnosticMessages);

            // Without a device time, the flags are still refreshed but no event is raised.
            if (!_flowmeterTimeRegister.Value.HasValue)
                return;

            // Online the PC time is taken when the response is handled, while offline the
            // request timestamp is used. Other connection types raise no event.
            if (_modbusService.ConnectionType == ConnectionTypeEnum.OnLine)
            {
                DataReceived?.Invoke(this, new DiagnosticDataEventArgs(
                    GetWorkMode(),
                    GetDeviceInformationStatus(),
                    _flowmeterTimeRegister.Value.Value,
                    DateTime.Now,
                    CalcDiffTime(_flowmeterTimeRegister.Value.Value, DateTime.Now)));
            }
            else if (_modbusService.ConnectionType == ConnectionTypeEnum.OffLine)
            {
                DataReceived?.Invoke(this, new DiagnosticDataEventArgs(
                    GetWorkMode(),
                    GetDeviceInformationStatus(),
                    _flowmeterTimeRegister.Value.Value,
                    e.TimeRequest,
                    CalcDiffTime(_flowmeterTimeRegister.Value.Value, e.TimeRequest)));
            }
        }

        private void ConvertRegistersToValue()
        {
            _flowmeterTimeRegister.UpdateValue();
            _statusErrorsRegister.UpdateValue();
            _statusWarningsRegister.UpdateValue();
            _solverStatusRegister.UpdateValue();
        }

        /// <summary>
        /// Returns the PC time minus the device time, in seconds. Device 12:00:00 against PC
        /// 12:00:05 gives 5.0, and the result is negative when the device clock is ahead.
        /// </summary>
        private static double CalcDiffTime(DateTime deviceTime, DateTime pcTime)
        {
            var time = pcTime.Subtract(deviceTime);
            return time.TotalSeconds;
        }

        /// <summary>
        /// The flags are tested in priority order: Filter, then Corrector, then Test. A value of
        /// 0x6 has Corrector and Test set and gives Calibration. 0x7 gives Maintenance. A null
        /// value or no flag set gives Operating.
        /// </summary>
        private OperationModeEnum GetWorkMode()
        {
            if (!_solverStatusRegister.Value.HasValue)
                return OperationModeEnum.Operating;

            // Флаг Filter
            if ((_solverStatusRegister.Value & 0x00000001) != 0)
                return OperationModeEnum.Maintenance;

            // Флаг Corrector.
            if ((_solverStatusRegister.Value & 0x00000002) != 0)
                return OperationModeEnum.Calibration;

            // Флаг Test.
            if ((_solverStatusRegister.Value & 0x00000004) != 0)
                return OperationModeEnum.Emulation;

            return OperationModeEnum.Operating;
        }

        private DeviceInformationStatus GetDeviceInformationStatus()
        {
            // A null register compares as false here, so it counts as no error. Any error bit
            // takes precedence over warnings, and Undefined means neither register has a bit set.
            if (_statusErrorsRegister.Value > 0x0000000000000000)
                return DeviceInformationStatus.Critical;

            if (_statusWarningsRegister.Value > 0x0000000000000000)
                return DeviceInformationStatus.Warning;

            return DeviceInformationStatus.Undefined;
        }

        #endregion
    }
}
