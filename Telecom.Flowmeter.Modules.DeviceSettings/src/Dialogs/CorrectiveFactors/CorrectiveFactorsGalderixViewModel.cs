/*
 * Shows and edits a flow meter's corrective-factor registers in a dialog. On activation, Activated
 * checks the connected device's group. For Galderix or density converter devices,
 * InitDensityConverter builds a list of captioned register wrappers chosen by firmware version and
 * reads them all in parallel through GetDataFromDevice. PutDataToDevice later validates and writes
 * only the wrappers marked as changed, and it refuses to write while the device is in Operating
 * mode. The CorrectiveFactors collection and ModeService are the state these steps share.
 * Deactivated clears the list and drops the mode-change subscription.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Telecom.Flowmeter.BusinessAccess.Enums;
    using Telecom.Flowmeter.Common.Models;
    using Telecom.Flowmeter.Common.Utils;
    using Telecom.Flowmeter.Design.BusyIndicators;
    using Telecom.Flowmeter.Services.DiagnosticDevice;
    using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Notification;

    /// <summary>
    /// View model for the corrective-factors dialog, built on ActiveAwareDecorator. It overrides
    /// that base's read, write, activate and deactivate hooks. The Modbus service, notification
    /// service and logger go to the base constructor. The mode service is kept here to gate
    /// writing.
    /// </summary>
    internal sealed class CorrectiveFactorsGalderixViewModel : ActiveAwareDecorator
    {
        #region Data

        /// <summary>
        /// Backing field of CorrectiveFactors. It is null before the first activation, after
        /// Deactivated, and for devices of any group other than the two handled. Assigning this
        /// field directly skips the change notification that the property setter raises.
        /// </summary>
        public ObservableCollection<CorrectiveFactorDto> _CorrectiveFactors;
        /// <summary>
        /// Source of the device work mode. It is read in three places: the constructor, the
        /// mode-change handler, and PutDataToDevice at write time.
        /// </summary>
        private IDiagnosticDeviceService ModeService;
        /// <summary>
        /// Backing field of IsEnabledWriteButton. It is false exactly when the device reported
        /// Operating mode at the last check.
        /// </summary>
        private bool _IsEnabledWriteButton;
        /// <summary>
        /// Shows and hides the busy indicator around each activation.
        /// </summary>
        private BusyIndicatorService busyIndicatorService;
        private CancellationTokenSource cancellationToken;
        /// <summary>
        /// One busy-indicator object is created here and passed to Show on every activation.
        /// </summary>
        private BusyIndicatorWait busyIndicator;
        /// <summary>
        /// The same Modbus service object is also handed to the base constructor. This field is
        /// used for the connection type, device group and firmware version. Register lookups in
        /// GetWrapperRegister go through the base ModbusService property instead.
        /// </summary>
        private IModbus _modbusService;

        #endregion Data

        #region Ctor

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="CorrectiveFactorsGalderixViewModel"/>
        /// </summary>
        public CorrectiveFactorsGalderixViewModel(
            IModbus modbusService,
            INotificationService notificationService,
            NLog.ILogger logger,
            IDiagnosticDeviceService modeService)
         : base(modbusService, notificationService, logger)
        {
            // Stored before the next statement reads DeviceWorkMode from it. Reversing the order
            // would dereference a null field.
            ModeService = modeService;
            // The write button starts disabled in Operational mode and enabled in any other mode;
            // it is kept in step afterwards by the WorkModeChanged handler.
            _IsEnabledWriteButton = ModeService.DeviceWorkMode == OperationModeEnum.Operating ? false : true;
            // This subscription is removed in Deactivated, but the constructor adds it only once,
            // so after one deactivation a later activation no longer tracks mode changes.
            ModeService.WorkModeChanged += ModeService_WorkModeChanged;

            // Resolved through the global service locator rather than taken as a constructor
            // argument. Construction therefore fails if the locator cannot supply a
            // BusyIndicatorService.
            busyIndicatorService = CommonServiceLocator.ServiceLocator.Current.GetInstance<BusyIndicatorService>();
            // A single token source is shared by every activation, and nothing shown observes its
            // token, so a cancel from the busy indicator does not interrupt reads that are already
            // running.
            cancellationToken = new CancellationTokenSource();
            // The only behaviour set on the indicator here is its cancel callback, which captures
            // this view model.
            busyIndicator = new BusyIndicatorWait
            {
                CancelCallback = new Action(() =>
                {
                    // After the first cancel the source stays cancelled, because it is never
                    // recreated.
                    this.cancellationToken.Cancel();
                })
            };
            // Kept for firmware and group checks. Those checks need the connected device, which
            // GetGroupCode reaches only when the connection is not offline.
            _modbusService = modbusService;
        }
        #endregion Ctor

        #region Methods

        /// <summary>
        /// Recomputes the flag from ModeService rather than from the event arguments, so whatever
        /// the event carries is ignored. For example, Operating gives false, and any other mode
        /// gives true. The property setter then notifies bound views.
        /// </summary>
        private void ModeService_WorkModeChanged(object sender, WorkModeEventArgs e)
        {
            IsEnabledWriteButton = ModeService.DeviceWorkMode == OperationModeEnum.Operating ? false : true;
        }

        /// <summary>
        /// Reads the current list again and copies the result to IsEnabled. It does not rebuild the
        /// list, so CorrectiveFactors must be non-null. Between activation and deactivation that
        /// holds for the two handled device groups.
        /// </summary>
        private async Task Init()
        {
            // Awaited, so IsEnabled changes only after every register read has finished.
            var res = await GetDataFromDevice();
            // IsEnabled is set from the read result, and that result is always true once the read
            // task finishes without an exception.
            IsEnabled = res;
        }

        /// <summary>
        /// Builds the captioned register list for the connected firmware version, then reads it
        /// from the device. The collection is assigned before any entry is added. If a lookup
        /// throws partway through, the entries added up to that point stay visible and no read
        /// runs.
        /// </summary>
        async Task InitDensityConverter()
        {
            // A new collection is created on each activation because Deactivated clears it and
            // sets it to null.
            CorrectiveFactors = new ObservableCollection<CorrectiveFactorDto>();
            // The register set and captions depend on the exact firmware version. A version equal
            // to neither constant leaves the list empty, and the read that follows does nothing.
            if (_modbusService.ConnectedDevice.Device.FirmWare.Version == (int)FirmwareVersionEnum.Version_557_300_001)
            {
                // Each entry pairs a caption with a wrapper created at once. Creating the wrapper
                // looks up the register by code, so every register is resolved during building,
                // before any read. These three captions share one resource format, with the index
                // 0, 1 or 2 filling its placeholder.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCalculatingFlowRate, 0), GetWrapperRegister(RegisterCodeEnum.KPrakUserM1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCalculatingFlowRate, 1), GetWrapperRegister(RegisterCodeEnum.KPrakUserM2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCalculatingFlowRate, 2), GetWrapperRegister(RegisterCodeEnum.KPrakUserM3)));
                // Here the numbering runs from 1 to 3, not 0 to 2. The number only fills the
                // caption; the register is chosen solely by its code.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCompensationMassFlowOfTemperature, 1), GetWrapperRegister(RegisterCodeEnum.TempUsrParamA1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCompensationMassFlowOfTemperature, 2), GetWrapperRegister(RegisterCodeEnum.TempUsrParamA2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCompensationMassFlowOfTemperature, 3), GetWrapperRegister(RegisterCodeEnum.TempUsrParamA3)));
                // From this entry on, several captions are fixed literal strings rather than
                // resource strings.
                CorrectiveFactors.Add(new CorrectiveFactorDto("К фактор коррекции плотности", GetWrapperRegister(RegisterCodeEnum.KPrakDensityUser)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К0 для калибровки плотности", GetWrapperRegister(RegisterCodeEnum.KPrakDensity0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К1 для калибровки плотности", GetWrapperRegister(RegisterCodeEnum.KPrakDensity1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К2 для калибровки плотности", GetWrapperRegister(RegisterCodeEnum.KPrakDensity2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К18 для компенсации плотности по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityA)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К19 для компенсации плотности по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityB)));
                // The pressure-compensation registers come in groups of four, AP, BP, CP and DP,
                // for each of the suffixes 1, 2 and 3, and are listed in that order.
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К20А_РС1 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityAP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К20В_РС1 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityBP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К21А_РС1 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityCP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К21В_РС1 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityDP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К20А_РС2 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityAP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К20В_РС2 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityBP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К21А_РС2 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityCP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К21В_РС2 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityDP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К20А_РС3 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityAP3)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К20В_РС3 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityBP3)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К21А_РС3 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityCP3)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Параметр К21В_РС3 для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityDP3)));
                // The two mass-flow compensation entries are numbered 1 and 2, matching the
                // register suffixes Higrd1 and Higrd2.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterMassFlowCompensation, 1), GetWrapperRegister(RegisterCodeEnum.Higrd1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterMassFlowCompensation, 2), GetWrapperRegister(RegisterCodeEnum.Higrd2)));
                // Resonance-frequency entries use indices 0 to 2, matching the register suffixes
                // Fiz0 to Fiz2.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterResonanceFrequency, 0), GetWrapperRegister(RegisterCodeEnum.Fiz0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterResonanceFrequency, 1), GetWrapperRegister(RegisterCodeEnum.Fiz1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterResonanceFrequency, 2), GetWrapperRegister(RegisterCodeEnum.Fiz2)));
                // The adaptive-filter captions come from four related resource formats. Each is
                // filled with 0, 1 or 2 for the three registers of its group.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter, 0), GetWrapperRegister(RegisterCodeEnum.AdaptFltr0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter, 1), GetWrapperRegister(RegisterCodeEnum.AdaptFltr1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter, 2), GetWrapperRegister(RegisterCodeEnum.AdaptFltr2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter2, 0), GetWrapperRegister(RegisterCodeEnum.ZigZagSpeed)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter2, 1), GetWrapperRegister(RegisterCodeEnum.ZigZag1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter2, 2), GetWrapperRegister(RegisterCodeEnum.ZigZag2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter3, 0), GetWrapperRegister(RegisterCodeEnum.ZigZagDens0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter3, 1), GetWrapperRegister(RegisterCodeEnum.ZigZagDens1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter3, 2), GetWrapperRegister(RegisterCodeEnum.ZigZagDens2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter4, 0), GetWrapperRegister(RegisterCodeEnum.ZigZagDensAmp0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter4, 1), GetWrapperRegister(RegisterCodeEnum.ZigZagDensAmp1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter4, 2), GetWrapperRegister(RegisterCodeEnum.ZigZagDensAmp2)));
                // Frequency limits are listed as min/max pairs. In each pair index 0 is the
                // minimum register and index 1 the maximum, first for set 0 and then for set 1.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible, 0), GetWrapperRegister(RegisterCodeEnum.FrqMinControl0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible, 1), GetWrapperRegister(RegisterCodeEnum.FrqMaxControl0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible2, 0), GetWrapperRegister(RegisterCodeEnum.FrqMinControl1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible2, 1), GetWrapperRegister(RegisterCodeEnum.FrqMaxControl1)));
                // This caption is used as is, with no format call, because the difference register
                // has only one entry.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    Properties.Resources.ParameterRangePermissible3, GetWrapperRegister(RegisterCodeEnum.FrqMaxControlDiff)));
                // A literal format string whose placeholder gets 0, 1 or 2 for the three
                // temperature-filter registers.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format("Параметр {0} адаптивного фильтра температуры", 0), GetWrapperRegister(RegisterCodeEnum.TempFit0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format("Параметр {0} адаптивного фильтра температуры", 1), GetWrapperRegister(RegisterCodeEnum.TempFit1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format("Параметр {0} адаптивного фильтра температуры", 2), GetWrapperRegister(RegisterCodeEnum.TempFit2)));
                // The last three entries, zero cutoff, user zero and the user K parameter, close
                // the list for this version.
                CorrectiveFactors.Add(new CorrectiveFactorDto("Отсечка нуля", GetWrapperRegister(RegisterCodeEnum.ExtQZeroUsr_SI)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(Properties.Resources.q0UserZero, GetWrapperRegister(RegisterCodeEnum.Q0Usr_SI)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(Properties.Resources.KParameter, GetWrapperRegister(RegisterCodeEnum.KPrakUser)));
            }

            // Many of the register codes here are the same as in the branch above, but the
            // captions are different, so the same register is labelled by what this firmware
            // version uses it for.
            if (_modbusService.ConnectedDevice.Device.FirmWare.Version == (int)FirmwareVersionEnum.Version_557_300)
            {
                // The first three flow-rate entries are the same as in the other version's list.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCalculatingFlowRate, 0), GetWrapperRegister(RegisterCodeEnum.KPrakUserM1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCalculatingFlowRate, 1), GetWrapperRegister(RegisterCodeEnum.KPrakUserM2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterCalculatingFlowRate, 2), GetWrapperRegister(RegisterCodeEnum.KPrakUserM3)));
                // In this version the nine registers from KPrakDensityUser to KPrakDensityCP1
                // carry temperature coefficients. They hold parameters a, b and c over
                // temperature, three each, numbered 0 to 2.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 0 для компенсации параметра \"a\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityUser)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 1 для компенсации параметра \"a\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensity0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 2 для компенсации параметра \"a\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensity1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 0 для компенсации параметра \"b\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensity2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 1 для компенсации параметра \"b\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityA)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 2 для компенсации параметра \"b\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityB)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 0 для компенсации параметра \"c\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityAP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 1 для компенсации параметра \"c\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityBP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 2 для компенсации параметра \"c\" по температуре", GetWrapperRegister(RegisterCodeEnum.KPrakDensityCP1)));
                // The next five registers, KPrakDensityDP1 through KPrakDensityDP2, hold pressure
                // coefficients. Parameter a uses indices 0 to 2 and parameter b uses indices 0 and
                // 1.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 0 для компенсации параметра \"a\" по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityDP1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 1 для компенсации параметра \"a\" по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityAP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 2 для компенсации параметра \"a\" по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityBP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 0 для компенсации параметра \"b\" по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityCP2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр 1 для компенсации параметра \"b\" по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityDP2)));
                // The remaining four pressure registers keep K20/K21 captions, without the set
                // suffix used in the other version.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр К20А для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityAP3)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр К20В для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityBP3)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр К21А для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityCP3)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    "Параметр К21В для компенсации плотности по давлению", GetWrapperRegister(RegisterCodeEnum.KPrakDensityDP3)));
                // From here to the user K parameter the entries and captions are the same as in
                // the other version.
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterMassFlowCompensation, 1), GetWrapperRegister(RegisterCodeEnum.Higrd1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterMassFlowCompensation, 2), GetWrapperRegister(RegisterCodeEnum.Higrd2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterResonanceFrequency, 0), GetWrapperRegister(RegisterCodeEnum.Fiz0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterResonanceFrequency, 1), GetWrapperRegister(RegisterCodeEnum.Fiz1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterResonanceFrequency, 2), GetWrapperRegister(RegisterCodeEnum.Fiz2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter, 0), GetWrapperRegister(RegisterCodeEnum.AdaptFltr0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter, 1), GetWrapperRegister(RegisterCodeEnum.AdaptFltr1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter, 2), GetWrapperRegister(RegisterCodeEnum.AdaptFltr2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter2, 0), GetWrapperRegister(RegisterCodeEnum.ZigZagSpeed)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter2, 1), GetWrapperRegister(RegisterCodeEnum.ZigZag1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter2, 2), GetWrapperRegister(RegisterCodeEnum.ZigZag2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter3, 0), GetWrapperRegister(RegisterCodeEnum.ZigZagDens0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter3, 1), GetWrapperRegister(RegisterCodeEnum.ZigZagDens1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter3, 2), GetWrapperRegister(RegisterCodeEnum.ZigZagDens2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter4, 0), GetWrapperRegister(RegisterCodeEnum.ZigZagDensAmp0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter4, 1), GetWrapperRegister(RegisterCodeEnum.ZigZagDensAmp1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterAdaptiveFilter4, 2), GetWrapperRegister(RegisterCodeEnum.ZigZagDensAmp2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible, 0), GetWrapperRegister(RegisterCodeEnum.FrqMinControl0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible, 1), GetWrapperRegister(RegisterCodeEnum.FrqMaxControl0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible2, 0), GetWrapperRegister(RegisterCodeEnum.FrqMinControl1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format(Properties.Resources.ParameterRangePermissible2, 1), GetWrapperRegister(RegisterCodeEnum.FrqMaxControl1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    Properties.Resources.ParameterRangePermissible3, GetWrapperRegister(RegisterCodeEnum.FrqMaxControlDiff)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format("Параметр {0} адаптивного фильтра температуры", 0), GetWrapperRegister(RegisterCodeEnum.TempFit0)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format("Параметр {0} адаптивного фильтра температуры", 1), GetWrapperRegister(RegisterCodeEnum.TempFit1)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(
                    string.Format("Параметр {0} адаптивного фильтра температуры", 2), GetWrapperRegister(RegisterCodeEnum.TempFit2)));
                CorrectiveFactors.Add(new CorrectiveFactorDto("Отсечка нуля", GetWrapperRegister(RegisterCodeEnum.ExtQZeroUsr_SI)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(Properties.Resources.q0UserZero, GetWrapperRegister(RegisterCodeEnum.Q0Usr_SI)));
                CorrectiveFactors.Add(new CorrectiveFactorDto(Properties.Resources.KParameter, GetWrapperRegister(RegisterCodeEnum.KPrakUser)));
                // Only this firmware version has the density shift register, so the list is one
                // entry longer than in the other branch.
                CorrectiveFactors.Add(new CorrectiveFactorDto(Properties.Resources.CorrectDensityShift, GetWrapperRegister(RegisterCodeEnum.DensUserShift)));
            }
            // Runs only after the whole list is built, so the parallel read sees a complete
            // collection.
            var res = await GetDataFromDevice();
            IsEnabled = res;
        }

        /// <summary>
        /// Reads every listed register on a pool thread. IsValid is set on the calling thread
        /// before the task starts. A null CorrectiveFactors makes AsParallel throw inside the task,
        /// so the returned task faults.
        /// </summary>
        public override Task<bool> GetDataFromDevice()
        {
            // IsValid is reset to true before each read so the view starts from a valid state
            // whatever the last edit left.
            IsValid = true;
            // Task.Run keeps the blocking register reads off the calling thread.
            return Task.Run(() =>
            {
                // Registers are read in parallel on pool threads, so Read must not depend on the
                // order of the list or on state shared between wrappers. The task always returns
                // true; read failures are not reflected in the result.
                CorrectiveFactors.AsParallel().ForAll(e => e.Wrapper.Read());

                return true;
            });
        }

        /// <summary>
        /// Wraps the register found for a code in the device's register map. It uses the base
        /// ModbusService property, not the stored _modbusService field.
        /// </summary>
        public WrapperRegister GetWrapperRegister(RegisterCodeEnum registerCode)
        {
            try
            {
                // The register is looked up by its code in the connected device's map. An unknown
                // code surfaces here as an exception that is rethrown unchanged, so building the
                // list stops at the first bad code.
                var result = new WrapperRegister(ModbusService.GetRegisterByCode(registerCode));

                return result;
            }
            catch (Exception)
            {
                // The rethrow keeps the original exception and stack trace, so callers see the
                // lookup failure directly.
                throw;
            }
        }

        /// <summary>
        /// Writes changed values in three ordered stages: a mode check, validation of all changed
        /// values, then the writes. A stage that fails faults the returned task with its exception
        /// and skips the later stages. If no wrapper is marked changed, both loops run zero times
        /// and the task returns true with nothing written.
        /// </summary>
        public override Task<bool> PutDataToDevice()
        {
            return Task.Run(() =>
            {
                // The mode is checked inside the task, at write time, rather than trusted from
                // IsEnabledWriteButton, so a switch to Operational after the button was enabled
                // still stops the write.
                if (ModeService.DeviceWorkMode == OperationModeEnum.Operating)
                {
                    // The message comes from a resource so the user sees why the write was
                    // refused.
                    throw new InvalidOperationException(Properties.Resources.MessageChangeDeviceMode);
                }

                // Starts true so that the &= below can only ever clear it.
                bool isAllValid = true;

                // The query is lazy, so both loops below re-run the IsChanged filter; a wrapper
                // whose IsChanged flips between the loops would be validated and written
                // inconsistently.
                var setValues = CorrectiveFactors.Where(e => e.Wrapper.IsChanged);

                // Every changed value is validated before any is written, so one invalid entry
                // blocks the whole write and the device never receives a partial set.
                foreach (var item in setValues)
                {
                    // For example, changed wrappers with IsValid true, false and true give true &
                    // false & true = false. That result leads to the exception below, and nothing
                    // is written.
                    isAllValid &= item.Wrapper.IsValid;
                }

                if (!isAllValid)
                {
                    // Thrown with no message. Callers can tell a validation failure from the mode
                    // refusal by its exception type.
                    throw new System.FormatException();
                }

                // Starts true so that an empty set of changes counts as success.
                bool result = true;

                // Each changed register is written separately and the results are combined with
                // &=, so every write is still tried after one fails and the method returns false
                // if any failed.
                foreach (var item in setValues)
                {
                    // For example, writes that succeed, fail and succeed give true & false & true
                    // = false. The third register is still written.
                    result &= item.Wrapper.Write().IsSuccess;
                }

                return result;
            });
        }
        #endregion


        #region Methods
        /// <summary>
        /// Returns the connected device's group code, or null when the connection type is OffLine.
        /// </summary>
        private object GetGroupCode()
        {
            // Checked first, so ConnectedDevice is not touched while offline.
            if (_modbusService.ConnectionType == ConnectionTypeEnum.OffLine)
                return null;
            // The group code is returned as object so the caller can cast it to a nullable enum,
            // with null standing for an offline connection.
            return _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
        }
        /// <summary>
        /// Shows the busy indicator, builds and reads the list for the supported device groups, and
        /// then hides the indicator. The reads therefore finish while the indicator is still shown.
        /// </summary>
        protected override async Task Activated()
        {
            // Shown before the group check, so unsupported or offline devices also get a brief
            // show and hide.
            busyIndicatorService.Show(this.busyIndicator);
            // GetGroupCode returns null offline, so an offline connection matches neither branch and
            // only the busy indicator is shown and hidden, with no registers loaded.
            DeviceGroupEnum? groupCode = (DeviceGroupEnum?)GetGroupCode();
            // Galderix meters build their list by firmware version, as the density converter does.
            if (groupCode == DeviceGroupEnum.Galderix)
                await InitDensityConverter();
            // For a device of any other group, CorrectiveFactors stays null, as the constructor or
            // the last deactivation left it, and the dialog shows no entries.
            if (groupCode == DeviceGroupEnum.DensityConverter)
                await InitDensityConverter();
            busyIndicatorService.Hide();
        }

        /// <summary>
        /// Contains no await, so the returned task is already complete when the method returns.
        /// </summary>
        protected override async Task Deactivated()
        {
            // Clear runs before the property is set to null so that bound views get a reset
            // notification for the old items.
            CorrectiveFactors?.Clear();
            // Assigned through the property so that bindings are notified of the null collection.
            CorrectiveFactors = null;
            // Removing a handler that is not subscribed has no effect, so a repeated deactivation
            // does no harm.
            ModeService.WorkModeChanged -= ModeService_WorkModeChanged;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Replacing the collection goes through SetProperty so bindings pick up the new instance.
        /// Items added later are reported through the ObservableCollection's own change events.
        /// </summary>
        public ObservableCollection<CorrectiveFactorDto> CorrectiveFactors
        {
            get { return _CorrectiveFactors; }
            set { SetProperty(ref _CorrectiveFactors, value); }
        }

        /// <summary>
        /// Public setter, used by the mode-change handler so the view is notified whenever the mode
        /// flips.
        /// </summary>
        public bool IsEnabledWriteButton
        {
            get { return _IsEnabledWriteButton; }
            set { this.SetProperty(ref this._IsEnabledWriteButton, value); }
        }
     
        /// <summary>
        /// Computed on every read and never announced through a change notification. A view bound
        /// to it keeps the value it first got until it reads the property again. For example, a
        /// developer user gets false (editable), and a user who is neither developer nor service
        /// gets true.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // Editing is allowed only for developer or service users; every other role gets a
                // read-only view.
                return !ModbusService.AuthService.IsDeveloper && !ModbusService.AuthService.IsService;
            }
        }

        #endregion Properties
    }
}
