/*
 * Edits the four Modbus registers of one measuring point: cutoff flow, diameter, and the minimum
 * and maximum of the volume-flow range. The constructor resolves each register by code and
 * measuring-point number in a background Init and wraps it in a WrapperRegister that the view
 * binds to. ReadValueCommand reads all four from the device in a fixed order. WriteValueCommand
 * first checks that every wrapper is valid, then writes them one after another and shows a single
 * success or error notification.
 */
using System.Threading.Tasks;
using System;
using Prism.Commands;
using Telecom.Flowmeter.BusinessAccess.Accessories.Networking;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using NLog;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Models;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Properties;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.ViewModels
{
    internal class MeasurePointSetupViewModel : BindableBase
    {
        #region Variables
        private DelegateCommand _ReadValueCommand;
        private DelegateCommand _WriteValueCommand;

        private IModbus _modbusService;
        private INotificationService _notificationService;
        private ILogger _logger;
        #endregion

        #region Properties
        private WrapperRegister _CutoffFlowW;
        private WrapperRegister _DiameterMeasurePointW;
        private WrapperRegister _RangeVolumeFlowMaxW;
        private WrapperRegister _RangeVolumeFlowMinW;

        private MeasurePointModel _MeasurePoint;
        #endregion

        /// <summary>
        /// MeasurePoint is assigned before Init runs because GetRegisterByCode reads
        /// MeasurePoint.Number to build the register key. The commands are created before Init, so
        /// they can be bound at once even though the wrappers are not there yet.
        /// </summary>
        public MeasurePointSetupViewModel(MeasurePointModel measurePoint, IModbus modbusService, INotificationService notificationService, ILogger logger)
        {
            MeasurePoint = measurePoint;

            _notificationService = notificationService;
            _modbusService = modbusService;
            _logger = logger;

            ReadValueCommand = new DelegateCommand(ReadValueExecute);
            WriteValueCommand = new DelegateCommand(WriteValueExecute);

            // Init is not awaited, so the constructor returns while the registers are still being
            // resolved; until then the wrapper properties are null.
            Init();
        }

        /// <summary>
        /// The lookups run on a thread pool thread, and the wrapper setters raise change
        /// notifications from there. If one lookup throws, the wrappers assigned before it stay set
        /// and the later ones stay null; the exception is logged and shown because the Task.Run is
        /// awaited inside the try.
        /// </summary>
        private async Task Init()
        {
            try
            {
                await Task.Run(() =>
                {
                    CutoffFlowW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.MeasurePointCutoffFlow));
                    DiameterMeasurePointW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.MeasurePointDiameter));
                    RangeVolumeFlowMinW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.MeasurePointValueRangeQMin));
                    RangeVolumeFlowMaxW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.MeasurePointValueRangeQMax));
                });
            }
            catch (Exception ex)
            {
                _logger?.Error(ex);
                _notificationService.ShowError(ex, true);
            }

        }

        /// <summary>
        /// The second argument is built from the point number, so point 3 passes "Mp3". Unlike the
        /// path view model, a lookup failure here is not caught locally and propagates to Init.
        /// </summary>
        private RegisterModel GetRegisterByCode(RegisterCodeEnum code)
        {
            return _modbusService.GetRegisterByCode(code, $"Mp{MeasurePoint.Number}");
        }

        #region Commands & Actions

        public MeasurePointModel MeasurePoint
        {
            get => _MeasurePoint;
            set => SetProperty(ref _MeasurePoint, value);
        }

        public DelegateCommand ReadValueCommand 
        { 
            get => _ReadValueCommand; 
            set => SetProperty(ref _ReadValueCommand, value); 
        }

        public DelegateCommand WriteValueCommand 
        { 
            get => _WriteValueCommand; 
            set => SetProperty(ref _WriteValueCommand, value); 
        }

        /// <summary>
        /// The non-short-circuit &amp; evaluates IsValid on all four wrappers even after one is
        /// false; a null wrapper throws here, and WriteValueExecute catches it.
        /// </summary>
        private bool IsValidToWrite()
        {
            return CutoffFlowW.IsValid & DiameterMeasurePointW.IsValid & RangeVolumeFlowMaxW.IsValid & RangeVolumeFlowMinW.IsValid;
        }

        /// <summary>
        /// async void is needed for the command handler; a null wrapper, such as while Init is
        /// still running or after it failed, is reported like any other error.
        /// </summary>
        private async void WriteValueExecute()
        {
            try
            {
                if (!IsValidToWrite())
                {
                    _notificationService.ShowError(Resources.ParametersError, true);
                    return;
                }

                // The flag starts true and each continuation ANDs in one write result, so a single
                // failed write makes it false without skipping the writes after it. For example,
                // results true, false, true, true give false and show ErrorsSaving.
                var isSuccess = true;

                // If a write task faults, t.Result throws an AggregateException, so the
                // continuation faults and the await rethrows it. The remaining writes are then
                // skipped and the catch below reports the error.
                await CutoffFlowW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await DiameterMeasurePointW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await RangeVolumeFlowMaxW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await RangeVolumeFlowMinW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);

                if (isSuccess)
                    _notificationService.ShowSuccess(Resources.SavedSuccessfully, true);
                else
                    _notificationService.ShowError(Resources.ErrorsSaving, true);
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// A failed or null wrapper stops the remaining reads, and the exception is reported
        /// through the notification service.
        /// </summary>
        private async void ReadValueExecute()
        {
            try
            {
                // The reads are awaited one at a time in this fixed order, so the device sees only
                // one request from this view model at a time.
                await CutoffFlowW.ReadAsync();
                await DiameterMeasurePointW.ReadAsync();
                await RangeVolumeFlowMaxW.ReadAsync();
                await RangeVolumeFlowMinW.ReadAsync();
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
            }
        }
        #endregion

        #region Registers
        /// <summary>
        /// SetProperty raises PropertyChanged, so bindings pick up each wrapper when Init assigns
        /// it after the view is already shown.
        /// </summary>
        public WrapperRegister CutoffFlowW
        {
            get { return _CutoffFlowW; }
            set { SetProperty(ref _CutoffFlowW, value); }
        }
        public WrapperRegister DiameterMeasurePointW
        {
            get { return _DiameterMeasurePointW; }
            set { SetProperty(ref _DiameterMeasurePointW, value); }
        }
        public WrapperRegister RangeVolumeFlowMaxW
        {
            get { return _RangeVolumeFlowMaxW; }
            set { SetProperty(ref _RangeVolumeFlowMaxW, value); }
        }

        public WrapperRegister RangeVolumeFlowMinW
        {
            get { return _RangeVolumeFlowMinW; }
            set { SetProperty(ref _RangeVolumeFlowMinW, value); }
        }
        #endregion
    }
}
