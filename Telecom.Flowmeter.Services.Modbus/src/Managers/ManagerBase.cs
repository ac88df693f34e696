/*
 * Serves as the shared base for Modbus device managers: it reads holding registers into
 * RegisterModel objects, writes values back with per-user permission checks and session logging,
 * and uploads firmware hex files through custom file-record messages. Every device call goes
 * through the NModbus master and slave address held by ConnectionSettingModel. Most methods need
 * ConnectedDevice, which GetDeviceComplexAsync builds after loading the register map from SQLite
 * and reading its current values. Register objects are changed in place, since each read or write
 * stores bytes in Value, so callers see the results through the same instances. Most failures are
 * logged and returned inside Promise or PromiseResult rather than thrown.
 */
using NLog;
using NModbus;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Security;
using Telecom.Flowmeter.Services.Modbus.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Telecom.Flowmeter.Services.Modbus.Message;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    /// <summary>
    ///     Базовый класс для работы с обшими функциями устройств
    /// </summary>
    internal abstract class ManagerBase
    {
        /// <summary>
        ///     Регистры даты и времени
        /// </summary>
        private RegisterModel _timeRegister;

        /// <summary>
        ///     Свойства устройства
        /// </summary>
        private DevicePropertyModel _DeviceProperties;

        /// <summary>
        ///     Протокол подключения
        /// </summary>
        protected IConnectionSetting ConnectionSettingModel { get; private set; }

        /// <summary>
        ///     Свойства устройства
        /// </summary>
        public DevicePropertyModel DeviceProperties => _DeviceProperties ?? (_DeviceProperties = GetDeviceProperties());

        /// <summary>
        ///     Сервис аутентификации
        /// </summary>
        protected IAuthentication AuthenticationService { get; private set; }

        /// <summary>
        ///     Интерфейс для доступа к данным SQLite
        /// </summary>
        protected ISqliteAccessService SqliteAccessService { get; private set; }

        /// <summary>
        ///     Сессия работы с устройством
        /// </summary>
        public SessionManager Session { get; private set; }

        /// <summary>
        ///     Проверка конктрольной суммы
        /// </summary>
        protected ICalculateCrc Crc { get; set; }


        /// <summary>
        ///     Подключенное устройство
        /// </summary>
        public DeviceComplexModel ConnectedDevice { get; protected set; }

        /// <summary>
        ///     Тип устройства
        /// </summary>
        public DeviceTypeModel DeviceType { get; private set; }

        /// <summary>
        ///     Логгер
        /// </summary>
        public ILogger Logger { get; private set; }

        /// <summary>
        ///     Инициализация класса управления устройством
        /// </summary>
        /// <param name="deviceType">Тип устройтва</param>
        /// <param name="connectionSettingModel">Настройки подключения</param>
        /// <param name="sqliteAccessService">Настройки доступа к SQLite</param>
        /// <param name="authenticationService">Сервис аутентификации</param>
        /// <param name="logger">Логгер</param>
        public ManagerBase(DeviceTypeModel deviceType, IConnectionSetting connectionSettingModel,
            ISqliteAccessService sqliteAccessService, IAuthentication authenticationService, ILogger logger)
        {
            // The constructor stores the injected services and creates the SessionManager over the
            // same SQLite service and logger. ConnectedDevice is not set here, so
            // GetRegisterByCode and DeviceProperties throw until GetDeviceComplexAsync or a
            // derived class assigns it. If DeviceProperties throws, the exception leaves the ??
            // assignment before it completes, so the cache stays null and the next access tries
            // again.
            Logger = logger;
            DeviceType = deviceType;

            AuthenticationService = authenticationService;
            ConnectionSettingModel = connectionSettingModel;
            SqliteAccessService = sqliteAccessService;

            // Write methods record their changes through this Session. Logoff ends it, while
            // Dispose leaves it in place.
            Session = new SessionManager(SqliteAccessService, Logger);
        }

        /// <summary>
        /// Left to each derived manager, because the base class has no login logic of its own.
        /// </summary>
        public abstract Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare,
            IdentityModel identity);

        /// <summary>
        /// Left to each derived manager, like Authorization.
        /// </summary>
        public abstract bool ChangePassword(string login, string password);

        /// <summary>
        ///     Получение свойств работы устройства
        /// </summary>
        /// <returns>DevicePropertyModel</returns>
        /// <exception cref="Exception">Выбрасывает исключения чтения регистров</exception>
        protected virtual DevicePropertyModel GetDeviceProperties()
        {
            // These defaults are used whenever the matching register is missing from the connected
            // device's map: board type 0, path count 1, board version 1 and head-type value 1.
            ushort boardType =
                0;
            ushort numberPath = 1;
            ushort boardVersion = 1, crossHardVersion = 1;

            // GetRegisterByCode throws when ConnectedDevice is null, so this method can only run
            // once the register map has been loaded.
            var headTypeRegister = GetRegisterByCode(RegisterCodeEnum.HeadType);
            var boardTypeRegister = GetRegisterByCode(RegisterCodeEnum.InterfaceBoard);
            var numberPathRegister = GetRegisterByCode(RegisterCodeEnum.NumberPaths);
            var boardVersionRegister = GetRegisterByCode(RegisterCodeEnum.BoardVersion);

            if (headTypeRegister != null)
            {
                // ReadHoldingRegister catches its own errors and its result is ignored here. A
                // failed read therefore leaves Value as the grouped read in GetDeviceComplexAsync
                // set it, and the conversion uses that older value.
                ReadHoldingRegister(headTypeRegister);
                crossHardVersion = headTypeRegister.Value.Convert<ushort>();
            }

            if (boardTypeRegister != null)
            {
                ReadHoldingRegister(boardTypeRegister);
                boardType = boardTypeRegister.Value.Convert<ushort>();
            }

            if (numberPathRegister != null)
            {
                ReadHoldingRegister(numberPathRegister);
                numberPath = numberPathRegister.Value.Convert<ushort>();
            }

            if (boardVersionRegister != null)
            {
                ReadHoldingRegister(boardVersionRegister);
                boardVersion = boardVersionRegister.Value.Convert<ushort>();
            }


            // The interface-board value becomes the head type. The path-count register goes into
            // the model unchanged. The head-type register value drives both the measuring-point
            // layout (through GetNumberPaths) and IsCross, so derived classes that override those
            // hooks read that same value.
            return new DevicePropertyModel(
                GetHeadType(boardType),
                GetConstructionType(),
                numberPath, GetMeasuringPoints(crossHardVersion))
            {
                IsCross = GetHasCross(crossHardVersion),
                BoardVersion = boardVersion
            };
        }

        /// <summary>
        /// Returns Solid unless a derived manager overrides it.
        /// </summary>
        protected virtual ConstructionTypeEnum GetConstructionType()
        {
            return ConstructionTypeEnum.Solid;
        }

        /// <summary>
        /// Casts the raw interface-board value straight to HeadTypeEnum. Torich is the fallback if
        /// the cast throws.
        /// </summary>
        private static HeadTypeEnum GetHeadType(ushort headType)
        {
            try
            {
                return (HeadTypeEnum)headType;
            }
            catch
            {
                return HeadTypeEnum.Torich;
            }
        }

        /// <summary>
        /// The base version ignores its argument and reports no cross. Derived managers decide from
        /// the head-type register value passed in by GetDeviceProperties.
        /// </summary>
        protected virtual bool GetHasCross(ushort numberPath)
        {
            return false;
        }

        /// <summary>
        ///     Get measuring point list
        /// </summary>
        /// <param name="readNumberPath">Number of paths for reading.</param>
        /// <returns>Array of point objects</returns>
        protected virtual IMeasurePoint[] GetMeasuringPoints(ushort readNumberPath)
        {
            // Builds a single measuring point numbered 1, with paths numbered from 1 up to the
            // count that GetNumberPaths maps the input to. For example, an input of 5 maps to 4,
            // giving paths 1 to 4. A mapped count of 0 gives an empty path array.
            var numberPath = GetNumberPaths(readNumberPath);
            return new IMeasurePoint[]
            {
                new MeasurePoint(number: 1,
                    paths: Enumerable.Range(start: 1, count: numberPath)
                        .Select(selector: a => new MeasuringPoints.Path(number: (ushort)a))
                        .ToArray())
            };
        }

        /// <summary>
        /// Maps raw codes to path counts: 1 gives 1; 2 and 4 give 2; 3 and 5 give 4; 6 gives 8. Any
        /// other value, including 0 or 7, is returned unchanged.
        /// </summary>
        protected virtual ushort GetNumberPaths(ushort readNumberPaths)
        {
            switch (readNumberPaths)
            {
                case 1:
                    return 1;
                case 2:
                case 4:
                    return 2;
                case 3:
                case 5:
                    return 4;
                case 6:
                    return 8;
                default:
                    return readNumberPaths;
            }
        }

        /// <summary>
        /// Produces the same numbering as GetMeasuringPoints, paths 1 through numberPaths, with a
        /// loop instead of LINQ. A count of 0 gives an empty array.
        /// </summary>
        private IPath[] GetPaths(ushort numberPaths)
        {
            var paths = new List<IPath>();
            for (ushort i = 1; i <= numberPaths; i++)
                paths.Add(item: new MeasuringPoints.Path(number: i));
            return paths.ToArray();
        }

        /// <summary>
        ///     Чтение Holding регистров из списка сгруппированных массивов.
        ///     <param name="registers"></param>
        /// </summary>
        /// <exception cref="SlaveException">Ошибка чтения регистров</exception>
        protected async Task ReadHoldingRegistersAsync(List<List<RegisterModel>> registers)
        {
            // Reads each pre-grouped batch with one request that runs from the first register's
            // address to the end of the last one. For example, registers at 100 (2 points) and 102
            // (1 point) give a count of 102 - 100 + 1 = 3: words 0–1 go to the first register and
            // word 2 to the second. Only ConnectionSettingModel is used, which lets
            // GetDeviceComplexAsync call this before ConnectedDevice exists.
            foreach (var groups in registers)
            {
                var firstRegister = groups.FirstOrDefault();
                var lastRegister = groups.Last();

                var countPointsRequest =
                    (ushort)(lastRegister.Address - firstRegister.Address + lastRegister.NumberOfPoint);

                // Errors are handled per group. An IOException is logged and the loop moves on to
                // the next group. A SlaveException with function code 131 is logged with the
                // group's first and last address and also skipped. Any other SlaveException is
                // rethrown, and every other exception is wrapped in a new SlaveException. Either
                // of these last two stops the remaining groups.
                try
                {
                    var response = await ConnectionSettingModel.ModbusMaster
                        .ReadHoldingRegistersAsync(ConnectionSettingModel.SlaveAddress, firstRegister.Address,
                            countPointsRequest);

                    // Each register takes its slice of the response: it skips words up to its
                    // offset from the group start, then takes NumberOfPoint words, converted to
                    // bytes for Value.
                    foreach (var register in groups)
                        register.Value =
                            response.Skip(register.Address - firstRegister.Address)
                                .Take(register.NumberOfPoint)
                                .Convert();
                }
                catch (IOException ex)
                {
                    Logger.Error<IOException>(ex);
                }
                catch (SlaveException ex)
                {
                    if (ex.FunctionCode != 131)
                        throw;

                    Logger.Error<SlaveException>(string.Format(Properties.Resources.ErrorReadingRegisters,
                        groups.FirstOrDefault().Address, groups.LastOrDefault().Address), ex);
                }
                catch (Exception ex)
                {
                    throw new SlaveException(Properties.Resources.ReadError, ex);
                }
            }
        }

        /// <summary>
        ///     Чтение регистра, при чтении с устройства пытается сопоставить адрес
        ///     регистра, если такого нет - пытается сопоставить в локально сетапируемых регистрах
        ///     Выбрасывает исключения
        /// </summary>
        /// <param name="registerProfile"></param>
        /// <param name="token"></param>
        /// <returns>Prommise FormatType "RegisterModel[]"</returns>
        public virtual async Task<PromiseResult<byte[]>> ReadSerialNumberAsync(RegisterProfileModel registerProfile,
            CancellationToken token)
        {
            // Reads the profile's address range directly, without consulting ConnectedDevice. A
            // null profile deliberately raises NullReferenceException so that it lands in the
            // matching catch. The token is only checked after the read has finished, because the
            // read itself does not receive it. A cancellation found at that point is returned
            // inside the result, not thrown.
            try
            {
                if (registerProfile == null)
                    throw new NullReferenceException();


                var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, registerProfile.Address,
                    registerProfile.NumberOfPoint);

                token.ThrowIfCancellationRequested();

                // A null response gives an empty PromiseResult rather than an error.
                return response != null
                    ? new PromiseResult<byte[]>(response.Convert())
                    : new PromiseResult<byte[]>();
            }
            catch (OperationCanceledException ex)
            {
                return new PromiseResult<byte[]>(ex);
            }
            catch (TimeoutException ex)
            {
                return new PromiseResult<byte[]>(ex);
            }
            catch (NullReferenceException ex)
            {
                // This check is made inside the catch block, so a null profile combined with an
                // already cancelled token throws OperationCanceledException to the caller. The
                // sibling catches cannot intercept it.
                token.ThrowIfCancellationRequested();
                return new PromiseResult<byte[]>(ex);
            }
            catch (Exception ex)
            {
                return new PromiseResult<byte[]>(ex);
            }
        }

        /// <summary>
        ///     Чтение регистров
        ///     В случае чтения с другим FirmWareId
        ///     сгруппированные регистры собирает только из стартового до конечного скопом,
        ///     в типе внешних регистров предполагается, что регистры идут последовательно
        /// </summary>
        /// <param name="startRegister"></param>
        /// <param name="endRegister"></param>
        /// <returns>Prommise</returns>
        public virtual async Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync(
            RegisterModel startRegister, RegisterModel endRegister)
        {
            // Selects the ConnectedDevice registers whose addresses fall in the inclusive range
            // from startRegister.Address to endRegister.Address. Only the two addresses matter, so
            // the bounds need not be registers in the map. A reversed range raises
            // ArgumentException, which the general catch logs and returns as a failed result.
            try
            {
                if (startRegister.Address > endRegister.Address)
                    throw new ArgumentException(message: "The first register has a higher address than the last register");

                var registers = ConnectedDevice.Registers.Where(predicate: a =>
                        a.Address >= startRegister.Address && a.Address <= endRegister.Address)
                    .ToList();

                var groupingRegisters = GroupingRegisters(registers);

                foreach (var groups in groupingRegisters)
                {
                    var firstRegister = groups.FirstOrDefault();
                    // Summing the points equals the span from the first address to the end of the
                    // last register, because GroupingRegisters only groups registers that are
                    // exactly adjacent. For example, 100 (2 points) plus 102 (1 point) gives 3 by
                    // either method.
                    var countPointsRequest = (ushort)groups.Sum(selector: a => a.NumberOfPoint);

                    var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                        ConnectionSettingModel.SlaveAddress, firstRegister.Address,
                        countPointsRequest);

                    foreach (var register in groups)
                        register.Value =
                            response.Skip(register.Address - firstRegister.Address)
                                .Take(register.NumberOfPoint)
                                .Convert();
                }

                // Returns the device map's own RegisterModel instances. If a later group fails,
                // the groups read before it keep their new Values, but the method reports failure.
                return new PromiseResult<IReadOnlyList<RegisterModel>>(registers.AsReadOnly());
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(exception: ex);
            }
        }

        /// <summary>
        /// Works like the asynchronous range read but uses the blocking NModbus call. It copies
        /// each slice with Array.Copy, which throws ArgumentException if the response is shorter
        /// than offset plus length; that exception ends up in the general catch.
        /// </summary>
        public virtual PromiseResult<IReadOnlyList<RegisterModel>> ReadHoldingRegisters(RegisterModel startRegister,
            RegisterModel endRegister)
        {
            try
            {
                if (startRegister.Address > endRegister.Address)
                    throw new ArgumentException(message: "The first register has a higher address than the last register");

                var registers = ConnectedDevice.Registers.Where(predicate: a =>
                        a.Address >= startRegister.Address && a.Address <= endRegister.Address)
                    .ToList();

                var groupingRegisters = GroupingRegisters(registers);

                foreach (var groups in groupingRegisters)
                {
                    var firstRegister = groups.FirstOrDefault();
                    var countPointsRequest = (ushort)groups.Sum(a => a.NumberOfPoint);

                    var response = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(
                        ConnectionSettingModel.SlaveAddress, firstRegister.Address,
                        countPointsRequest);

                    foreach (var register in groups)
                    {
                        var mas = new ushort[register.NumberOfPoint];
                        // sss is the register's word offset inside the group response. For
                        // example, a register at 104 in a group starting at 100 starts at word 4.
                        var sss = register.Address - firstRegister.Address;
                        Array.Copy(
                            response,
                            sss,
                            mas,
                            0,
                            register.NumberOfPoint);
                        register.Value = mas.Convert();
                    }
                }

                return new PromiseResult<IReadOnlyList<RegisterModel>>(registers.AsReadOnly());
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(exception: ex);
            }
        }

        /// <summary>
        ///     Чтение регистра, при чтении с устройства пытается сопоставить адрес
        ///     регистра, если такого нет - пытается сопоставить в локально сетапируемых регистрах
        ///     Выбрасывает исключения
        /// </summary>
        /// <param name="register"></param>
        /// <returns>Prommise FormatType "RegisterModel"</returns>
        public virtual async Task<PromiseResult<RegisterModel>> ReadHoldingRegisterAsync(RegisterModel register)
        {
            // There is no null check, so a null register raises NullReferenceException, which is
            // logged and returned. The whole response replaces Value, so the register's
            // NumberOfPoint decides how many bytes are stored.
            try
            {
                var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, register.Address,
                    register.NumberOfPoint);

                register.Value = response.Convert();

                return new PromiseResult<RegisterModel>(register);
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<RegisterModel>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<RegisterModel>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<RegisterModel>(ex);
            }
        }


        /// <summary>
        /// A null register returns null instead of a PromiseResult, so callers must handle that
        /// case. Errors are wrapped without logging, unlike the asynchronous version.
        /// </summary>
        public virtual PromiseResult<RegisterModel> ReadHoldingRegister(RegisterModel register)
        {
            try
            {
                if (register == null)
                    return null;
                
                var response = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(
                    ConnectionSettingModel.SlaveAddress, register.Address,
                    register.NumberOfPoint);

                register.Value = response.Convert();

                return new PromiseResult<RegisterModel>(register);
            }
            catch (Exception ex)
            {
                return new PromiseResult<RegisterModel>(ex);
            }
        }

        /// <summary>
        ///     Чтение регистров на устройстве, из конфигурации (регистры выбираются по Firmware)
        /// </summary>
        /// <returns>Prommise FormatType "RegisterModel[]"</returns>
        public virtual async Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync()
        {
            // Refreshes every group in ConnectedDevice.GroupedRegisters. Each group has its own
            // try, so a failed group is logged with its addresses and the next group is still
            // read. The outer catches only see errors outside that loop body, such as a null
            // ConnectedDevice.
            try
            {
                foreach (var groups in ConnectedDevice.GroupedRegisters)
                    try
                    {
                        var firstRegister = groups.First();
                        var lastRegister = groups.Last();

                        var countPointsRequest =
                            (ushort)(lastRegister.Address - firstRegister.Address + lastRegister.NumberOfPoint);

                        var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                            ConnectionSettingModel.SlaveAddress, firstRegister.Address,
                            countPointsRequest);

                        foreach (var register in groups)
                        {
                            var mas = new ushort[register.NumberOfPoint];
                            var sss = register.Address - firstRegister.Address;
                            Array.Copy(
                                response,
                                sss,
                                mas,
                                0,
                                register.NumberOfPoint);
                            register.Value = mas.Convert();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(exception: ex,
                            string.Format(Properties.Resources.ErrorReadingRangeRegisters,
                                string.Join(separator: ", ", groups.Select(a => a.Address))));
                    }

                // Reports success with the full register list even if every group failed.
                // Registers in failed groups keep their previous Value.
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ConnectedDevice.Registers);
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<IReadOnlyList<RegisterModel>>(exception: ex);
            }
        }

        /// <summary>
        /// Loads the register map for the device and firmware from SQLite, groups it and reads
        /// current values from the device, then loads the register profiles and builds
        /// ConnectedDevice. The read must happen before ConnectedDevice exists. If the read throws,
        /// ConnectedDevice keeps whatever it held before.
        /// </summary>
        public virtual async Task GetDeviceComplexAsync(DeviceModel device, bool isNewDevice)
        {
            var registers = SqliteAccessService.Registers.GetAll(device.Id, device.FirmWareId, null).ToList();
            var groupingRegisters = GroupingRegisters(registers);

            await ReadHoldingRegistersAsync(groupingRegisters);


            var registerProfiles = SqliteAccessService.RegisterProfiles.GetAll(device.FirmWare.Id);

            ConnectedDevice = new DeviceComplexModel(device, registerProfiles.ToArray(), registers.ToArray());
        }

        /// <summary>
        ///     Группирует регистры если в устройстве есть сжатый массив и в связи с этим
        ///     возможны пропуски регистров в конфигурации - регистры заполняются пустышками
        ///     Группировка регистров для более оптимального чтения, при чтении сжатых регистров
        /// </summary>
        /// <param name="registers"></param>
        /// <returns></returns>
        public virtual List<List<RegisterModel>> GroupingRegisters(List<RegisterModel> registers)
        {
            // Sorts by address and walks the list. A register joins the open group when it starts
            // exactly where the previous register ends and the group total plus its points stays
            // below 125, which keeps each read within the Modbus limit of 125 registers. Otherwise
            // the open group is closed and a new one starts. For example, A@10 (2), B@12 (2) and
            // C@20 (1) give [A, B] and [C].
            var orders = registers.OrderBy(a => a.Address).ToList();
            var complexity = new List<List<RegisterModel>>();
            RegisterModel next = null;
            RegisterModel current = null;
            List<RegisterModel> group = null;
            foreach (var item in orders)
            {
                next = item;
                // current is null only on the first item, which opens the first group. That item
                // is not re-examined by the adjacency check below.
                if (current == null)
                {
                    group = new List<RegisterModel>();
                    group.Add(item: next);
                }

                if (next != null && current != null)
                {
                    // Adjacency is judged against the previous register only, but the size limit
                    // uses the whole group total. For example, with 62 points already in the
                    // group, a 62-point neighbour makes 124 and joins; a following 2-point
                    // register would make 126, so it starts a new group.
                    if (current.Address + current.NumberOfPoint == next.Address)
                    {
                        if (group.Sum(a => a.NumberOfPoint) + next.NumberOfPoint < 125)
                            group.Add(item: next);
                        else
                        {
                            complexity.Add(item: group);
                            group = new List<RegisterModel>();
                            group.Add(item: next);
                        }
                    }
                    else
                    {
                        complexity.Add(item: group);
                        group = new List<RegisterModel>();
                        group.Add(item: next);
                    }
                }

                current = item;
            }

            // The last open group is added after the loop. With an empty input no group is ever
            // created, so the result holds a single null entry.
            complexity.Add(item: group);
            return complexity;
        }

        /// <summary>
        ///     Группировка регистров для записи
        /// </summary>
        /// <param name="registers"></param>
        /// <returns></returns>
        private List<List<Tuple<RegisterModel, byte[]>>> GroupingRegistersForWriting(
            Tuple<RegisterModel, byte[]>[] registers)
        {
            // Uses the same grouping rule as GroupingRegisters, applied to the register half of
            // each pair. Totals must stay below 123 points, the Modbus cap for one Write Multiple
            // Registers request. The size comes from each register's NumberOfPoint, not from the
            // length of the byte payload paired with it.
            var orders = registers.OrderBy(a => a.Item1.Address).ToList();
            var complexity = new List<List<Tuple<RegisterModel, byte[]>>>();
            Tuple<RegisterModel, byte[]> next = null;
            Tuple<RegisterModel, byte[]> current = null;
            List<Tuple<RegisterModel, byte[]>> group = null;
            foreach (var item in orders)
            {
                next = item;
                if (current == null)
                {
                    group = new List<Tuple<RegisterModel, byte[]>>();
                    group.Add(item: next);
                }

                if (next != null && current != null)
                {
                    if (current.Item1.Address + current.Item1.NumberOfPoint == next.Item1.Address)
                    {
                        if (group.Sum(a => a.Item1.NumberOfPoint) + next.Item1.NumberOfPoint < 123)
                            group.Add(item: next);
                        else
                        {
                            complexity.Add(item: group);
                            group = new List<Tuple<RegisterModel, byte[]>>();
                            group.Add(item: next);
                        }
                    }
                    else
                    {
                        complexity.Add(item: group);
                        group = new List<Tuple<RegisterModel, byte[]>>();
                        group.Add(item: next);
                    }
                }

                current = item;
            }

            complexity.Add(item: group);
            return complexity;
        }

        /// <summary>
        ///     Освобождение всех подключенных ресурсов для корпектного отключения протокола прибора
        /// </summary>
        public virtual void Dispose()
        {
            // Only ConnectedDevice is cleared. The cached _timeRegister and _DeviceProperties stay
            // set, and GetRegisterByCode throws DeviceNotConnected until a device is loaded again.
            ConnectedDevice = null;
        }

        /// <summary>
        ///     Метод обращается к устройству с регистра даты и времени
        ///     для получения информации о состоянии связи
        /// </summary>
        /// <returns>Ответ прибора</returns>
        public virtual DateTime? TimeRequestCallBack()
        {
            // Finds the FlowmeterTime register on the first call and caches it. It then reads that
            // register synchronously and converts words to bytes, bytes to a uint, and the uint to
            // a date. While no such register exists, the lookup is repeated on each call and null
            // is returned. An InvalidOperationException returns null without logging; any other
            // error is logged and also returns null.
            try
            {
                if (_timeRegister == null)
                    _timeRegister = ConnectedDevice.Registers.FirstOrDefault(predicate: a =>
                        a.RegisterCode?.Code == RegisterCodeEnum.FlowmeterTime);


                return _timeRegister == null
                    ? (DateTime?)null
                    : ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(ConnectionSettingModel.SlaveAddress,
                        _timeRegister.Address, _timeRegister.NumberOfPoint).Convert().Convert<uint>().ConvertToDate();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return null;
            }
        }

        /// <summary>
        ///     Метод обращается к устройству с регистров реального времени
        ///     для получения информации о состоянии связи
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Не был получен ответ с устройства.</exception>
        public virtual void RequestCallBack()
        {
            // Polls each real-time group with one blocking read and slices the response into its
            // registers, the same way the grouped reads do. If ConnectedDevice is null, the
            // foreach receives null and throws NullReferenceException to the caller before any try
            // is entered.
            foreach (var groups in ConnectedDevice?.RealTimeRegisters)
                try
                {
                    var firstRegister = groups.First();
                    var lastRegister = groups.Last();

                    var countPointsRequest =
                        (ushort)(lastRegister.Address - firstRegister.Address + lastRegister.NumberOfPoint);

                    var response = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(
                        ConnectionSettingModel.SlaveAddress, firstRegister.Address,
                        countPointsRequest);

                    foreach (var register in groups)
                    {
                        var mas = new ushort[register.NumberOfPoint];
                        var sss = register.Address - firstRegister.Address;
                        Array.Copy(
                            response,
                            sss,
                            mas,
                            0,
                            register.NumberOfPoint);
                        register.Value = mas.Convert();
                    }
                }
                catch (NullReferenceException ex)
                {
                    Logger.Error<NullReferenceException>(ex);
                }
                catch (IOException ex)
                {
                    Logger.Error<IOException>(ex);
                    throw ex;
                }
                catch (SlaveException ex)
                {
                    Logger.Error<SlaveException>(ex);
                }
                catch (Exception ex)
                {
                    Logger.Error<Exception>(ex);
                    throw ex;
                }
        }

        /// <summary>
        ///     Возвращает описание прибора по firmware
        /// </summary>
        /// <param name="firmWareId">Id прошивки прибора</param>
        /// <returns></returns>
        public virtual string GetDeviceName(int firmWareId)
        {
            // Returns the generic NewDevice text whatever the firmware id. Derived managers can
            // override it.
            return Properties.Resources.NewDevice;
        }

        /// <summary>
        ///     Выполняет чтение или запись данных по подготовленным запросам.
        /// </summary>
        /// <param name="preparedRequest">
        ///     Подготовленный запрос в ответ на который устройство выдает ответ.
        /// </param>
        /// <returns>
        ///     Promise
        /// </returns>
        public virtual async Task<Promise> ExecuteRequestAsync(PreparedRequestModel preparedRequest)
        {
            // Each prepared request carries its own start address and point count, and the slave
            // address comes from the prepared request rather than from ConnectionSettingModel.
            // Slicing measures offsets from the first register's address, so it lines up only when
            // request.Registers begins at StartAddress. The first failure returns a failed
            // Promise; requests already read keep their new Values.
            foreach (var request in preparedRequest.Requests)
                try
                {
                    var firstRegister = request.Registers.FirstOrDefault();

                    var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                        preparedRequest.SlaveAddress,
                        request.StartAddress,
                        request.NumberOfPoints);

                    foreach (var register in request.Registers)
                        register.Value =
                            response.Skip(register.Address - firstRegister.Address)
                                .Take(register.NumberOfPoint)
                                .Convert();
                }
                catch (TimeoutException ex)
                {
                    Logger.Error<TimeoutException>(ex);
                    return new Promise(ex);
                }
                catch (NullReferenceException ex)
                {
                    Logger.Error<NullReferenceException>(ex);
                    return new Promise(ex);
                }
                catch (Exception ex)
                {
                    Logger.Error<Exception>(ex);
                    return new Promise(ex);
                }

            return new Promise();
        }

        /// <summary>
        /// This is the blocking twin of ExecuteRequestAsync, with the same slicing and the same
        /// stop-at-first-failure handling.
        /// </summary>
        public virtual Promise ExecuteRequest(PreparedRequestModel preparedRequest)
        {
            foreach (var request in preparedRequest.Requests)
                try
                {
                    var firstRegister = request.Registers.FirstOrDefault();

                    var response = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(
                        preparedRequest.SlaveAddress,
                        request.StartAddress,
                        request.NumberOfPoints);

                    foreach (var register in request.Registers)
                        register.Value =
                            response.Skip(register.Address - firstRegister.Address)
                                .Take(register.NumberOfPoint)
                                .Convert();
                }
                catch (TimeoutException ex)
                {
                    Logger.Error<TimeoutException>(ex);
                    return new Promise(ex);
                }
                catch (NullReferenceException ex)
                {
                    Logger.Error<NullReferenceException>(ex);
                    return new Promise(ex);
                }
                catch (Exception ex)
                {
                    Logger.Error<Exception>(ex);
                    return new Promise(ex);
                }

            return new Promise();
        }

        #region Методы записи

        /// <summary>
        ///     Возвращает регистр подключенного устройства по коду регистра
        /// </summary>
        /// <param name="code">Код регистра</param>
        /// <returns></returns>
        public RegisterModel GetRegisterByCode(RegisterCodeEnum code)
        {
            // A missing device is reported with a plain Exception. Registers whose RegisterCode is
            // null are skipped by the ?. comparison. If no register has the code, null is
            // returned.
            if (ConnectedDevice == null)
                throw new Exception(Properties.Resources.DeviceNotConnected);

            return ConnectedDevice.Registers.FirstOrDefault(predicate: a => a.RegisterCode?.Code == code);
        }

        public virtual async Task<ushort> GetDeviceFirmWareVersion()
        {
            try
            {
                // Takes the FirmwareVersion profiles for this device type and groups them by
                // address, so each distinct address is read once using the first profile's point
                // count. The first value read that SQLite reports as an available firmware id is
                // returned. A timeout stops the search with a Timeout ModbusServiceException,
                // while other errors move on to the next address. If no address yields a usable
                // id, FirmwareNotFound is thrown.
                var registerProfiles = SqliteAccessService.RegisterProfiles.GetByDeviceTypeId(DeviceType.Id,
                    RegisterCodeEnum.FirmwareVersion);
                var registerGroupedByAddress = registerProfiles.GroupBy(a => a.Address);
                foreach (var groupedRegisters in registerGroupedByAddress)
                    try
                    {
                        var registerAddress = groupedRegisters.Key;
                        var firstRegister = groupedRegisters.First();

                        var firmWareResponse = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                            ConnectionSettingModel.SlaveAddress,
                            registerAddress,
                            firstRegister.NumberOfPoint);

                        var firmWareId = firmWareResponse.Convert().Convert<ushort>();

                        //Проверяем доступность прошивки для данного прибора
                        if (SqliteAccessService.FirmWares.IsAvailable(firmWareId))
                            return firmWareId;
                    }
                    catch (TimeoutException)
                    {
                        throw new ModbusServiceException(ExceptionType.Timeout);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                throw new ModbusServiceException(ExceptionType.FirmwareNotFound);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the profile's registers and converts them to a uint. A null response gives 0.
        /// Exceptions are not wrapped; they reach the caller.
        /// </summary>
        public async Task<uint> GetMapRegistersCrc(RegisterProfileModel registerProfileCrc)
        {
            try
            {
                var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, registerProfileCrc.Address,
                    registerProfileCrc.NumberOfPoint);

                return response?.Convert().Convert<uint>() ?? 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///     Чтение регистра (записываемое значение нужно записать, для обращения к устройству не требуется)
        ///     Выбрасывает исключения
        /// </summary>
        /// <param name="register"></param>
        /// <exception cref="ArgumentException">Выбрасывает если передунный тип не является перечислением</exception>
        /// <exception cref="TimeoutException">Устройство не отвечает</exception>
        /// <exception cref="NullReferenceException">Регистр не найден</exception>
        /// <returns>
        ///     Prommise FormatType "T" -> Enum,
        ///     из ответа преобразовывает ответ в тип, причем внутреннии занчения перечисления должны быть только INT
        ///     значения.
        /// </returns>
        public virtual async Task<PromiseResult<T>> ReadCoilsAsync<T>(RegisterModel register)
            where T : struct, IConvertible
        {
            // Reads the register with a holding-register request and maps its first 16 bits to
            // enum T. T must be an enum and the register's system type must be ushort; either
            // violation becomes an ArgumentException, which is logged and returned in the result.
            // Value is refreshed before the conversion, so it holds the raw bytes even if the enum
            // parse then fails.
            try
            {
                if (!typeof(T).IsEnum)
                    throw new ArgumentException(Properties.Resources.TEnumeratedType);

                if (register.RegisterSystemType != typeof(ushort))
                    throw new ArgumentException(Properties.Resources.RegisterTypeUshort);

                var response = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, register.Address,
                    register.NumberOfPoint);

                register.Value = response.Convert();

                return new PromiseResult<T>(ByteToEnum<T>(register.Value));
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<T>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<T>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<T>(ex);
            }
        }

        /// <summary>
        /// This is the blocking twin of ReadCoilsAsync, with the same checks, the same refresh of
        /// Value and the same wrapping of errors.
        /// </summary>
        public virtual PromiseResult<T> ReadCoils<T>(RegisterModel register)
            where T : struct, IConvertible
        {
            try
            {
                if (!typeof(T).IsEnum)
                    throw new ArgumentException(Properties.Resources.TEnumeratedType);

                if (register.RegisterSystemType != typeof(ushort))
                    throw new ArgumentException(Properties.Resources.RegisterTypeUshort);

                var response = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(
                    ConnectionSettingModel.SlaveAddress, register.Address,
                    register.NumberOfPoint);

                register.Value = response.Convert();

                return new PromiseResult<T>(ByteToEnum<T>(register.Value));
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<T>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<T>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<T>(ex);
            }
        }

        /// <summary>
        ///     Преобразует байтовое значение регистра в перечисление
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        protected T ByteToEnum<T>(byte[] value) where T : struct, IConvertible
        {
            // BitConverter reads the first two bytes in machine byte order, and a Value shorter
            // than two bytes throws ArgumentException. The number is parsed by its decimal text,
            // and Enum.Parse accepts numbers with no named member. For example, bytes that decode
            // to 3 become "3" and then (T)3.
            var valueInt = BitConverter.ToUInt16(value: value, startIndex: 0);
            var d = valueInt.ToString();
            return (T)Enum.Parse(enumType: typeof(T), value: d);
        }

        private byte[] EnumToByte(Enum value)
        {
            // The enum value is converted to ushort the same way the write converts it, so its
            // numeric value must fit in 16 bits.
            var currentValue = (ushort)Convert.ChangeType(value: value, typeCode: TypeCode.UInt16);
            // GetBytes on a ushort gives two bytes in the same machine order that ByteToEnum reads
            // back, so a stored value converts back to the same enum.
            return BitConverter.GetBytes(currentValue);
        }

        /// <summary>
        ///     Выход из режима наладки
        /// </summary>
        public virtual void Logoff()
        {
            // Only the session is closed. ConnectedDevice and the cached values are kept, unlike
            // in Dispose.
            Session?.Disconnect();
        }

        /// <summary>
        ///     Создает сегменты фракции из поднятого потока файла с прошивкой, накладывая на данные CRC
        /// </summary>
        /// <param name="fileStream">Поток файла с прошивкой</param>
        /// <returns>Словарь Key-Номер регистра; Value - Буфер на запись в порту</returns>
        /// <exception cref="FormatException">Неверный формат записываемого файла</exception>
        private Dictionary<ushort, byte[]> GetFragments(Stream fileStream, HexFileInfoModel hexFileInfo)
        {
            // Reads the parsed image with a single Read call from its current position; HexParse
            // has already rewound it. The CRC hash is computed over the image. Then a 12-byte
            // header (the int 1, 4 bytes of the hash, and the data length) is placed before the
            // data. The whole buffer is split into 20000-byte fragments keyed by consecutive file
            // numbers starting at StartAddress. For example, 30000 data bytes make 30012 bytes,
            // giving key S with 20000 bytes and key S+1 with 10012 bytes.
            try
            {
                var fragments = new Dictionary<ushort, byte[]>();
                var signatureBuffer = new byte[fileStream.Length];
                fileStream.Read(buffer: signatureBuffer, offset: 0, count: signatureBuffer.Length);

                var hash = Crc.CalculateHash(signatureBuffer);
                var buffer = new byte[20000];
                using (var writerStream = new MemoryStream())
                {
                    writerStream.Write(
                        buffer: BitConverter.GetBytes(value: 1).ToArray(),
                        offset: 0, count: 4);
                    writerStream.Write(
                        buffer: BitConverter.GetBytes(value: hash).ToArray(),
                        offset: 0, count: 4);
                    writerStream.Write(
                        buffer: BitConverter.GetBytes(value: signatureBuffer.Length).ToArray(),
                        offset: 0, count: 4);
                    writerStream.Write(
                        buffer: signatureBuffer,
                        offset: 0, count: signatureBuffer.Length);

                    // The stream is rewound so that the chunking loop reads the header and data
                    // from the beginning.
                    writerStream.Position = 0;

                    int count;
                    var start = hexFileInfo.StartAddress;
                    while ((count = writerStream.Read(buffer: buffer, offset: 0, count: buffer.Length)) != 0)
                    {
                        fragments.Add(key: start, value: buffer.Take(count: count).ToArray());
                        start++;
                    }
                }

                return fragments;
            }
            catch (Exception)
            {
                // Every failure, including a CRC or stream error, becomes a FormatException with
                // no inner exception attached.
                throw new FormatException();
            }
        }

        public virtual async Task<Promise> ReadFileAsync(Stream readFileStream, ushort fileNumber)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return new Promise();
                }
                catch (Exception ex)
                {
                    Logger.Error<Exception>(ex);
                    return new Promise(ex);
                }
            });
        }


        public virtual async Task<PromiseResult<byte[]>> ReadFileAsync1(
            uint numfile, uint numRecord, uint lenghtRecord)
        {
            return await Task.Run(function: () =>
            {
                try
                {
                    // Builds a raw Read File Record frame by hand. File number, record number and
                    // record length are each sent high byte first, and only the low 16 bits of the
                    // uint arguments are used. The blocking ExecuteCustomMessage call runs on a
                    // pool thread through Task.Run.
                    var data = new List<byte>();
                    data.Add(item: ConnectionSettingModel.SlaveAddress); //1-адрес прибора
                    data.Add(item: 0x14);//2-код команды (20 decimals)
                    data.Add(item: 0x07); //3-number of bytes of response from device
                    data.Add(item: 0x06); //4-length of record in bytes from that point (6)
                    data.Add(item: (byte)((numfile >> 8) & 0xFF)); //4-high
                    data.Add(item: (byte)((numfile >> 0) & 0xFF)); //5-low
                    data.Add(item: (byte)((numRecord >> 8) & 0xFF)); //6-high
                    data.Add(item: (byte)((numRecord >> 0) & 0xFF)); //7-low
                    data.Add(item: (byte)((lenghtRecord >> 8) & 0xFF)); //8-high
                    data.Add(item: (byte)((lenghtRecord >> 0) & 0xFF)); //9-low
                    var message = new ReadFileRequestMessage();
                    message.Initialize(data.ToArray());
                    var responce = ConnectionSettingModel.ModbusMaster.ExecuteCustomMessage<ReadFileResponseMessage>(message);
                    return new PromiseResult<byte[]>(value: responce.MessageFrame);
                }
                catch (Exception)
                {
                    // On any failure the result carries a one-byte array holding zero as its
                    // value, not the exception.
                    return new PromiseResult<byte[]>(new byte[] { 0 });
                }
            });
        }

        public virtual async Task<PromiseResult<byte[]>> WriteFileAsync1(
            ushort numfile, ushort numRecord, ushort[] data)
        {
            // The guard limits record numbers to the Modbus file-record range up to 9999 and the
            // payload to 122 words. Because the method is async, this ArgumentException reaches
            // the caller as a faulted task rather than as a PromiseResult.
            if (numRecord > 9999 || data.Length > 122) throw new ArgumentException();

            return await Task.Run(function: () =>
            {
                try
                {
                    var request = new List<byte>();
                    request.Add(item: ConnectionSettingModel.SlaveAddress); //1-адрес прибора
                    request.Add(item: 0x15);//2-код команды (21 decimals)
                    // The byte count covers the 7 fixed sub-request bytes plus 2 bytes per word.
                    // For example, 3 words give 3 * 2 + 7 = 13. An empty payload is sent with 9
                    // instead.
                    var lenght = (byte)(data.Length * 2 + 7);
                    if (data.Length == 0) lenght = 9;
                    request.Add(item: lenght); //3-byte count
                    request.Add(item: 0x06); //4-length of data block
                    request.Add(item: (byte)((numfile >> 8) & 0xFF)); //4-high
                    request.Add(item: (byte)((numfile >> 0) & 0xFF)); //5-low
                    request.Add(item: (byte)((numRecord >> 8) & 0xFF)); //6-high
                    request.Add(item: (byte)((numRecord >> 0) & 0xFF)); //7-low
                    request.Add(item: (byte)((data.Length >> 8) & 0xFF)); //8-high
                    request.Add(item: (byte)((data.Length >> 0) & 0xFF)); //9-low
                    // Each word goes out high byte first, the same order as the header fields.
                    foreach (var oneByte in data)
                    {
                        request.Add(item: (byte)((oneByte >> 8) & 0xFF));
                        request.Add(item: (byte)((oneByte >> 0) & 0xFF));
                    }
                    var message = new WriteFileRequestMessage();
                    message.Initialize(request.ToArray());
                    var responce = ConnectionSettingModel.ModbusMaster.ExecuteCustomMessage<WriteFileRequestMessage>(message);
                    return new PromiseResult<byte[]>(value: responce.MessageFrame);
                }
                catch (Exception ex)
                {
                    return new PromiseResult<byte[]>(exception: ex);
                }
            });
        }

        /// <summary>
        ///     Записывает в регистр перечисление
        /// </summary>
        /// <param name="register"></param>
        /// <param name="newValue">Новое значение</param>
        /// <param name="isSaveSessionDetail"></param>
        /// <returns>Prommise FormatType "T" -> Enum</returns>
        public virtual Promise WriteCoils(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true)
        {
            // The permission check comes before any I/O. The enum is converted to one ushort and
            // sent as a one-element multiple-register write. A value outside the ushort range
            // throws OverflowException, which is returned as a failed Promise. The session entry
            // is made before Value changes so that it captures the old bytes next to the new ones.
            try
            {
                HasWritePermission(register);
                ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress,
                    register.Address, new[] { (ushort)Convert.ChangeType(value: newValue, typeCode: TypeCode.UInt16) });

                if (isSaveSessionDetail) Session.AddSessionDetail(register, register.Value, EnumToByte(newValue));

                register.Value = EnumToByte(newValue);

                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                Console.WriteLine(ex.Message);
                return ShowNotification(ex);
            }
            catch (SecurityException ex)
            {
                Logger.Error<SecurityException>(ex);
                return new Promise(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        /// Unlike WriteCoils, this sends a single-register write. A SecurityException from the
        /// permission check has no dedicated catch here, so it is logged through the general
        /// handler.
        /// </summary>
        public virtual async Task<Promise> WriteCoilsAsync(RegisterModel register, Enum newValue,
            bool isSaveSessionDetail = true)
        {
            try
            {
                HasWritePermission(register);
                await ConnectionSettingModel.ModbusMaster.WriteSingleRegisterAsync(ConnectionSettingModel.SlaveAddress,
                    register.Address, (ushort)Convert.ChangeType(value: newValue, typeCode: TypeCode.UInt16));

                if (isSaveSessionDetail) await Session.AddSessionDetailAsync(register, register.Value, EnumToByte(newValue));

                register.Value = EnumToByte(newValue);

                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        ///     Записывает в регистр, затем вычитывает его, с последующей записью в сессию как это реально записано
        /// </summary>
        /// <param name="readRegister">Регистр для чтения записанных данных</param>
        /// <param name="writeRegister">Регистр для записи</param>
        /// <param name="writeData">Записываемые данные</param>
        /// <param name="isSaveSessionDetail"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public virtual async Task<PromiseResult<byte[]>> ReadWriteRegisterAsync<T>(RegisterModel readRegister,
            RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true) where T : struct
        {
            // Checks permission on the write register, writes with WriteRegisterAsync<T>, and
            // rethrows that call's inner exception if it reports failure, so the catches below log
            // and wrap it. The read-back's own result is not inspected. The returned bytes are
            // whatever readRegister.Value holds afterwards, which is the older value if the read
            // failed.
            try
            {
                HasWritePermission(writeRegister);
                var resultWrite = await WriteRegisterAsync(writeRegister, writeData, isSaveSessionDetail);

                if (!resultWrite.IsSuccess)
                    throw resultWrite.InnerException;

                //После записываения вычитываем новое значение и возвращаем его (соответствует записанному)
                await ReadHoldingRegisterAsync(readRegister);

                return new PromiseResult<byte[]>(readRegister.Value);
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<byte[]>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<byte[]>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<byte[]>(ex);
            }
        }

        /// <summary>
        /// Follows the same write-then-read-back sequence as ReadWriteRegisterAsync but with the
        /// blocking WriteRegister&lt;T&gt; and ReadHoldingRegister.
        /// </summary>
        public virtual PromiseResult<byte[]> ReadWriteRegister<T>(RegisterModel readRegister,
            RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true) where T : struct
        {
            try
            {
                HasWritePermission(writeRegister);
                // A refused write stops here and does not go on to the read-back.
                var resultWrite = WriteRegister(writeRegister, writeData, isSaveSessionDetail);

                if (!resultWrite.IsSuccess)
                    throw resultWrite.InnerException;

                //После записываения вычитываем новое значение и возвращаем его (соответствует записанному)
                ReadHoldingRegister(readRegister);

                return new PromiseResult<byte[]>(readRegister.Value);
            }
            catch (TimeoutException ex)
            {
                Logger.Error<TimeoutException>(ex);
                return new PromiseResult<byte[]>(ex);
            }
            catch (NullReferenceException ex)
            {
                Logger.Error<NullReferenceException>(ex);
                return new PromiseResult<byte[]>(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new PromiseResult<byte[]>(ex);
            }
        }

        /// <summary>
        ///     Записывает в регистры, сгруппирует в массивы
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="isSaveSessionDetail"></param>
        /// <returns></returns>
        public Promise WriteMultipleRegisters(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true)
        {
            try
            {
                // A null array throws into the general catch and comes back as a failed Promise.
                // An empty array succeeds without a permission check or any device traffic.
                if (registers == null)
                    throw new ArgumentNullException(paramName: "registers");

                if (registers.Length == 0)
                    return new Promise();

                // Permission is checked for every register before the first write, so one denied
                // register blocks the whole batch.
                HasWritePermission(registers.Select(a => a.Item1));

                var groupingRegistersForWriting =
                    GroupingRegistersForWriting(registers);

                var stringType = typeof(string);
                foreach (var registersGroup in groupingRegistersForWriting)
                {
                    var startAddress = registersGroup.First().Item1.Address;
                    // Payloads in a group are joined end to end. String registers are padded to
                    // their full length through CheckType; other payloads must already be exactly
                    // NumberOfPoint * 2 bytes, or the registers after them in the group receive
                    // shifted words.
                    var values = registersGroup.SelectMany(a =>
                        a.Item1.RegisterSystemType == stringType
                            ? CheckType(a.Item2, a.Item1).Convert()
                            : a.Item2.Convert()).ToArray();

                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress,
                        startAddress,
                        values);

                    if (isSaveSessionDetail)
                        Session.AddSessionDetail(registersGroup.ToArray());

                    // Values and the session entry are updated group by group after each write. If
                    // a later group fails, earlier groups stay written and updated.
                    registersGroup.ForEach(a => { a.Item1.Value = a.Item2; });
                }

                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        /// Groups and checks permission like WriteMultipleRegisters and passes every payload
        /// through CheckType, which changes only string registers. Register Values and the session
        /// log are left as they were.
        /// </summary>
        public async Task<Promise> WriteMultipleRegistersAsync(Tuple<RegisterModel, byte[]>[] registers,
            bool isSaveSessionDetail = true)
        {
            try
            {
                if (registers == null)
                    throw new ArgumentNullException(paramName: "registers");

                if (registers.Length == 0)
                    return new Promise();

                HasWritePermission(registers.Select(a => a.Item1));

                var groupingRegistersForWriting =
                    GroupingRegistersForWriting(registers);

                foreach (var registersGroup in groupingRegistersForWriting)
                {
                    var startAddress = registersGroup.First().Item1.Address;
                    var values = registersGroup.SelectMany(a => CheckType(a.Item2, a.Item1).Convert()).ToArray();

                    await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(
                        ConnectionSettingModel.SlaveAddress, startAddress,
                        values);
                }
                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        ///     Проверяет и дополняет byte[] до указанного типа значения регистра
        /// </summary>
        /// <param name="value">Входное значение</param>
        /// <param name="register">Регистр с информацией о типе</param>
        /// <returns></returns>
        private byte[] CheckType(byte[] value, RegisterModel register)
        {
            // A string register's bytes are padded with zeros to NumberOfPoint * 2. For example, 8
            // points make 16 bytes, so 3 bytes of text get 13 zero bytes. A longer value gives a
            // negative array size and throws OverflowException. Other types are returned
            // unchanged.
            if (value == null)
                throw new ArgumentNullException(paramName: nameof(value));
            if (register == null)
                throw new ArgumentNullException(paramName: nameof(register));

            if (register.RegisterSystemType ==
                typeof(string)) //Строка хранится в формате string, а передается как ushort[]
                return value.Concat(second: new byte[register.NumberOfPoint * 2 - value.Length]).ToArray();
            return value;
        }

        /// <summary>
        ///     Проверка, есть ли разрывы в регистрах
        /// </summary>
        /// <param name="registers"></param>
        /// <returns></returns>
        private bool HasGaps(List<RegisterModel> registers)
        {
            // Null or empty input throws ArgumentException carrying the parameter name as its
            // message. The list is walked in its given order, without sorting, and true is
            // returned at the first register that does not start where the previous one ended. For
            // example, 10 (2 points) then 13 is a gap, because 12 was expected.
            if (registers == null || registers.Count == 0)
                throw new ArgumentException(message: nameof(registers));

            var head = registers.First();
            var tail = registers.Skip(count: 1);
            var next = head.Address + head.NumberOfPoint;

            foreach (var a in tail)
                if (a.Address != next)
                    return true;
                else
                    next = a.Address + a.NumberOfPoint;
            return false;
        }

        /// <summary>
        ///     Записывает в регистр
        /// </summary>
        /// <param name="register"></param>
        /// <param name="newValue">Значение для записи</param>
        /// <param name="isSaveSessionDetail"></param>
        /// <returns></returns>
        public virtual Promise WriteRegister(RegisterModel register, byte[] newValue,
            bool isSaveSessionDetail = true)
        {
            // String registers are padded to their full length before writing, and both the
            // session entry and Value use the padded bytes. Other types are written as given.
            // Errors other than SlaveException, including a denied permission, are returned
            // without logging.
            try
            {       
                HasWritePermission(register);
                if (register.RegisterSystemType ==
                    typeof(string)) //Строка хранится в формате string, а передается как ushort[]
                {
                    var writeBytes = newValue.Concat(second: new byte[register.NumberOfPoint * 2 - newValue.Length])
                        .ToArray();

                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress,
                        register.Address, writeBytes.Convert());

                    if (isSaveSessionDetail)
                        Session.AddSessionDetail(register, register.Value, writeBytes);

                    register.Value = writeBytes;
                }
                else
                {
                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress,
                        register.Address, newValue.Convert());

                    if (isSaveSessionDetail)
                        Session.AddSessionDetail(register, register.Value, newValue);

                    register.Value = newValue;
                }

                return new Promise();
            }
            catch (SlaveException ex)//все исключения обрабатываются в showNotification
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        /// The typed value is split into ushort words by ConvertToUshortArray. The session entry
        /// records the typed value itself, while Value is rebuilt from the words actually sent.
        /// </summary>
        public virtual async Task<Promise> WriteRegisterAsync<T>(RegisterModel register, T newValue,
            bool isSaveSessionDetail = true) where T : struct
        {
            try
            {
                HasWritePermission(register);
                var value = newValue.ConvertToUshortArray();

                await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, register.Address, value.ToArray());

                if (isSaveSessionDetail)
                    await Session.AddSessionDetailAsync(register, register.Value, newValue);

                register.Value = value.Convert();

                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        ///     Записывает значение в регистр
        /// </summary>
        /// <param name="register"></param>
        /// <param name="newValue">Значение для записи</param>
        /// <param name="isSaveSessionDetail"></param>
        /// <returns></returns>
        public virtual Promise WriteRegister<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true)
            where T : struct
        {
            // This is the blocking twin of WriteRegisterAsync<T>, with the same conversion,
            // session entry and Value update.
            try
            {
                HasWritePermission(register);
                var value = newValue.ConvertToUshortArray();

                ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress,
                    register.Address, value.ToArray());

                if (isSaveSessionDetail) Session.AddSessionDetail(register, register.Value, newValue);

                register.Value = value.Convert();

                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        /// The device receives the CheckType-padded bytes and the session records them. Value,
        /// however, is set to the unpadded newValue, so for string registers it can be shorter than
        /// what the device holds.
        /// </summary>
        public virtual async Task<Promise> WriteRegisterAsync(RegisterModel register, byte[] newValue,
            bool isSaveSessionDetail = true)
        {
            try
            {
                HasWritePermission(register);
                var writeBytes =
                    CheckType(newValue, register); //Приводим значение в соответствие с реальной длинной регистра

                await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(
                    ConnectionSettingModel.SlaveAddress,
                    register.Address, writeBytes.Convert().ToArray());

                if (isSaveSessionDetail)
                    await Session.AddSessionDetailAsync(register, register.Value, writeBytes);

                register.Value = newValue;

                return new Promise();
            }
            catch (SlaveException ex)
            {
                Logger.Error<SlaveException>(ex);
                return ShowNotification(ex);
            }
            catch (Exception ex)
            {
                Logger.Error<Exception>(ex);
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        ///     Ассинхронная загрузка прошивки в прибор
        /// </summary>
        /// <param name="hexFilesInfo"></param>
        /// <param name="progressChanging"></param>
        /// <param name="isSaveSessionDetail"></param>
        public virtual async Task<Promise> WriteFileAsync(HexFileInfoModel[] hexFilesInfo,
            Action<int?, int?, int> progressChanging, bool isSaveSessionDetail = true)
        {
            // Runs the whole upload on a pool thread. Each hex file is parsed into a binary image
            // and split into fragments keyed by file number, and the fragments are collected under
            // the file's name. Two files with the same name therefore make Dictionary.Add throw,
            // and the upload fails before anything is sent.
            return await Task.Run(async () =>
            {
                var buffer = new byte[244];
                var readCount = 0; //Количество прочитанных байт за итерацию
                ushort freeIndexRegistersAddress = 0; //регистр в который записываем данные

                var modbusService =
                    ConnectionSettingModel.GetFunctionService(CustomServiceEnum.WriteFileService);

                var fileSegments = new Dictionary<string, Dictionary<ushort, byte[]>>();

                try
                {
                    foreach (var fileInfo in hexFilesInfo)
                    {
                        //Создаем черновой буфер в памяти, мапим из hex-данных в чистый бинарных и  
                        using (var binaryBufferStream = new MemoryStream())
                        {
                            // Парсим файл прошивки уже бинарный архив
                            var fragments = GetFragments(
                                fileStream: HexParse(readingStream: fileInfo.FileInfo.OpenRead(),
                                    writingStream: binaryBufferStream),
                                fileInfo);

                            fileSegments.Add(key: fileInfo.FileInfo.Name, value: fragments);
                        }
                    }

                    // Progress is first reported as (0, total, 0). After each fragment it is
                    // reported as (null, null, step++), and because the increment comes after the
                    // call, the values sent run from 0 to total - 1.
                    var total = fileSegments.Sum(a => a.Value.Count);
                    var step = 0;

                    progressChanging?.Invoke(arg1: 0, arg2: total, arg3: step);

                    //Находиться в синхронном проходе одного потока, нельзя рассинхронизировать
                    foreach (var fragments in fileSegments)
                    {
                        foreach (var fragment in fragments.Value)
                        {
                            // Each fragment is sent in pieces of up to 244 bytes. The record
                            // number starts at 0 and advances by the number of 16-bit words in
                            // each piece, rounded up. For a 20000-byte fragment, 81 full pieces
                            // use records 0 to 9760 in steps of 122, and the last 236 bytes go to
                            // record 9882.
                            using (var binaryBufferStream = new MemoryStream(fragment.Value))
                            {
                                readCount = 0; //Кол-во прочитанных байт за проход записи/проверки записи
                                freeIndexRegistersAddress = 0;
                                //Цикл записи файла с номером регистра
                                while ((readCount = binaryBufferStream.Read(buffer: buffer, offset: 0,
                                    count: buffer.Length)) != 0)
                                {
                                    //Создаем сообщение на запись
                                    var writeMessage =
                                        modbusService.CreateRequest(ConnectionSettingModel.SlaveAddress,
                                            fileNumber: fragment.Key, recordNumber: freeIndexRegistersAddress,
                                            frame: buffer.Take(count: readCount).ToArray());

                                    //Оправляем и проверяем ответ
                                    var responseMessage =
                                        ConnectionSettingModel.ModbusMaster
                                            .ExecuteCustomMessage<WriteFileResponseMessage>(writeMessage);

                                    //Проверяем записали ли мы данные
                                    if (writeMessage.MessageFrame.Compare(b: responseMessage.MessageFrame) ==
                                        false)
                                        throw new FileLoadException(Properties.Resources.ErrorWritingFile);

                                    //Найдем номер следующиего свободного уровня в памяти устройства.
                                    freeIndexRegistersAddress += (ushort)Math.Ceiling(readCount / 2d);
                                }
                            }

                            progressChanging?.Invoke(arg1: null, arg2: null, arg3: step++);
                        }

                        // One session entry is written per file, after all of that file's
                        // fragments have been sent, and it records the file name as the new value.
                        await Session.AddSessionDetailAsync(name: Properties.Resources.FileUpload,
                            oldValue: null, newValue: fragments.Key, eventType: SessionEventTypeEnum.UploadFile);
                    }

                    return new Promise();
                }
                catch (Exception ex)
                {
                    Logger.Error<Exception>(ex);
                    return new Promise(ex);
                }
            });
        }

        /// <summary>
        ///     Читает и записывает данные в бинарном формате
        /// </summary>
        /// <param name="readingStream">Читаемый hex-файл</param>
        /// <param name="writingStream">Поток, куда записываеи бинарные данные</param>
        private Stream HexParse(FileStream readingStream, Stream writingStream)
        {
            // Parses Intel HEX text and keeps only data records, those with type 00 at characters
            // 7–8. Record addresses are ignored, so the data bytes are joined in file order. Lines
            // that do not start with ':' and records of other types are skipped. For example, a
            // line ":03003000AABBCC.." adds the three bytes AA BB CC. The StreamReader disposes
            // the file stream when it finishes.
            using (var sr = new StreamReader(stream: readingStream))
            {
                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();
                    //проверяем тип и добавляем данные в бинарный массив
                    if (line.StartsWith(value: ":")
                        && int.Parse(s: line.Substring(startIndex: 7, length: 2), style: NumberStyles.HexNumber) ==
                        0) //тип записи 0
                    {
                        var dataCount =
                            int.Parse(s: line.Substring(startIndex: 1, length: 2),
                                style: NumberStyles.HexNumber); //кол-во байт данных 
                        if (dataCount != 0)
                        {
                            var data = line.Substring(startIndex: 9, length: dataCount * 2);
                            var start = 0;
                            do
                            {
                                writingStream.WriteByte(
                                    value: byte.Parse(s: data.Substring(startIndex: start, length: 2),
                                        style: NumberStyles.HexNumber));
                                start += 2;
                            } while (start < dataCount * 2);
                        }
                    }
                }
            }

            writingStream.Position = 0;

            // The image is rewound for GetFragments and must be a multiple of 4 bytes long. For
            // example, 1026 bytes are rejected with FileFormatException.
            if (writingStream.Length % 4 != 0)
                throw new FileFormatException(Properties.Resources.FirmWareMultiple4);

            return writingStream;
        }

        #endregion

        #region Методы проверок

        /// <summary>
        ///     Проверка, есть ли права на запись в регистр (проверка выполняется в локальной базе данных)
        /// </summary>
        /// <param name="register"></param>
        /// <exception cref="SecurityException"></exception>
        protected void HasWritePermission(RegisterModel register)
        {
            // Access is allowed only if the register has a permission entry for the current user's
            // id with Write set. A register with no entries is denied, and a null register throws
            // NullReferenceException.
            var identity = AuthenticationService.CurrentUser.Identity;
            if (register.Permissions.Any(predicate: a => a.UserId == identity.User.Id && a.Write))
                return;
            throw new SecurityException(Properties.Resources.NotPermission);
        }

        /// <summary>
        ///     Проверка прав на запись регистров.
        /// </summary>
        /// <param name="registers">Регистры</param>
        /// <exception cref="SecurityException">У пользователя нет прав на данное действие</exception>
        protected void HasWritePermission(IEnumerable<RegisterModel> registers)
        {
            // Registers are checked in order and the first one without write rights throws. An
            // empty sequence passes.
            var identity = AuthenticationService.CurrentUser.Identity;
            foreach (var register in registers)
                if (!register.Permissions.Any(a => a.UserId == identity.User.Id && a.Write))
                    throw new SecurityException(Properties.Resources.NotPermission);
        }

        /// <summary>
        ///     Определяет тип исключения NModbus SlaveExceptionCode и возвращает соответствующее ему ошибку
        /// </summary>
        /// <param name="ex">Исходное исключение NModbus</param>
        /// <returns>Обёрнутый в Promise Exception соответствующий ошибке</returns>
        private Promise ShowNotification(SlaveException ex)
        {
            // Slave exception code 0x15 becomes ChangingRegNotPossible and 0x16 becomes NotRights.
            // Any other code is returned as a plain Exception that keeps only the original
            // message.
            if (ex.SlaveExceptionCode == 0x15)
                return new Promise(new ModbusServiceException(ExceptionType.ChangingRegNotPossible));
            if (ex.SlaveExceptionCode == 0x16)
                return new Promise(new ModbusServiceException(ExceptionType.NotRights));
            return new Promise(new Exception(ex.Message));
        }

        #endregion
    }
}
