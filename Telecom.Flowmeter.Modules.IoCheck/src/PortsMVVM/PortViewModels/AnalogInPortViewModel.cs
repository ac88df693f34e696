/*
 * Presents one analog input port of the connected device. It maps the port's two HART address
 * fields for writing, then polls the analog value, HART temperature, HART pressure and interface
 * status on a background task. The constructor first resolves registers for port 1 or 2 in
 * InitRegisterMappings, and if that fails nothing else starts. A one-off read through the base
 * ReadRegisters and the polling loop then run side by side, both setting the same bound
 * properties, with NaN meaning there is no reading. Dispose cancels the loop's token and disposes
 * the task once it has ended.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.IoCheck.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.Modules.IoCheck.Services;
using NLog;
using System.Windows.Media;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using System.Linq;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    internal sealed class AnalogInPortViewModel : PortViewModel
    {
        private int _SelectedIndex;
        private ushort _HART1Address;
        private ushort _HART2Address;
        private float _AnalogInValue;
        private float _HartTemperature;
        private float _HartPressure;
        private uint _InterfaceStatus;
        private TestModeEnum _TestMode;

        /// <summary>
        /// Both flags are set only in the InterfaceStatus setter, and each shows the responded text
        /// when its status bit is clear.
        /// </summary>
        public BoolStatusValue IsHartPressureResponded { get; } = new BoolStatusValue(Resources.SensorResponded, Resources.SensorNotResponded);
        public BoolStatusValue IsHartTemperatureResponded { get; } = new BoolStatusValue(Resources.SensorResponded, Resources.SensorNotResponded);

        /// <summary>
        /// These registers are read directly by RegistersRequest rather than through
        /// RegisterMappings, and the loop skips any that stay null.
        /// </summary>
        private RegisterModel _regAnalogInValue;
        private RegisterModel _regIfaceStatus;
        private RegisterModel _regHartTemperature;
        private RegisterModel _regHartPressure;

        /// <summary>
        /// Cancelled in Dispose to stop the polling loop; it stays null when mapping fails, so the
        /// null-conditional calls in Dispose then do nothing.
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        private Task _timerTask;
        
        public AnalogInPortViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, JunctionModel junction) :
            base(modbusService, notificationService, logger, junction)
        {
            // If mapping fails the constructor stops here, so no token, polling task or
            // DisplayName is set.
            if (!InitRegisterMappings())
                return;            

            _cancellationToken = new CancellationTokenSource();
            InitValues();
            // Polling starts right after InitValues is launched without being awaited, so both may
            // update the same properties at once.
            _timerTask = RegistersRequest(_cancellationToken.Token);            
            DisplayName = Resources.AnalogIn + $" {junction.PortNumber} ";
        }
        public override void Dispose()
        {
            _cancellationToken?.Cancel();
            // The continuation runs only after the loop has ended on cancellation, so the task is
            // disposed once it has finished.
            _timerTask?.ContinueWith(t =>
            {
                t.Dispose();
                _timerTask = null;
            });
            base.Dispose();
        }
        protected override bool InitRegisterMappings()
        {
            try
            {
                // A port without a number is treated as port 1, and numbers other than 1 or 2
                // throw into the catch below.
                if (!Junction.PortNumber.HasValue || Junction.PortNumber == 1)
                {
                    _regAnalogInValue = ModbusService.GetRegisterByCode(RegisterCodeEnum.IoAnalogIn1Value);
                    _regIfaceStatus = ModbusService.GetRegisterByCode(RegisterCodeEnum.Interface1Status);

                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_AnalogIn1HART1Address, Accessor.Dynamic().From(() => this.HART1Address)));
                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_AnalogIn1HART2Address, Accessor.Dynamic().From(() => this.HART2Address)));
                }
                else if (Junction.PortNumber == 2)
                {
                    _regAnalogInValue = ModbusService.GetRegisterByCode(RegisterCodeEnum.IoAnalogIn2Value);
                    _regIfaceStatus = ModbusService.GetRegisterByCode(RegisterCodeEnum.Interface2Status);

                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_AnalogIn2HART1Address, Accessor.Dynamic().From(() => this.HART1Address)));
                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_AnalogIn2HART2Address, Accessor.Dynamic().From(() => this.HART2Address)));
                }
                else
                {
                    throw new Exception(string.Format(Resources.MessageRegistersForPortNumberIsNotDefined, Junction.PortNumber, Junction.ShortName));
                }

                // для температуры и давления MeasurePoint зависит от проекта
                var measurePoint = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();
                // Temperature and pressure come from the first measuring point of the device,
                // whichever port this is.
                _regHartTemperature = ModbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, measurePoint.Code);
                _regHartPressure = ModbusService.GetRegisterByCode(RegisterCodeEnum.Pressure, measurePoint.Code);

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including a register lookup that throws, is logged and leaves no
                // partial mappings behind.
                _logger.Error(e);
                RegisterMappings.Clear();
                return false;
            }
        }

        private async void InitValues()
        {
            // Values show NaN until the first successful read, and they go back to NaN if that
            // read fails.
            ClearValues();
            IsAccessible = await ReadRegisters();
            if (!IsAccessible)
                ClearValues();
        }
        private void ClearValues()
        {
            AnalogValue = float.NaN;
            HartTemperature = float.NaN;
            HartPressure = float.NaN;

        }
        public override async void StartTestExecute()
        {
            // Only the HART test mode writes the mapped HART addresses; in any other mode the
            // command does nothing.
            if (TestMode == TestModeEnum.AnalogInTestByHart)
            {
                if (await WriteRegisters())
                {
                    _notificationService.ShowSuccess(Resources.CompletedSuccessfully, true);
                }
                else
                {
                    _notificationService.ShowError(Resources.ExecutedWithError, true);
                }
            }

        }
        private async Task RegistersRequest(CancellationToken token)
        {
            await Task.Run(async () =>
            {
                try
                {
                    // Each pass reads in the order analog value, temperature, pressure, status,
                    // then waits one second before the next pass.
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            if (_regAnalogInValue != null)
                            {
                                _regAnalogInValue.Read();
                                AnalogValue = _regAnalogInValue.Value.Convert<float>();
                            }
                            if (_regHartTemperature != null)
                            {
                                _regHartTemperature.Read();
                                HartTemperature = _regHartTemperature.Value.Convert<float>();
                            }
                            if (_regHartPressure != null)
                            {
                                _regHartPressure.Read();
                                HartPressure = _regHartPressure.Value.Convert<float>();
                            }
                            if (_regIfaceStatus != null)
                            {
                                _regIfaceStatus.Read();
                                InterfaceStatus = _regIfaceStatus.Value.Convert<uint>();
                            }

                            IsAccessible = true;
                        }
                        catch (Exception ex) when (!(ex is OperationCanceledException))
                        {
                            IsAccessible = false;
                            _logger.Error(ex);
                            ClearValues();
                        }
                        // When the token is cancelled, the delay throws TaskCanceledException,
                        // which is the normal way out of the loop.
                        await Task.Delay(1000, token);
                    }
                }
                catch (TaskCanceledException)
                {
                    IsAccessible = false;
                    ClearValues();
                }
                catch (Exception e)
                {
                    IsAccessible = false;
                    _logger.Error(e);
                    ClearValues();
                }
            }, token);
        }

        protected override DrawingImage GetImageSource()
        {
            IImageSource imageSource = null;
            // Index 0 shows the plain analog input picture, and any other index shows the HART
            // check picture.
            if (SelectedIndex == 0)
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.AnalogIn, null);
            }
            else
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.AnalogIn, IoCheckFunctionEnum.HartCheck);
            }

            // The factory can return null, and then no image is shown.
            if (imageSource == null) return null;
            return imageSource.GetImage();
        }

        public int SelectedIndex
        {
            get => _SelectedIndex;
            set
            {
                SetProperty(ref _SelectedIndex, value);
                // The picture is refreshed after every assignment, so changing the selected index
                // swaps the image.
                UpdateImageSource();
            }
        }
        public TestModeEnum TestMode
        {
            get => _TestMode;
            set => SetProperty(ref _TestMode, value);
        }
        public ushort HART1Address
        {
            get => _HART1Address;
            set => SetProperty(ref _HART1Address, value);
        }
        public ushort HART2Address
        {
            get => _HART2Address;
            set => SetProperty(ref _HART2Address, value);
        }
        public float AnalogValue
        {
            get { return _AnalogInValue; }
            set { SetProperty(ref _AnalogInValue, value); }
        }
        public float HartTemperature
        {
            get { return _HartTemperature; }
            set { SetProperty(ref _HartTemperature, value); }
        }
        public float HartPressure
        {
            get { return _HartPressure; }
            set { SetProperty(ref _HartPressure, value); }
        }
        public uint InterfaceStatus
        {
            get { return _InterfaceStatus; }
            set
            {
                // The flags are recomputed on every status read.
                SetProperty(ref _InterfaceStatus, value);
                // A clear bit means the sensor responded: for example, status 0x0200 marks
                // pressure as not responded and temperature as responded.
                IsHartPressureResponded.IsSet = (_InterfaceStatus & 0x0200) == 0;
                IsHartTemperatureResponded.IsSet = (_InterfaceStatus & 0x0400) == 0;
            }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }
    }
}
