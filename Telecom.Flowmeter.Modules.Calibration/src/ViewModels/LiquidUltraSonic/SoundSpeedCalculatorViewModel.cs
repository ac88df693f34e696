/*
 * Computes a sound speed with the selected method from a user-entered temperature. It also polls
 * the first measuring point's temperature register about once a second so that the reading can be
 * copied into the input. Setup runs only when the metrology assembly is present and valid;
 * otherwise the methods, commands and Temperature stay null. Each assignment to
 * CalculateSpeedSound raises SpeedSoundChanged, selecting a method resets it to 0, and Dispose
 * cancels the polling token.
 */
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BusinessModels = Telecom.Flowmeter.BusinessAccess.Models;
using ModbusRegisters = Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.LiquidUltraSonic
{
    internal class SoundSpeedCalculatorViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Polling interval in milliseconds.
        /// </summary>
        private const int UPDATE_TIME = 1000;

        private DelegateCommand _CalculateCommand;
        private DelegateCommand _TemperatureCopyPasteCommand;
        private WrapperNumber<double> _Temperature;
        private BusinessModels.RegisterModel _temperatureFirstSensorR;
        private ISettingsService _SettingsService;
        /// <summary>
        /// Object passed to every ReadHoldingRegisterAsync call.
        /// </summary>
        private readonly object _blockingObject;
        private object _TemperatureFirstSensor;

        private CancellationTokenSource _cancelToken;
        private double _CalculateSpeedSound;
        private IMethod _MethodSelected;
        private ObservableCollection<IMethod> _MethodItems;
        private DelegateCommand _ExportCommand;

        public event EventHandler<double> SpeedSoundChanged;

        public SoundSpeedCalculatorViewModel(IModbus modbusService, IUnitsService unitsService, INotificationService notificationService,
            ISettingsService settingsService, object blockingObject)
        {
            NotificationService = notificationService;
            ModbusService = modbusService;
            SettingsService = settingsService;
            UnitsService = unitsService;
            Logger = NLog.LogManager.GetCurrentClassLogger();
            _blockingObject = blockingObject;
            Init();
        }

        #region Private

        private void Init()
        {
            // Returning early leaves the commands, Temperature and MethodItems null and never
            // starts polling.
            if (SettingsService.MetrologyAssembly == null || !SettingsService.MetrologyAssembly.IsValid)
                return;
            try
            {

                MethodItems = new ObservableCollection<IMethod>
                {
                    new DieselSpeedForDensityMethod(),
                    new SoundSpeedAirMethod900(),
                    new WaterSpeedTestMethod()
                };
                // LastOrDefault selects the third method, and the setter resets the speed to 0 and
                // raises SpeedSoundChanged.
                MethodSelected = MethodItems.LastOrDefault();
                _cancelToken = new CancellationTokenSource();
                // Register for the first measuring point. First throws if there is none, and the
                // catch below reports that error.
                _temperatureFirstSensorR = ModbusService.GetRegisterByCode(ModbusRegisters.Temperature,
                    ModbusService.DeviceProperties.MeasuringPoints.First().Code);
                // The default 20 and the bounds 0 to 100 are given in Celsius and passed through
                // UnitsService.ConvertFrom.
                Temperature = new WrapperNumber<double>
                    (value: UnitsService.ConvertFrom(UnitsValues.Temperature.Celsius, 20d),
                     minValue: UnitsService.ConvertFrom(UnitsValues.Temperature.Celsius, 0d),
                     maxValue: UnitsService.ConvertFrom(UnitsValues.Temperature.Celsius, 100d));
                TemperatureCopyPasteCommand = new DelegateCommand(TemperatureCopyPasteExecute);
                CalculateCommand = new DelegateCommand(CalculateExecute);
                // Fire-and-forget: the async void method returns at its first await, and the loop
                // keeps running until Dispose cancels.
                TemperatureUpdate(_cancelToken.Token);
                // This initial calculation is the value the parent copies after construction.
                CalculateExecute();
            }
            catch(Exception ex)
            {
                NotificationService.ShowError(ex);
                Logger.Error(ex);
            }
        }

        private async void TemperatureUpdate(CancellationToken token)
        {
            try
            {
                await Task.Run(async () =>
                {
                    do
                    {
                        // A null register means the loop only waits.
                        if (_temperatureFirstSensorR != null)
                        {
                            try
                            {
                                await ModbusService.ReadHoldingRegisterAsync(_temperatureFirstSensorR, _blockingObject);
                                // The raw value is converted by its register type and stored as an
                                // object. The assignment happens on a pool thread.
                                TemperatureFirstSensor = _temperatureFirstSensorR.Value.Convert(_temperatureFirstSensorR.RegisterSystemType);
                            }
                            catch (Exception ex)
                            {
                                // A failed read is logged, and polling continues on the next
                                // interval.
                                Logger.Error(ex);
                            }
                        }

                        // Cancellation throws TaskCanceledException here, which the outer catch
                        // ignores. The loop condition reads the field, which is the same source as
                        // token.
                        await Task.Delay(UPDATE_TIME, token);
                    }
                    while (!_cancelToken.IsCancellationRequested);
                }, token);
            }
            catch (TaskCanceledException)
            {
                //Обработка отмены не нужна
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Public

        public void Dispose()
        {
            // The null check covers an Init that returned early and never created the token.
            _cancelToken?.Cancel();
        }

        private void TemperatureCopyPasteExecute()
        {
            try
            {
                Temperature.Value = Convert.ToDouble(TemperatureFirstSensor);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private void CalculateExecute()
        {
            // An invalid temperature leaves the current speed unchanged, with no message.
            if (!Temperature.Validate())
                return;

            // This throw is outside the try, so it reaches the caller. When called from Init,
            // Init's catch shows and logs it.
            if (MethodSelected == null)
                throw new Exception("Не выбранна методика расчёта.");

            try
            {
                // The entered temperature is in the display units; the method takes Celsius.
                MethodSelected.TemperatureConstW.Value = (float)UnitsService.ConvertFromCurrentTo(UnitsValues.Temperature.Celsius, Temperature.Value);
                // The setter raises SpeedSoundChanged even when the value is unchanged.
                CalculateSpeedSound = MethodSelected.Calculate();
            }
            catch (Exception e)
            {
                NotificationService.ShowError(e);
                Logger.Error(e);
            }
        }

        #endregion

        #region Property

        public double CalculateSpeedSound
        {
            get => _CalculateSpeedSound;
            set
            {
                SetProperty(ref _CalculateSpeedSound, value);
                // Raised unconditionally after SetProperty, whether or not the value changed.
                SpeedSoundChanged?.Invoke(this, CalculateSpeedSound);
            }
        }

        /// <summary>
        /// Значения температуры первого датчика
        /// </summary>
        public object TemperatureFirstSensor
        {
            get => _TemperatureFirstSensor;
            set => SetProperty(ref _TemperatureFirstSensor, value);
        }

        public ISettingsService SettingsService
        {
            get => _SettingsService;
            set => SetProperty(ref _SettingsService, value);
        }
        public WrapperNumber<double> Temperature
        {
            get => _Temperature;
            set => SetProperty(ref _Temperature, value);
        }

        /// <summary>
        /// Both captions are read from UnitsService on each get, so they follow the current units.
        /// </summary>
        public string TemperatureTitle => UnitsService.Captions.TemperatureCaption.Caption;
        public string DensityTitle => UnitsService.Captions.DensityCaption.Caption;

        private INotificationService NotificationService { get; set; }
        private NLog.ILogger Logger { get; set; }
        private IModbus ModbusService { get; set; }
        private IUnitsService UnitsService { get; set; }
        public DelegateCommand TemperatureCopyPasteCommand
        {
            get => _TemperatureCopyPasteCommand;
            set => SetProperty(ref _TemperatureCopyPasteCommand, value);
        }
        public DelegateCommand CalculateCommand
        {
            get => _CalculateCommand;
            set => SetProperty(ref _CalculateCommand, value);
        }

        public ObservableCollection<IMethod> MethodItems
        {
            get => _MethodItems;
            set => SetProperty(ref _MethodItems, value);
        }

        public DelegateCommand ExportCommand
        {
            get => _ExportCommand;
            set => SetProperty(ref _ExportCommand, value);
        }

        public IMethod MethodSelected
        {
            get => _MethodSelected;
            set
            {
                SetProperty(ref _MethodSelected, value);
                // Resetting to 0 raises SpeedSoundChanged with 0. The parent then sets SpeedSound
                // to 0 and hides results until Calculate runs.
                CalculateSpeedSound = 0;
            }
        }

        #endregion
    }
}
