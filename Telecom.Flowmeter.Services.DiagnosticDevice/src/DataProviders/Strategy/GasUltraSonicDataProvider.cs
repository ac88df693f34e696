/*
 * Builds and refreshes the diagnostic status of a gas ultrasonic flowmeter from Modbus registers
 * and diagnostic messages stored in SQLite. LoadBitFlagAsync wraps the status registers, loads the
 * messages for the connected firmware and user, and drops those for paths the device lacks. When
 * the register read by the NumberInterface code equals 1, it also drops the INTERFACE_2 messages,
 * then groups the rest into warning and error units with bit flags. After loading it subscribes to
 * RegistersRequest, and each request refreshes the registers, recomputes the flags in place, and
 * raises DataReceived with work mode, status and clock offset. Dispose unsubscribes and drops the
 * service references.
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
using DataUnit = Telecom.Flowmeter.Design.BitStatus.Models.DataUnit;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders.Strategy
{

    public class GasUltraSonicDataProvider : IDiagnosticDataProvider, IDisposable
    {
        /// <summary>
        /// Group names, in the order their groups appear in CollectionDiagnosticUnit; each is also
        /// matched against a message's EventDiagGroup.Description.
        /// </summary>
        private readonly string[] _unitGroupList =
        {
            Resources.SystemName, Resources.MeasurerName, Resources.InterfacesName,
            Resources.PathName, Resources.ArchivesName, Resources.EventlogsName,
        };

        // initial
        private IModbus               _modbusService;
        private ISqliteAccessService _sqliteAccessService;

        // class property
        private CastOfRegister<DateTime> _flowmeterTimeRegister;
        private CastOfRegister<ulong>    _statusErrorsRegister;
        private CastOfRegister<ulong>    _statusWarningsRegister;
        private CastOfRegister<ulong>    _solverStatusRegister;
        private List<CastOfRegister<uint>> _statusPathRegister;
        private List<EventDiagMessageModel> _diagnosticMessages;
        /// <summary>
        /// Path count of the first measuring point, read once in the constructor; it caps how many
        /// path flags CheckFlagUnit yields.
        /// </summary>
        private readonly int _numberPath;
        private List<BitFlag>   _BitFlagCollection;
        private List<GroupUnits> _CollectionDiagnosticUnit;

        public IReadOnlyList<BitFlag>   BitFlagCollection => _BitFlagCollection;
        public IReadOnlyList<GroupUnits> CollectionDiagnosticUnit => _CollectionDiagnosticUnit;
        public event EventHandler<DiagnosticDataEventArgs> DataReceived;


        public GasUltraSonicDataProvider(IModbus modbusService, ISqliteAccessService sqliteAccessService)
        {
            _modbusService        = modbusService;
            _sqliteAccessService = sqliteAccessService;
            // First() throws if the device reports no measuring points, so construction fails in
            // that case.
            _numberPath = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath;
        }

        #region IDisposable Support

        private bool _disposedValue = false; // To detect redundant calls
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // Only an explicit Dispose detaches the handler; the service references are
                // cleared on either path, so no method that uses them may run afterwards.
                if (disposing)
                    _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
                
                _modbusService = null;
                _sqliteAccessService = null;
                
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Loads the diagnostic data of the device
        /// </summary>
        public async Task LoadBitFlagAsync()
        {
            // Loading runs on the thread pool, and the subscription below comes after the await so
            // the handler cannot fire before the register wrappers and units exist.
            await Task.Run(() =>
            {
                GetRegistersDevice();
                // Get event of device from BD
                int FirmWareId = _modbusService.ConnectedDevice.Device.FirmWare.Id;
                // An unauthenticated session queries messages with user id 0.
                int UserId = _modbusService.AuthService.IsAuthenticated ? _modbusService.AuthService.CurrentUser.Identity.User.Id : 0;
                _diagnosticMessages = _sqliteAccessService.EventDiagMessages.GetAllByFirmWareAndUser(FirmWareId, UserId).ToList();
                // The flag collection is reset to an empty list here and nothing in this class
                // fills it.
                _BitFlagCollection = new List<BitFlag>();
                FilterMessages();
                LoadDiagnosticUnit(_diagnosticMessages);
            });

            _modbusService.RegistersRequest += ModbusService_RegistersRequest;
        }

        private void FilterMessages()
        {
            int NumberPath = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath;
            // Example: with NumberPath 4, Range(5, 4) gives 5..8, so PATH_5_WARNING through
            // PATH_8_WARNING are removed. A NumberPath above 8 gives a negative count, which
            // Enumerable.Range rejects with an exception.
            List<string> filter = Enumerable.Range(NumberPath + 1, 8 - NumberPath).Select(x => $"PATH_{x}_WARNING").ToList();
            filter.AddRange(Enumerable.Range(NumberPath + 1, 8 - NumberPath).Select(x => $"PATH_{x}_FAILURE").ToList());
            ushort? VerificationMode = _modbusService.GetRegisterByCode(RegisterCodeEnum.NumberInterface).CastValue<ushort>();
            // If the register value is null the comparison yields null, not 0, so the INTERFACE_2
            // messages are kept.
            if (VerificationMode?.CompareTo(1) == 0)
            {
                // This is a substring match on the message name, not an exact one.
                filter.AddRange(_diagnosticMessages.Where(p => p.Name.Contains($"INTERFACE_2")).Select(x => x.Name).ToList());
            }
            List<EventDiagMessageModel> message = _diagnosticMessages.Where(x => !filter.Contains(x.Name)).ToList();
            // The list is refilled rather than replaced, so the same list instance is kept and
            // later passed to LoadDiagnosticUnit on every request.
            _diagnosticMessages.Clear();
            _diagnosticMessages.AddRange(message);
        }

        private void GetRegistersDevice()
        {
            // The wrappers are created once per load; their values are only read from the
            // registers when UpdateValue runs in the request handler.
            _flowmeterTimeRegister  = new CastOfRegister<DateTime>(_modbusService.GetRegisterByCode(RegisterCodeEnum.FlowmeterTime));
            _statusErrorsRegister   = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode(RegisterCodeEnum.DiagnosisCritical));
            _statusWarningsRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode(RegisterCodeEnum.DiagnosisWarning));
            _solverStatusRegister = new CastOfRegister<ulong>(_modbusService.GetRegisterByCode(RegisterCodeEnum.SolverStatus));

            var measurePoint =  _modbusService.DeviceProperties.MeasuringPoints.First();
            _statusPathRegister = new List<CastOfRegister<uint>>();
            // Paths[i] is indexed up to NumberPath, and paths without a status register are
            // skipped, so this list can be shorter than the path count and its indices then no
            // longer match path numbers.
            for (int i = 0; i < measurePoint.NumberPath; i++)
            {
                var regis =
                    _modbusService.GetRegisterByCode(RegisterCodeEnum.PathStatus, measurePoint.Paths[i].Code);
                if (regis != null)
                    _statusPathRegister.Add(new CastOfRegister<uint>(regis));
            }
        }

        private void LoadDiagnosticUnit(IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            // Only the first call builds the group structure. Later calls, including a second
            // LoadBitFlagAsync, keep it and just recompute StatusFlag, so changes in the message
            // list after that do not add or remove units.
            if (_CollectionDiagnosticUnit == null)
            {
                _CollectionDiagnosticUnit = GetGroupUnits(diagnosticMessages);
                return;
            }

            foreach (var unitGroup in _CollectionDiagnosticUnit)
            {
                foreach (var subgroup in unitGroup.Content)
                {
                    foreach (var unit in subgroup.SubgroupContent)
                    {
                        // NameUnitGroup tells CheckFlagUnit whether to read the path registers or
                        // the warning and error registers.
                        unit.StatusFlag = CheckFlagUnit(unit.BitPosition, subgroup.NameUnitGroup, unit.TypeUnit).ToArray();
                    }
                }
            }
        }

        private List<GroupUnits> GetGroupUnits(IReadOnlyCollection<EventDiagMessageModel> diagnosticMessages)
        {
            List<GroupUnits> CollectionDiagnosticUnit = new List<GroupUnits>();
            foreach (string unitGroup in _unitGroupList)
            {
                // The key is the constant group name, so this yields one group when there are any
                // messages and none when the list is empty; the messages for the group are picked
                // by the Where clauses below.
                var group = diagnosticMessages
                    .GroupBy(x => unitGroup)
                    .Select(g => new GroupUnits
                    {
                        GroupName = unitGroup,
                        Content = new List<SubGroupUnit>
                        {
                            new SubGroupUnit
                            {
                                // Severity 2 units go under Warning and severity 3 under Error;
                                // messages of any other severity appear in neither subgroup.
                                SubgroupName    = Resources.Warning,
                                NameUnitGroup   = unitGroup,
                                SubgroupContent = diagnosticMessages
                                    .Where(x => x.EventDiagGroup.Description == unitGroup && x.EventSeverityId == 2)
                                    .Select(p => new DataUnit
                                    {
                                        Description = p.Description,
                                        BitPosition = p.BitPosition,
                                        TypeUnit    = p.EventSeverityId,
                                        StatusFlag  = CheckFlagUnit(p.BitPosition,unitGroup, p.EventSeverityId).ToArray()
                                    }).ToList()
                            },
                            new SubGroupUnit
                            {
                                SubgroupName = Resources.Error,
                                NameUnitGroup = unitGroup,
                                SubgroupContent = diagnosticMessages
                                    .Where(x => x.EventDiagGroup.Description == unitGroup &&
                                                (x.EventSeverityId == 3 ))
                                    .Select(p => new DataUnit
                                    {
                                        Description = p.Description,
                                        BitPosition = p.BitPosition,
                                        TypeUnit    = p.EventSeverityId,
                                        StatusFlag  = CheckFlagUnit(p.BitPosition, unitGroup, p.EventSeverityId).ToArray()
                                    }).ToList()
                            }
                        }
                    }).ToList();

                // Content is built with two subgroups, so a group is added whenever any messages
                // exist, even if both of its subgroups came out empty.
                if(group.Count != 0 && group[0].Content.Count!=0)
                    CollectionDiagnosticUnit.AddRange(group);
            }

            return CollectionDiagnosticUnit;
        }

        /// <summary>
        /// This is lazy and reads the register values only when it is enumerated by ToArray. Path
        /// units get one flag per path register found, in path order. Other units get one flag, or none if the
        /// severity is neither 2 nor 3.
        /// </summary>
        private IEnumerable<bool> CheckFlagUnit(int bitPosition, string unitGroupName, int typeUnit)
        {
            uint? res;
            if (unitGroupName == Resources.PathName)
            {
                // Bounded by both the path count and the registers actually found, giving one flag
                // per found path register.
                for (int i = 0; i < _numberPath && i < _statusPathRegister.Count; i++)
                {
                    // A null register value makes res null, which yields false. Example: value
                    // 0b1010 with bitPosition 1 gives (0b1010 >> 1) & 1 = 1, so true.
                    res = (_statusPathRegister[i].Value >> bitPosition) & 1;
                    yield return res == 1;
                }
            }
            else
            {
                ulong? re;
                switch (typeUnit)
                {
                    case 2: // warnings
                        // Same bit test on the 64-bit warning word; a null value yields false.
                        re = (_statusWarningsRegister.Value >> bitPosition) & 1;
                        yield return re == 1;
                        break;
                    case 3: // faults
                        re = (_statusErrorsRegister.Value >> bitPosition) & 1;
                        yield return re == 1;
                        break;
                }
             }
        }
        
        private void ModbusService_RegistersRequest(Modbus.Models.RegistersRequestModel e)
        {
            // Registers must be refreshed before the flags are recomputed, since CheckFlagUnit
            // reads the wrapper values.
            ConvertRegistersToValue();
            LoadDiagnosticUnit(_diagnosticMessages);

            // With no readable device time the flags are still updated but no event is raised.
            if (!_flowmeterTimeRegister.Value.HasValue)
                return;

            // An online poll uses the PC time at handling. An offline poll uses the time stamped on the
            // request. Any other connection type raises no event.
            if (_modbusService.ConnectionType == ConnectionTypeEnum.OnLine)
            {
                // DateTime.Now is read separately for the event time and for the difference, so
                // the two can differ slightly.
                DataReceived?.Invoke(this,
                    new DiagnosticDataEventArgs(GetWorkMode(),
                    GetDeviceInformationStatus(),
                    _flowmeterTimeRegister.Value.Value,
                    DateTime.Now,
                    CalcDiffTime(_flowmeterTimeRegister.Value.Value, DateTime.Now)));

                return;
            }

            if (_modbusService.ConnectionType == ConnectionTypeEnum.OffLine)
            {
                DataReceived?.Invoke(this,
                    new DiagnosticDataEventArgs(GetWorkMode(),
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
            // Every found path register is refreshed as well, matching the list that CheckFlagUnit
            // walks.
            _statusPathRegister.ForEach(e=> e.UpdateValue());
        }

        /// <summary>
        /// Get the difference in seconds between the PC time and the flowmeter time
        /// </summary>
        private static double CalcDiffTime(DateTime deviceTime, DateTime pcTime)
        {
            // Positive when the PC is ahead of the device. Example: device 12:00:00 and PC
            // 12:00:05 give 5.
            return (pcTime.Subtract(deviceTime)).TotalSeconds;
        }

        private OperationModeEnum GetWorkMode()
        {
            // An unreadable solver status counts as normal operation.
            if (!_solverStatusRegister.Value.HasValue)
                return OperationModeEnum.Operating;

            // Bits are checked in order, so the lowest set bit wins. Example: a value of 6 has
            // bits 1 and 2 set and returns Calibration.
            if ((_solverStatusRegister.Value & 0x1) != 0)
                return OperationModeEnum.Maintenance;

            if ((_solverStatusRegister.Value & 0x2) != 0)
                return OperationModeEnum.Calibration;

            if ((_solverStatusRegister.Value & 0x4) != 0)
                return OperationModeEnum.Emulation;

            return OperationModeEnum.Operating;
            
        }
         private DeviceInformationStatus GetDeviceInformationStatus()
        {
            // Errors take precedence over warnings; a null value compares as false, so an unread
            // register falls through to the next check.
            if (_statusErrorsRegister.Value > 0)
                return DeviceInformationStatus.Critical;

            if (_statusWarningsRegister.Value > 0)
                return DeviceInformationStatus.Warning;

            return DeviceInformationStatus.Undefined;
        }
    }

}
