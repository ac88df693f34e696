/*
 * Edits the Modbus registers of one path: length, angle, the cable delays of sensors A and B, and
 * two further registers with GO_ codes. Init resolves each register on a background thread using
 * the path number and wraps it in a WrapperRegister for binding. It also creates the read and
 * write commands there. Reading goes through the six wrappers in order. Writing first checks that
 * all six are valid, then writes them one after another and combines their results into one
 * notification.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Properties;
using NLog;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.ViewModels
{
    public class PathSetupViewModel : BindableBase
    {
        #region Variables
        private DelegateCommand _ReadValueCommand;
        private DelegateCommand _WriteValueCommand;

        private PathModel _Path;

        private IModbus _modbusService;
        private INotificationService _notificationService;
        private ILogger _logger;
        #endregion

        #region Properties
        private string _ProfileOffsetCoefficientRay;

        private WrapperRegister _LenghtW;
        private WrapperRegister _AngleW;
        private WrapperRegister _DelaySensorA;
        private WrapperRegister _DelaySensorB;
        private WrapperRegister _DelayCableAW;
        private WrapperRegister _DelayCableBW;
        private WrapperRegister _ProfileOffsetCoefficientRayValue;
        private WrapperRegister _ShiftRay;

        #endregion

        /// <summary>
        /// The path is stored in the field rather than through the Path property because nothing is
        /// bound yet, so no change notification is needed.
        /// </summary>
        public PathSetupViewModel(PathModel path, IModbus modbusService, INotificationService notificationService, ILogger logger)
        {
            _notificationService = notificationService;
            _modbusService = modbusService;
            _logger = logger;
            _Path = path;

            // Init is not awaited, so the wrappers and both commands stay null until its
            // background work reaches them. A button bound to ReadValueCommand or
            // WriteValueCommand only gets a command once the PropertyChanged raised by their
            // setters arrives.
            Init();
        }

        private async Task Init()
        {
            try
            {
                // A failed lookup does not stop this block: GetRegisterByCode shows the error and
                // returns null, and that null is handed to WrapperRegister. The outer catch
                // therefore only sees exceptions thrown by the WrapperRegister constructor or the
                // property setters.
                await Task.Run(() =>
                {
                    LenghtW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.PathLength));
                    AngleW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.PathAngle));
                    DelayCableAW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.PathDelayCableSensorA));
                    DelayCableBW = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.PathDelayCableSensorB));

                    // The commands are created after the first four wrappers, so they are never
                    // null once those four lookups are done. They are created before the two GO_
                    // registers are resolved.
                    ReadValueCommand = new DelegateCommand(ReadValueExecute);
                    WriteValueCommand = new DelegateCommand(WriteValueExecute);

                    ProfileOffsetCoefficientRayValue = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.GO_ProfileOffsetCoefficientRayValue));
                    ShiftRay = new WrapperRegister(GetRegisterByCode(RegisterCodeEnum.GO_ShiftRay));
                });
            }
            catch (Exception ex)
            {
                _logger?.Error(ex);
                _notificationService.ShowError(ex, true);
            }

        }

        /// <summary>
        /// The second argument is built from the path number, so path 2 passes "Row2". Any
        /// exception is shown to the user here, and null is returned instead of rethrowing.
        /// </summary>
        private RegisterModel GetRegisterByCode(RegisterCodeEnum code)
        {
            try
            {
                return _modbusService.GetRegisterByCode(code, $"Row{_Path.Number}");

            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
                return null;
            }
        }

        #region Commands & Actions

        /// <summary>
        /// The reads are awaited in this fixed order. The first one that throws, including on a
        /// null wrapper, skips the rest and is reported by the catch.
        /// </summary>
        private async void ReadValueExecute()
        {
            try
            {
                await LenghtW.ReadAsync();
                await AngleW.ReadAsync();
                await DelayCableAW.ReadAsync();
                await DelayCableBW.ReadAsync();
                await ProfileOffsetCoefficientRayValue.ReadAsync();
                await ShiftRay.ReadAsync();
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
            }
        }

        private async void WriteValueExecute()
        {   

            try
            {
                if (!IsValidToWrite())
                {
                    _notificationService.ShowError(Resources.ParametersError, true);
                    return;
                }

                // Each continuation ANDs one write result into this flag, so the flag ends false
                // if any of the six writes reports failure, while the later writes still run. For
                // example, only AngleW failing gives true, false, true, true, true, true, which
                // ends as false and shows ErrorsSaving.
                var isSuccess = true;

                // A faulted write makes t.Result throw inside the continuation. The await then
                // rethrows it, the remaining writes are skipped, and the catch shows the exception
                // instead of ErrorsSaving.
                await LenghtW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await AngleW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await DelayCableAW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await DelayCableBW.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await ProfileOffsetCoefficientRayValue.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);
                await ShiftRay.WriteAsync().ContinueWith(t => isSuccess &= t.Result.IsSuccess);

                if (isSuccess)
                    _notificationService.ShowSuccess(Resources.SavedSuccessfully, true);
                else
                    _notificationService.ShowError(Resources.ErrorsSaving, true);
            }
            catch (Exception ex){
                _notificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// &amp; rather than &amp;&amp; evaluates IsValid on all six wrappers; a null wrapper
        /// throws NullReferenceException, which WriteValueExecute reports as an error.
        /// </summary>
        private bool IsValidToWrite()
        {
            return LenghtW.IsValid & AngleW.IsValid & DelayCableAW.IsValid & DelayCableBW.IsValid & ProfileOffsetCoefficientRayValue.IsValid & ShiftRay.IsValid;
        }
        #endregion

        #region Registers
        /// <summary>
        /// SetProperty raises PropertyChanged so bindings pick up each wrapper when Init assigns it
        /// on the background thread.
        /// </summary>
        public WrapperRegister DelayCableBW
        {
            get { return _DelayCableBW; }
            set { SetProperty(ref _DelayCableBW, value); }
        }

        public WrapperRegister DelayCableAW
        {
            get { return _DelayCableAW; }
            set { SetProperty(ref _DelayCableAW, value); }
        }

        public WrapperRegister AngleW
        {
            get { return _AngleW; }
            set { SetProperty(ref _AngleW, value); }
        }
        public WrapperRegister DelaySensorA
        {
            get { return _DelaySensorA; }
            set { SetProperty(ref _DelaySensorA, value); }
        }

        public WrapperRegister DelaySensorB
        {
            get { return _DelaySensorB; }
            set { SetProperty(ref _DelaySensorB, value); }
        }

        public WrapperRegister LenghtW
        {
            get { return _LenghtW; }
            set { SetProperty(ref _LenghtW, value); }
        } 

        public WrapperRegister ProfileOffsetCoefficientRayValue
        {
            get => _ProfileOffsetCoefficientRayValue;
            set => SetProperty(ref _ProfileOffsetCoefficientRayValue, value);
        }

        public WrapperRegister ShiftRay
        {
            get => _ShiftRay;
            set => SetProperty(ref _ShiftRay, value);
        }
        #endregion

        #region CommonProperties
        /// <summary>
        /// Init and GetRegisterByCode use only the Path number captured at construction. Assigning
        /// a new Path later changes the binding but not the wrappers, which stay tied to the
        /// original row key.
        /// </summary>
        public PathModel Path
        {
            get => _Path;
            set => SetProperty(ref _Path, value);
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
        #endregion

        public string ProfileOffsetCoefficientRay
        {
            get => _ProfileOffsetCoefficientRay;
            set => SetProperty(ref _ProfileOffsetCoefficientRay, value);
        }
    }
}
