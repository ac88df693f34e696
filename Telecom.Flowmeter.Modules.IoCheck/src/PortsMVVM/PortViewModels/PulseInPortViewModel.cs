/*
 * View model for a pulse input port that only monitors. It maps the single pulse-in state register
 * to PulseInState and polls it once a second on a background task until disposed. Each poll's
 * outcome sets IsAccessible, and each decoded value updates IsPulseShorted. Writing and testing do
 * nothing here; setup continues only when the mapping succeeds, and Dispose stops the polling
 * through the shared cancellation source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.IoCheck.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.Modules.IoCheck.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    internal sealed class PulseInPortViewModel : PortViewModel
    {
        #region Поля

        private CancellationTokenSource _cancellationToken;

        private Task _timerTask;

        private string _DisplayName;

        private ushort _PulseInState;

        #endregion

        #region Свойства

        public BoolStatusValue IsPulseShorted { get; } = new BoolStatusValue(Resources.PulseInStateHigh, Resources.PulseInStateLow);
        #endregion

        #region Конструкторы

        public PulseInPortViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, JunctionModel junction) : base(modbusService, notificationService, logger, junction)
        {
            // An unsupported port leaves RegisterMappings empty; returning here means no polling
            // task, no cancellation source and no DisplayName, which Dispose's null-conditional
            // calls tolerate.
            if (!InitRegisterMappings())
            {
                return;
            }

            _cancellationToken = new CancellationTokenSource();

            // InitValues is fire-and-forget, so its read and the loop's first read, which happens
            // without any delay, start at about the same time.
            InitValues();

            _timerTask = RegistersRequest(_cancellationToken.Token);

            DisplayName = Resources.PulseIn;
        }

        private async Task RegistersRequest(CancellationToken token)
        {
            await Task.Run(async () =>
            {
                try
                {
                    while (!token.IsCancellationRequested)
                    {
                        IsAccessible = await ReadRegisters();

                        // Cancelling the token ends the delay with TaskCanceledException, which is
                        // the normal exit path and marks the port inaccessible.
                        await Task.Delay(1000, token);
                    }
                }
                catch (TaskCanceledException)
                {
                    IsAccessible = false;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                    IsAccessible = false;
                    return;
                }
            }, token);
        }

        #endregion

        #region Методы

        public override void Dispose()
        {
            _cancellationToken?.Cancel();

            // The continuation disposes the task and clears the field once the loop has actually
            // finished, instead of blocking here.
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
                // Only an unspecified port number or port 1 is supported; any other number throws,
                // so the catch below logs it and clears the list.
                if (!Junction.PortNumber.HasValue || Junction.PortNumber == 1)
                {
                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.IoPulseInState,
                    Accessor.Dynamic().From(() => PulseInState)));
                }
                else
                {
                    throw new Exception(string.Format(Resources.MessageRegistersForPortNumberIsNotDefined, Junction.PortNumber, Junction.ShortName));
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // With the list cleared, ReadRegisters returns false at once for this instance.
                RegisterMappings.Clear();

                return false;
            }
        }

        private async void InitValues()
        {
            IsAccessible = await ReadRegisters();
        }

        public override void StartTestExecute()
        {

        }

        public override async Task<bool> WriteRegisters()
        {
            // Reports success without confirmation or any Modbus write, so the base write path is
            // never reached for this port.
            return await Task.Run(() => true);
        }
        #endregion

        protected override System.Windows.Media.DrawingImage GetImageSource()
        {
            // Runs during the base constructor; if the factory returns null, the image is left
            // null.
            return ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.PulseIn)?.GetImage();
        }

        public ushort PulseInState
        {
            get { return _PulseInState; }
            set
            {
                SetProperty(ref _PulseInState, value);

                // Any non-zero raw value counts as set: 0 clears IsSet, while 1 or 5 sets it.
                IsPulseShorted.IsSet = PulseInState != 0;
            }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                SetProperty(ref _DisplayName, value);
            }
        }
    }
}
