using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Managers;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Units.Converters;
using Unity;

namespace Telecom.Flowmeter.Services.Units
{
    /// <summary>
    /// Сервис работы с системой единиц расчёта и измерения.
    /// </summary>
    public class UnitsService : CommonService, IUnitsService
    {
        private IModbus _modbusService;
        private Dictionary<UnitsEnum, IUnitsConvert> _UnitsConverter;

        /// <summary>
        /// Событие об изменении системы единиц.
        /// </summary>
        public event EventHandler UnitsChanged;

        public UnitsService(IUnityContainer container, IModbus modbusService) : base(container)
        {
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            Init();
        }

        /// <summary>
        /// Событие подключения/отключения от устройства.
        /// </summary>
        private void ModbusService_ConnectionChanged(Modbus.EventArgs.ConnectDeviceEventArg e)
        {
            // The handler runs on the dispatcher so that defaults and converters are swapped on
            // the same thread that raises UnitsChanged; if Dispather is null the whole update is
            // skipped.
            Dispather?.Invoke(() =>
            {
                if (e.ConnectionType == ConnectionTypeEnum.OnLine || e.ConnectionType == ConnectionTypeEnum.OffLine)
                {
                    // Only an online or offline connection reaches here, and at that point
                    // ConnectedDevice is read without a null check, so it must already be set when
                    // ConnectionChanged fires.
                    var firmWareId = _modbusService.ConnectedDevice.Device.FirmWare.Id;
                    // Defaults must be loaded before CreateUnitsConverter, which returns null
                    // while UnitsDefaults is null.
                    UnitsDefaults = SqliteAccessService.UnitsDefaults.GetAllByFirmWareId(firmWareId);

                    UnitsConverter = CreateUnitsConverter();
                }
                else
                {
                    // The converter is cleared before the defaults, so the setter refreshes
                    // captions with null and raises no UnitsChanged.
                    UnitsConverter = null;
                    UnitsDefaults = null;
                }
            });
        }

        /// <summary>
        /// Инициализировать служебные данные.
        /// </summary>
        private void Init()
        {
            SqliteAccessService.UnitModes.CollectionChanged += Units_CollectionChanged;
            Units = SqliteAccessService.Units.GetAll();
            UnitsModes = SqliteAccessService.UnitModes.GetAll();
            Captions = new Caption();
        }

        private void Units_CollectionChanged(object sender, EventTypeEnum e)
        {
            // The reload runs on a worker thread, so UnitsConverter can be replaced while the
            // dispatcher is reading it; the setter marshals only the event back to the dispatcher.
            Task.Run(() =>
            {
                UnitsModes = SqliteAccessService.UnitModes.GetAll();

                // This rebuild happens even with no device connected; while UnitsDefaults is null
                // it yields null, which also clears any converter.
                UnitsConverter = CreateUnitsConverter();
            });
        }

        public override void Dispose()
        {
            base.Dispose();

            SqliteAccessService.UnitModes.CollectionChanged -= Units_CollectionChanged;
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }

        /// <summary>
        /// Получает заголовок для указанного типа системы единиц.
        /// </summary>
        /// <param name="units">Система единиц, для которой запрашивается заголовок.</param>
        /// <returns>Одна из записей <see cref="UnitsValueModel"/> или пустой объект, если файл единиц отсутствует или же пустой объект, если не удаётся определить активную запись единицы измерения.</returns>
        public UnitsValueModel GetCaption(UnitsEnum units)
        {
            // With no device connected, an empty model is returned instead of a caption.
            if (UnitsConverter == null)
            {
                return new UnitsValueModel();
            }

             // This throws if units has no key, which means the code was missing from the Units
             // table when the converter was built.
             return UnitsConverter[units].GetCaption();
        }

        /// <summary>
        /// Преобразовать значение из указанной единицы измерения в текущую.
        /// </summary>
        /// <param name="units">Единица измерения значения <paramref name="value"/>.</param>
        /// <param name="value">Значения.</param>
        /// <returns>Конвертированное значение для текущей единицы измерения.</returns>
        public double GetUnitsValue(UnitsEnum? units, double value)
        {
            if (UnitsConverter == null)
            {
                // With no converter, the result is 0 rather than the unconverted value, so a
                // reading taken before a device connects shows as zero.
                return 0;
            }

            if (!units.HasValue)
            {
                // A register with no unit is passed through unchanged.
                return value;
            }

            return UnitsConverter[units.Value].Convert(value);
        }

        /// <summary>
        /// Формирует словарь методов конвертаций.
        /// </summary>
        private Dictionary<UnitsEnum, IUnitsConvert> CreateUnitsConverter()
        {
            // Null is returned until all three sources are loaded; Units and UnitsModes come from
            // Init, and UnitsDefaults comes only from a connect.
            if (UnitsModes == null || Units == null || UnitsDefaults == null)
            {
                return null;
            }

            var unitsValues = SqliteAccessService.UnitValues.GetAll();

            // There is one converter per unit code in Units. A duplicate code makes ToDictionary
            // throw, and a code with no matching mode or default makes First throw inside
            // FactoryConverter.
            var dictionary = Units.Select(e => e.Code)
                                  .ToDictionary(e => e, _ => FactoryConverter(_, unitsValues.Where(m => m.UnitsId == (int)_)));

            return dictionary;
        }

