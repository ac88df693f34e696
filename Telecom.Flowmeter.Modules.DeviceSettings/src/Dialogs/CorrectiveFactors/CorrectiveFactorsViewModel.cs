/*
 * Backs a dialog that lists a device's corrective-factor registers, reads them all from the device
 * and writes back the ones the user changed. On activation a busy indicator is shown while the
 * device group, known only on an online connection, picks one of two fixed register lists. Each
 * entry pairs a display label with a register wrapper built by GetWrapperRegister, and the whole
 * list is then read in parallel. PutDataToDevice refuses to run in Operating mode, checks every
 * changed entry before writing any, and reports whether all writes succeeded. The same work-mode
 * test drives IsEnabledWriteButton through a WorkModeChanged subscription that Deactivated
 * removes.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
	/// <summary>
	/// Overrides Activated, Deactivated, GetDataFromDevice and PutDataToDevice of
	/// ActiveAwareDecorator, and relies on its ModbusService, IsEnabled, IsValid and SetProperty
	/// members.
	/// </summary>
	internal sealed class CorrectiveFactorsViewModel : ActiveAwareDecorator
	{
		#region Private members

		/// <summary>
		/// Source of the device work mode; both the write-button state and the guard in
		/// PutDataToDevice compare it with OperationModeEnum.Operating.
		/// </summary>
		private IDiagnosticDeviceService ModeService;

		private BusyIndicatorService busyIndicatorService;
		/// <summary>
		/// Cancelled only by the busy indicator's cancel callback set up in the constructor.
		/// </summary>
		private System.Threading.CancellationTokenSource cancellationToken;
		private BusyIndicatorWait busyIndicator;
		
		#region _CorrectiveFactors

		/// <summary>
		/// Backing store for CorrectiveFactors; it is null before the first Activated and again
		/// after Deactivated.
		/// </summary>
		public ObservableCollection<CorrectiveFactorDto> _CorrectiveFactors;
		
		#endregion

		#region _IsEnabledWriteButton

		/// <summary>
		/// Seeded in the constructor and refreshed by ModeService_WorkModeChanged; change it
		/// through IsEnabledWriteButton so the setter's SetProperty runs.
		/// </summary>
		private bool _IsEnabledWriteButton;

		#endregion

		#region IsReadOnly

		/// <summary>
		/// True unless the logged-in user is a developer or a service user; either role alone makes
		/// the factors editable.
		/// </summary>
		public bool IsReadOnly => !ModbusService.AuthService.IsDeveloper &&!ModbusService.AuthService.IsService;

		#endregion

		#endregion

		#region ctor

		/// <summary>
		/// Keeps the Modbus service twice: it goes to the base class and into _modbusService, which
		/// GetGroupCode reads.
		/// </summary>
		public CorrectiveFactorsViewModel(
			IModbus					modbusService,
			INotificationService	notificationService,
			ILogger					logger,
			IDiagnosticDeviceService modeService)
			: base
			  (
				modbusService, 
				notificationService, 
				logger
			   )
		{
			ModeService = modeService;
			_modbusService = modbusService;
			// Sets the starting state straight into the field so no change notice is raised during
			// construction; any mode other than Operating enables writing.
			_IsEnabledWriteButton = ModeService.DeviceWorkMode != OperationModeEnum.Operating;

			// This subscription is made once here, and Deactivated removes it.
			ModeService.WorkModeChanged += ModeService_WorkModeChanged;

			busyIndicatorService = CommonServiceLocator.ServiceLocator.Current.GetInstance<BusyIndicatorService>();
			cancellationToken = new System.Threading.CancellationTokenSource();
			// Cancelling the indicator cancels cancellationToken; the source is created once per
			// view model, not per activation.
			busyIndicator = new BusyIndicatorWait() { CancelCallback = () => { cancellationToken.Cancel(); } };

		}

		/// <summary>
		/// The event arguments are ignored; the state is recomputed from
		/// ModeService.DeviceWorkMode, so it matches whatever mode the service reports at that
		/// moment.
		/// </summary>
		private void ModeService_WorkModeChanged(object sender, Telecom.Flowmeter.Services.DiagnosticDevice.EventModels.WorkModeEventArgs e)
		{
			IsEnabledWriteButton = ModeService.DeviceWorkMode != OperationModeEnum.Operating;
		}

		#endregion

		#region Init

		/// <summary>
		/// Builds the flowmeter list, then reads it from the device. Entries are added in display
		/// order, and each label is a resource format filled with an index and, for the
		/// compensation groups, a letter, e.g. ParameterTemperatureCompensation2 with 3 and "a" for
		/// register ParameterTemperatureCompensation2O23.
		/// </summary>
		private async Task Init()
		{
			// A fresh collection replaces any earlier one, so a repeated activation does not
			// duplicate rows.
			CorrectiveFactors = new ObservableCollection<CorrectiveFactorDto>();

			// Each GetWrapperRegister call looks up its register when the row is created; if a
			// code is unknown the exception leaves Init here and the list stays partly built.
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCalculatingFlowRate, 0), GetWrapperRegister(RegisterCodeEnum.ParameterCalculatingFlowRate0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCalculatingFlowRate, 1), GetWrapperRegister(RegisterCodeEnum.ParameterCalculatingFlowRate1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCalculatingFlowRate, 2), GetWrapperRegister(RegisterCodeEnum.ParameterCalculatingFlowRate2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 0, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O20)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 1, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O21)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 2, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O22)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 3, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O23)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 4, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O24)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 5, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O25)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 0, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B20)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 1, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B21)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 2, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B22)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 3, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B23)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 4, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B24)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 5, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B25)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 0, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOA0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 1, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOA1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 2, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOA2)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 0, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOB0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 1, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOB1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 2, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOB2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterMassFlowCompensation, 1), GetWrapperRegister(RegisterCodeEnum.ParameterMassFlowCompensationK1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterMassFlowCompensation, 2), GetWrapperRegister(RegisterCodeEnum.ParameterMassFlowCompensationK2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 0), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 1), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 2), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2_1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2_2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible, 0), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissibleOpt0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible, 1), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissibleOpt1)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible2, 0), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible2_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible2, 1), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible2_1)));

			// This label is used as is, with no format arguments.
			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.ParameterRangePermissible3, GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible3)));

			// These labels come from a literal format string instead of Resources, so they are not
			// localised with the other entries.
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 0), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureAdaptiveFilter0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 1), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureAdaptiveFilter1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 2), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureAdaptiveFilter2)));
			
			CorrectiveFactors.Add(new CorrectiveFactorDto("Отсечка нуля", GetWrapperRegister(RegisterCodeEnum.q0ZeroCutOff)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.q0UserZero, GetWrapperRegister(RegisterCodeEnum.q0UserZero)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.KParameter, GetWrapperRegister(RegisterCodeEnum.ParameterCorrectConversionCoeffs)));
			// Only the flowmeter list includes the density-shift correction.
			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.CorrectDensityShift, GetWrapperRegister(RegisterCodeEnum.ParameterCorrectDensityShift)));

			// The list must be complete before this call because GetDataFromDevice reads every
			// entry in CorrectiveFactors.
			var res = await GetDataFromDevice();
			// IsEnabled is set only when the read returns; a read that throws leaves it unchanged
			// and passes the exception on to Activated.
			IsEnabled = res;
		}

		#endregion

		/// <summary>
		/// Density-converter variant of Init, with its own register set: it adds three mass-flow
		/// temperature terms and a third temperature-compensation group "c", keeps only indices 0-2
		/// of groups "a" and "b", and has no density-shift row.
		/// </summary>
		private async Task InitDensityConverter()
		{
			CorrectiveFactors = new ObservableCollection<CorrectiveFactorDto>();

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCalculatingFlowRate, 0), GetWrapperRegister(RegisterCodeEnum.ParameterCalculatingFlowRate0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCalculatingFlowRate, 1), GetWrapperRegister(RegisterCodeEnum.ParameterCalculatingFlowRate1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCalculatingFlowRate, 2), GetWrapperRegister(RegisterCodeEnum.ParameterCalculatingFlowRate2)));

			// These labels take an index that starts at 1, matching the K1 to K3 register codes.
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCompensationMassFlowOfTemperature, 1), GetWrapperRegister(RegisterCodeEnum.ParameterCompensationMassFlowOfTemperatureK1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCompensationMassFlowOfTemperature, 2), GetWrapperRegister(RegisterCodeEnum.ParameterCompensationMassFlowOfTemperatureK2)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterCompensationMassFlowOfTemperature, 3), GetWrapperRegister(RegisterCodeEnum.ParameterCompensationMassFlowOfTemperatureK3)));
			
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 0, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O20)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 1, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O21)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 2, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2O22)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 0, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B20)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 1, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B21)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 2, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2B22)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 0, "c"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2C20)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 1, "c"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2C21)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterTemperatureCompensation2, 2, "c"), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureCompensation2C22)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 0, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOA0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 1, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOA1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 2, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOA2)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 0, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOB0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 1, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOB1)));

			// Labels here are filled with a coefficient name instead of an index.
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterForPressureDensity, "К20A"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensationOB2)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterForPressureDensity, "K20B"), GetWrapperRegister(RegisterCodeEnum.ParameterForPressureDensityK20B)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterForPressureDensity, "K21A"), GetWrapperRegister(RegisterCodeEnum.ParameterForPressureDensityK21A)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterForPressureDensity, "K21B"), GetWrapperRegister(RegisterCodeEnum.ParameterForPressureDensityK21B)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterMassFlowCompensation, 1), GetWrapperRegister(RegisterCodeEnum.ParameterMassFlowCompensationK1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterMassFlowCompensation, 2), GetWrapperRegister(RegisterCodeEnum.ParameterMassFlowCompensationK2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 0), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 1), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 2), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2_1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2_2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible, 0), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissibleOpt0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible, 1), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissibleOpt1)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible2, 0), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible2_0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible2, 1), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible2_1)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.ParameterRangePermissible3, GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible3)));

			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 0), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureAdaptiveFilter0)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 1), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureAdaptiveFilter1)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 2), GetWrapperRegister(RegisterCodeEnum.ParameterTemperatureAdaptiveFilter2)));

			CorrectiveFactors.Add(new CorrectiveFactorDto("Отсечка нуля", GetWrapperRegister(RegisterCodeEnum.q0ZeroCutOff)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.q0UserZero, GetWrapperRegister(RegisterCodeEnum.q0UserZero)));
			CorrectiveFactors.Add(new CorrectiveFactorDto(Resources.KParameter, GetWrapperRegister(RegisterCodeEnum.ParameterCorrectConversionCoeffs)));

			// Same read-and-enable step as at the end of Init.
			var res = await GetDataFromDevice();
			IsEnabled = res;
		}

		#region GetDataFromDevice

		/// <summary>
		/// Reads every register wrapper on a thread-pool task and returns true once all reads
		/// finish. If any Read throws, ForAll ends in an AggregateException and the task faults
		/// instead of returning false.
		/// </summary>
		public override Task<bool> GetDataFromDevice()
		{
			// Cleared to true before reading; nothing in this method sets it back to false.
			IsValid = true;

			return Task.Run
				(
					() =>
					{
						// PLINQ runs the reads at the same time on several threads, so they finish
						// in no fixed order; each wrapper reads only its own register.
						CorrectiveFactors.AsParallel().ForAll
						(
							e =>
							{
								e.Wrapper.Read();
							}
						);
						
						// Always true when every read returns without throwing; a failed read
						// shows up as an exception, not as false.
						return true;
					}
				);
		}

		/// <summary>
		/// Wraps the register that the Modbus service maps to a code, for use in a
		/// CorrectiveFactorDto row.
		/// </summary>
		public WrapperRegister GetWrapperRegister(RegisterCodeEnum registerCode)
		{
			try
			{
				// A code missing from the device's register map makes this lookup throw, and one
				// bad code stops the building of the whole list.
				var register = ModbusService.GetRegisterByCode(registerCode);

				return new WrapperRegister(register);
			}
			catch (Exception e)
			{
				// Debug.WriteLine only writes in builds with DEBUG defined, so release builds
				// rethrow without logging anything.
				Debug.WriteLine($"CodeEnum not found {registerCode},{e}");
				// A bare throw keeps the original stack trace for the caller.
				throw;
			}
		}
		#endregion

		#region PutDataToDevice

		/// <summary>
		/// Writes only the changed entries, in two passes: first all are checked, then all are
		/// written. On a thread-pool task it throws InvalidOperationException in Operating mode and
		/// FormatException if any changed entry is invalid; otherwise it returns true only if every
		/// write reports success.
		/// </summary>
		public override Task<bool> PutDataToDevice()
		{
			return Task.Run(() =>
			{
				// Operating mode is read here when the task runs, the same test that disables the
				// write button.
				if (ModeService.DeviceWorkMode == OperationModeEnum.Operating)
					throw new InvalidOperationException(Resources.MessageChangeDeviceMode);

				var result = true;
				// This query is deferred, so each foreach below filters again on IsChanged instead
				// of using a fixed snapshot.
				var p = CorrectiveFactors.Where(x => x.Wrapper.IsChanged);
				// The &= does not short-circuit, so every changed entry is checked; with none
				// changed the result stays true and nothing is written.
				foreach (var e in p) result &= e.Wrapper.IsValid;

				// Throwing before the write loop means one invalid value blocks all writes, so the
				// device is never left with only some of the changes.
				if (!result) throw new FormatException();

				result = true;
				// Every changed entry is written even after a failure: with three writes where the
				// second fails, result goes true, false, false and the third is still sent.
				foreach (var e in p) result &= e.Wrapper.Write().IsSuccess;

				// False means at least one write failed, though earlier and later writes may
				// already have taken effect on the device.
				return result;
			});
		}

		#endregion
		#region Event Handlers

		#region Activated

		/// <summary>
		/// Same service as the base ModbusService, kept here for GetGroupCode.
		/// </summary>
		private IModbus _modbusService;

		/// <summary>
		/// The busy indicator stays up while the list is built and read, and the chosen Init awaits
		/// the whole device read before Hide.
		/// </summary>
		protected override async Task Activated()
		{
			busyIndicatorService.Show(busyIndicator);
			// The cast turns GetGroupCode's null into a null group, which matches neither branch
			// below.
			var groupCode = (DeviceGroupEnum?)GetGroupCode();
			
			// Only the flowmeter and density-converter groups fill the list. For any other group,
			// or without an online connection, CorrectiveFactors stays as Deactivated left it.
			if (groupCode == DeviceGroupEnum.FlowmeterGroup)
				await Init();

			if (groupCode == DeviceGroupEnum.DensityConverter)
				await InitDensityConverter();

			busyIndicatorService.Hide();
		}

		/// <summary>
		/// The device group is known only on an online connection. Any other connection type returns
		/// null.
		/// </summary>
		private object GetGroupCode()
		{
			// ConnectedDevice is used only after the online check, so other connection types never
			// touch it.
			if (_modbusService.ConnectionType == ConnectionTypeEnum.OnLine)
				return _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
			return null;
		}

		#endregion

		#region Deactivated

		/// <summary>
		/// Empties and drops the list and removes the work-mode handler; a later Activated builds a
		/// new list.
		/// </summary>
		protected override async Task Deactivated()
		{
			// The null-conditional covers a deactivation before any list was built, for example on
			// a group with no list.
			this.CorrectiveFactors?.Clear();
			this.CorrectiveFactors = null;
			// After this the write-button state no longer follows mode changes, because the
			// constructor is the only place that subscribes.
			ModeService.WorkModeChanged -= ModeService_WorkModeChanged;
		}
		#endregion
		#endregion
		#region Props

		#region CorrectiveFactors

		/// <summary>
		/// The dialog's rows, replaced wholesale by Init or InitDensityConverter and set to null by
		/// Deactivated; assignment goes through SetProperty.
		/// </summary>
		public ObservableCollection<CorrectiveFactorDto> CorrectiveFactors
		{
			get { return _CorrectiveFactors; }
			set { SetProperty(ref _CorrectiveFactors, value); }
		}
		
		#endregion


		#region IsEnabledWriteButton

		/// <summary>
		/// True whenever the device is not in Operating mode; kept current by
		/// ModeService_WorkModeChanged.
		/// </summary>
		public bool IsEnabledWriteButton
		{
			get { return _IsEnabledWriteButton; }
			set { SetProperty(ref _IsEnabledWriteButton, value); }
		}

		#endregion

		#endregion
	}
}
