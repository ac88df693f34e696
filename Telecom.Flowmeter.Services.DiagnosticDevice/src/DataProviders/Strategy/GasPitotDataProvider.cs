/*
 * Turns a gas Pitot flowmeter's Modbus status registers into diagnostic data for a display.
 * LoadBitFlagAsync must run first: on a worker thread it binds the status registers and loads this
 * firmware and user's diagnostic messages from SQLite. It then drops messages for paths and
 * interfaces the device does not have and builds a Group → Subgroup → DataUnit tree whose flags
 * are read from register bits. Only then does it subscribe to RegistersRequest, where each request
 * refreshes the register values and the flags and raises DataReceived with the work mode, the
 * overall status and the clock drift. Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BitStatus;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;
using Telecom.Flowmeter.Services.DiagnosticDevice.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders.Strategy
{
    /// <summary>
    /// Field state is shared between the loading worker thread and the RegistersRequest handler,
    /// and the subscription is made only after loading finishes.
    /// </summary>
    internal class GasPitotDataProvider : IDiagnosticDataProvider, IDisposable
    {
        //--------------------------------------------------------------------------------------------------------------
        #region private

        private IModbus _modbusService;
        private ISqliteAccessService _sqliteAccessService;
        private CastOfRegister<DateTime> _flowmeterTimeRegister;
        private CastOfRegister<ulong> _statusErrorsRegister;
        private CastOfRegister<ulong> _statusWarningsRegister;
        private CastOfRegister<ulong> _solverStatusRegister;
        /// <summary>
        /// Holds one entry per path whose register was found, so it can be shorter than NumberPath.
        /// </summary>
        private List<CastOfRegister<uint>> _statusPathRegister;
        /// <summary>
        /// Filtered in place by FilterMessages, then reused on every refresh.
        /// </summary>
        private List<EventDiagMessageModel> _diagnosticMessages;
        /// <summary>
        /// Caps the number of path flags that CheckFlagUnit produces.
        /// </summary>
        private readonly int _numberPath;
        private List<BitFlag> _BitFlagCollection;
        private List<GroupUnits> _CollectionDiagnosticUnit;

        #endregion

        //--------------------------------------------------------------------------------------------------------------
        #region constructor

        public GasPitotDataProvider(IModbus modbusService, ISqliteAccessService sqliteAccessService)
        {
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;
            // First() throws if the device reports no measuring point; only the first point's path
            // count is used.
            _numberPath = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath;
        }

        #endregion

        //--------------------------------------------------------------------------------------------------------------
        #region public  methods

        public event EventHandler<DiagnosticDataEventArgs> DataReceived;

        public IReadOnlyList<BitFlag> BitFlagCollection => _BitFlagCollection;

        /// <summary>
        /// Null until LoadBitFlagAsync has built the tree.
        /// </summary>
        public IReadOnlyList<GroupUnits> CollectionDiagnosticUnit => _CollectionDiagnosticUnit;

        /// <summary>
        /// Fixes both which groups are built and their order in the tree.
        /// </summary>
        private readonly string[] _unitGroupList =
        {
            Resources.SystemName,
            Resources.InterfacesName,
            Resources.ArchivesName,
            Resources.EventlogsName
        };

        public async Task LoadBitFlagAsync()
        {
            await Task.Run(() =>
            {
                // Registers must be bound before FilterMessages and LoadDiagnosticUnit, which read
                // them.
                GetRegistersDevice();
                var firmWare = _modbusService.ConnectedDevice.Device.FirmWare.Id;
                // When no user is authenticated, messages are fetched for user id 0.
                var user = _modbusService.AuthService.IsAuthenticated ? _modbusService.AuthService.CurrentUser.Identity.User.Id : 0;
                _diagnosticMessages =
                    _sqliteAccessService.EventDiagMessages.GetAllByFirmWareAndUser(firmWare, user).ToList();
                _BitFlagCollection = new List<BitFlag>();
                FilterMessages();
                LoadDiagnosticUnit(_diagnosticMessages);
            });
            // Subscribing after the await means the handler never sees unset register fields.
            _modbusService.RegistersRequest += ModbusService_RegistersRequest;
        }

        //--------------------------------------------------------------------------------------------------------------
        #endregion

        //--------------------------------------------------------------------------------------------------------------
        #region private method

        private void FilterMessages()
        {
            var numberPath = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath;

            // Removes messages for paths the device lacks. For example, with numberPath = 4 the
            // range is 5..8, removing PATH_5_WARNING through PATH_8_WARNING. numberPath must be at
            // most 8, because a negative count makes Enumerable.Range throw.
            var filter = Enumerable.Range(numberPath + 1, 8 - numberPath)
                .Select(x => $"PATH_{x}_WARNING")
                .ToList();

            filter.AddRange(Enumerable.Range(numberPath + 1, 8 - numberPath)
                .Select(x => $"PATH_{x}_FAILURE").ToList());


            // When this register casts to 1, every message whose name contains INTERFACE_2 is
            // filtered out as well.
            if (_modbusService.GetRegisterByCode((RegisterCodeEnum)331)
                .CastValue<ulong>() == 1)
                filter.AddRange(_diagnosticMessages
                    .Where(p => p.Name.Contains("INTERFACE_2"))
                    .Select(x => x.Name)
                    .ToList());

            var filteredMessages =
                _diagnosticMessages.Where(x => !filter.Contains(x.Name)).ToList();
            // The list is refilled in place rather than replaced, so the same instance stays in
            // the field.
            _diagnosticMessages.Clear();
            _diagnosticMessages.AddRange(filteredMessages);
        }

        private void GetRegistersDevice()
        {
            _flowmeterTimeRegister = new CastOfRegister<DateTime>(_modbusService.GetRegisterByCode((RegisterCodeEnum)330));
            _statusErrorsRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode((RegisterCodeEnum)407));
            _statusWarningsRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode((RegisterCodeEnum)406));
            _solverStatusRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode((RegisterCodeEnum)402));
            var paths = _modbusService.DeviceProperties.MeasuringPoints.First();
            _statusPathRegister = new List<CastOfRegister<uint>>();
            for (var i = 0; i < paths.NumberPath; i++)
            {
                var register = _modbusService.GetRegisterByCode((RegisterCodeEnum)391, paths.Paths[i].Code);
                if (register != null) _statusPathRegister.Add(new CastOfRegister<uint>(register));
            }
        }

        private void LoadDiagnosticUnit(IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            // The tree is built once, on the first call. Later calls keep the same message set and
            // units and only recompute each unit's StatusFlag from the current register values.
            if (_CollectionDiagnosticUnit == null)
            {
                _CollectionDiagnosticUnit = GetGroupUnits(diagnosticMessages);
                return;
            }

            foreach (var group in _CollectionDiagnosticUnit)
            foreach (var subGroupUnit in group.Content)
            foreach (var dataUnit in subGroupUnit.SubgroupContent)
                dataUnit.StatusFlag = CheckFlagUnit(dataUnit.BitPosition, subGroupUnit.NameUnitGroup, dataUnit.TypeUnit)
                    .ToArray();
        }

        private List<GroupUnits> GetGroupUnits(IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            var result = new List<GroupUnits>();
            foreach (var unitGroup in _unitGroupList)
            {
                // GroupBy with a constant key yields one group when there are messages and none
                // when the collection is empty. Since Content always holds two subgroups, the
                // check below in effect skips groups only when there are no messages. Subgroups
                // may still be empty.
                var group = diagnosticMessages.GroupBy(x => unitGroup).Select(g => new GroupUnits
                {
                    GroupName = unitGroup,
                    Content = new List<SubGroupUnit>
                    {
                        GetSubGroupUnit(Resources.Warning, unitGroup, diagnosticMessages),
                        GetSubGroupUnit(Resources.Error, unitGroup, diagnosticMessages)
                    }
                }).ToList();

                if (group.Count != 0 && group[0].Content.Count != 0) result.AddRange(group);
            }

            return result;
        }

        private SubGroupUnit GetSubGroupUnit(string subgroupName, string unitGroup,
            IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            // Matches messages by the description of their diagnostic group. Severity 3 goes into
            // the Error subgroup and severity 2 into any other subgroup name, including Warning.
            return new SubGroupUnit
            {
                SubgroupName = subgroupName,
                NameUnitGroup = unitGroup,
                SubgroupContent = diagnosticMessages.Where(x =>
                        x.EventDiagGroup.Description == unitGroup &&
                        x.EventSeverityId == (subgroupName == Resources.Error ? 3 : 2))
                    .Select(p => GetDataUnit(p, unitGroup)).ToList()
            };
        }

        private DataUnit GetDataUnit(EventDiagMessageModel source, string unitGroup)
        {
            return new DataUnit
            {
                Description = source.Description,
                BitPosition = source.BitPosition,
                TypeUnit = source.EventSeverityId,
                StatusFlag = CheckFlagUnit(source.BitPosition, unitGroup, source.EventSeverityId).ToArray()
            };
        }

        /// <summary>
        /// For the path group this yields one flag per path register found, and for other groups a
        /// single flag. A severity other than 2 or 3 yields nothing, which leaves an empty
        /// StatusFlag array.
        /// </summary>
        private IEnumerable<bool> CheckFlagUnit(int bitPosition, string unitGroupName, int typeUnit)
        {
            if (unitGroupName == Resources.PathName)
                for (var i = 0; i < _numberPath && i < _statusPathRegister.Count; i++)
                {
                    // Bit test example: with bitPosition 2 and a path register value of 5 (binary
                    // 101), (5 >> 2) & 1 = 1, so the flag is true.
                    var bit = (_statusPathRegister[i].Value >> bitPosition) & 1u;
                    yield return bit == 1;
                }
            else
                switch (typeUnit)
                {
                    case 3:
                        // Value is nullable, so the lifted shift and mask give null for an unread
                        // register, and null == 1 yields false.
                        var statusErr = (_statusErrorsRegister.Value >> bitPosition) & 1ul;
                        yield return statusErr == 1;
                        break;
                    case 2:
                        var statusWarn = (_statusWarningsRegister.Value >> bitPosition) & 1ul;
                        yield return statusWarn == 1;
                        break;
                    default:
                        yield break;
                }
        }

        private void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Values are refreshed before the flags are recomputed, so the flags and the event
            // below come from the same register snapshot.
            ConvertRegistersToValue();
            LoadDiagnosticUnit(_diagnosticMessages);
            // Without a device time no drift can be computed, so no event is raised. The flags are
            // still updated.
            if (!_flowmeterTimeRegister.Value.HasValue) return;
            // Online the PC time is taken when the handler runs, while offline (playback) uses the
            // request's own timestamp. Any other connection type raises no event.
            if (_modbusService.ConnectionType == ConnectionTypeEnum.OnLine)
                DataReceived?.Invoke(this,
                    new DiagnosticDataEventArgs(
                        GetWorkMode(),
                        GetDeviceInformationStatus(),
                        _flowmeterTimeRegister.Value.Value,
                        DateTime.Now,
                        CalcDiffTime(_flowmeterTimeRegister.Value.Value, DateTime.Now)));
            else if (_modbusService.ConnectionType == ConnectionTypeEnum.OffLine)
                DataReceived?.Invoke(this,
                    new DiagnosticDataEventArgs(
                        GetWorkMode(),
                        GetDeviceInformationStatus(),
                        _flowmeterTimeRegister.Value.Value,
                        e.TimeRequest,
                        CalcDiffTime(_flowmeterTimeRegister.Value.Value, e.TimeRequest)));
        }

        private void ConvertRegistersToValue()
        {
            _flowmeterTimeRegister.UpdateValue();
            _statusErrorsRegister.UpdateValue();
            _statusWarningsRegister.UpdateValue();
            _solverStatusRegister.UpdateValue();
            // Updates each path register that was found. Missing paths were never added.
            _statusPathRegister.ForEach(e => e.UpdateValue());
        }

        private static double CalcDiffTime(DateTime deviceTime, DateTime pcTime)
        {
            // Positive when the PC clock is ahead. For example, device 12:00:00 and PC 12:00:05
            // give 5.0 seconds.
            var result = pcTime.Subtract(deviceTime).TotalSeconds;
            return result;
        }

        private OperationModeEnum GetWorkMode()
        {
            // An unread solver status counts as Operating.
            if (_solverStatusRegister.Value == null)
                return OperationModeEnum.Operating;
            // Bits are checked from lowest to highest, so the lowest set bit wins. A value of 6
            // (bits 1 and 2) gives Calibration, not Emulation.
            if ((_solverStatusRegister.Value & 1ul) != 0)
                return OperationModeEnum.Maintenance;
            if ((_solverStatusRegister.Value & 2ul) != 0)
                return OperationModeEnum.Calibration;
            if ((_solverStatusRegister.Value & 4ul) != 0)
                return OperationModeEnum.Emulation;
            return OperationModeEnum.Operating;
        }

        private DeviceInformationStatus GetDeviceInformationStatus()
        {
            // Errors take precedence over warnings. A null value compares as not greater than 0,
            // so unread registers fall through to Undefined.
            if (_statusErrorsRegister.Value > 0)
                return DeviceInformationStatus.Critical;
            if (_statusWarningsRegister.Value > 0)
                return DeviceInformationStatus.Warning;
            return DeviceInformationStatus.Undefined;
        }

        #endregion

        //--------------------------------------------------------------------------------------------------------------
        #region IDisposable Support
        #region private

        private bool _disposedValue;

        #endregion

        /// <summary>
        /// Only explicit disposal unsubscribes from the Modbus service. Service references are
        /// cleared in both cases, and repeated calls do nothing after the first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
                }

                _modbusService = null;
                _sqliteAccessService = null;
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this call only matters for derived types that add
            // one.
            GC.SuppressFinalize(this);
        }

        #endregion
        //--------------------------------------------------------------------------------------------------------------
    }
}