        /// <summary>
        /// Фабрика создания методов конвертаций.
        /// </summary>
        /// <param name="units">Система единиц.</param>
        private IUnitsConvert FactoryConverter(UnitsEnum units, IEnumerable<UnitsValueModel> unitsValues)
        {
            //Если составляющее единицы имеет температуру
            if (units == UnitsEnum.Temperature)
            {
                // Temperature gets its own converter type and all other units share UnitsConvert;
                // both take the same three inputs.
                return new TemperatureUnitsConvert(UnitsModes.First(m => m.UnitsId == (int)UnitsEnum.Temperature),
                                                   UnitsDefaults.First(m => m.UnitsId == (int)UnitsEnum.Temperature),
                                                   unitsValues.ToArray());
            }
            else
            {
                return new UnitsConvert(UnitsModes.First(m => m.UnitsId == (int)units),
                                        UnitsDefaults.First(m => m.UnitsId == (int)units),
                                        unitsValues.ToArray());
            }
        }

        /// <summary>
        /// Получает значение регистра в текущей системе единиц.
        /// </summary>
        /// <param name="register">Регистр.</param>
        /// <returns>Объект <see cref="double"/> или 0, если тип регистра не поддерживается,
        /// или же в качестве параметра <paramref name="register"/> был передан пустой объект.</returns>
        public double GetUnitsValue(RegisterModel register)
        {
            // Any failure, whether from decoding the register value or from a converter lookup, is
            // swallowed and reported as 0.
            try
            {
                if (register == null)
                {
                    return 0;
                }

                if (register.RegisterSystemType == typeof(double))
                {
                    // The raw value is decoded according to the register's declared system type;
                    // any type other than these four yields 0.
                    var value = ModbusConverter.Convert<double>(register.Value);

                    return GetUnitsValue(register.Units?.Code, value);
                }
                else if (register.RegisterSystemType == typeof(float))
                {
                    var value = ModbusConverter.Convert<float>(register.Value);

                    return GetUnitsValue(register.Units?.Code, value);
                }
                else if (register.RegisterSystemType == typeof(ushort))
                {
                    var value = ModbusConverter.Convert<ushort>(register.Value);

                    return GetUnitsValue(register.Units?.Code, value);
                }
                else if (register.RegisterSystemType == typeof(uint))
                {
                    var value = ModbusConverter.Convert<uint>(register.Value);

                    return GetUnitsValue(register.Units?.Code, value);
                }

                return 0;
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// Получает заголовок для указанного регистра.
        /// </summary>
        /// <param name="register">Регистр.</param>
        /// <returns>Одна из записей <see cref="UnitsValueModel"/> или пустой объект, если файл единиц отсутствует или же пустой объект, если не удаётся определить активную запись единицы измерения.</returns>
        public UnitsValueModel GetCaption(RegisterModel register)
        {
            if (register == null || register.Units == null || UnitsConverter == null)
            {
                return new UnitsValueModel();
            }

            return UnitsConverter[register.Units.Code].GetCaption();
        }

        /// <summary>
        /// Преобразует величину из единицы измерения регистра в текущую в добавленную в файл единиц.
        /// </summary>
        /// <param name="unitsValueCode">Код единицы измерения регистра.</param>
        /// <param name="value">Конвертируемая величина.</param>
        /// <returns>Конвертированная величина.</returns>
        public double ConvertFrom(int unitsValueCode, double value)
        {
            if (UnitsConverter == null)
            {
                return 0;
            }

            //Получает по коду единиц конвертор текущей единицы измерения
            var result = UnitsConverter.FirstOrDefault(e => e.Value.FindUnitsValue(unitsValueCode) != null);

            // KeyValuePair is a struct, so when nothing matches FirstOrDefault returns a pair with
            // a null Value rather than null.
            if (result.Value == null)
            {
                return 0;
            }

            return result.Value.ConvertFrom(unitsValueCode, value);
        }

        /// <summary>
        /// Преобразует величину из текущей единицы измерения к единице измерения связанной с регистром.
        /// </summary>
        /// <param name="unitsValueCode">Код единицы измерения регистра.</param>
        /// <param name="value">Конвертируемая величина.</param>
        /// <returns>Конвертированная величина.</returns>
        public double ConvertFromCurrentTo(int unitsValueCode, double value)
        {
            if (UnitsConverter == null)
            {
                return 0;
            }

            //Получает по коду единиц конвертор текущей единицы измерения
            var result = UnitsConverter.FirstOrDefault(e => e.Value.FindUnitsValue(unitsValueCode) != null);

            if (result.Value == null)
            {
                return 0;
            }

            return result.Value.ConvertFromCurrentTo(unitsValueCode, value);
        }

        private Dictionary<UnitsEnum, IUnitsConvert> UnitsConverter
        {
            get => _UnitsConverter;
            set
            {
                _UnitsConverter = value;
                // Captions are refreshed on every assignment, including null, so they are cleared
                // when the device disconnects.
                Captions.SetCaption(UnitsConverter);

                // UnitsChanged is raised only when a converter exists. Unlike the connection
                // handler, this call has no null check on Dispather.
                if (_UnitsConverter != null)
                {
                    Dispather.Invoke(() => UnitsChanged?.Invoke(this, EventArgs.Empty));
                }
            }
        }

        private IEnumerable<UnitsModeModel> UnitsModes { get; set; }

        private IEnumerable<UnitsModel> Units { get; set; }

        private IEnumerable<UnitsDefaultModel> UnitsDefaults { get; set; }

        /// <summary>
        /// The Captions object is created once in Init and then only updated through SetCaption, so
        /// holders of the reference stay valid.
        /// </summary>
        public Caption Captions { get; private set; }
    }
}
