/*
 * Backs a dialog for the device's LCD and IrDA settings. On activation it builds the language and
 * baud-rate choice lists and a list of display parameters chosen by the connected device's group.
 * It then wraps five device registers, creates three screen objects and reads everything from the
 * device. InitFormDefaults must run before InitRegisters, because each screen is built with
 * MeasureParameters, which InitFormDefaults fills; IsEnabled records whether both steps succeeded.
 * Deactivated clears all of this state so the next activation rebuilds it. PutDataToDevice writes
 * the five registers in order, then every screen, behind a busy indicator, and reports failure as
 * false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
	/// <summary>
	/// Gets ModbusService, NotificationService and IsEnabled from ActiveAwareDecorator, whose
	/// constructor is handed the Modbus, notification and logger services.
	/// </summary>
	internal sealed class LcdSettingsViewModel
		:  ActiveAwareDecorator
	{
		// Регистры
		// ----------------------------------------------

		public WrapperRegister ScreenRotationIntervalW
		{
			get => this._ScreenRotationIntervalW;
			// Goes through SetProperty so bound controls see the wrapper being replaced on each
			// activation or cleared to null on deactivation.
			set => this.SetProperty(ref this._ScreenRotationIntervalW, value);
		}

		public WrapperRegister ScreenActivityTimeW
		{
			get => this._ScreenActivityTimeW;
			set => this.SetProperty(ref this._ScreenActivityTimeW, value);
		}

		public WrapperRegister LcdBrightnessW
		{
			get => this._LcdBrightnessW;
			set => this.SetProperty(ref this._LcdBrightnessW, value);
		}

		public WrapperRegister LcdLanguageW
		{
			get => this._LcdLanguageW;
			set => this.SetProperty(ref this._LcdLanguageW, value);
		}
		public WrapperRegister IrdaBaudrateW 
		{
			get => this._IrdaBaudrateW;
			set => this.SetProperty(ref this._IrdaBaudrateW, value);
		}

		// -----------------------------------------

		public ObservableCollection<LcdScreenDto> LcdScreens
		{
			get => this._LcdScreens;
			set => this.SetProperty(ref this._LcdScreens, value);
		}

		public LcdScreenDto SelectedLcdScreen
		{
			get => this._SelectedLcdScreen;
			// Set to the first of the three screens by InitRegisters and cleared to null by
			// Deactivated.
			set => this.SetProperty(ref this._SelectedLcdScreen, value);
		}

		/// <summary>
		/// Gets or sets the lcd language selected.
		/// </summary>
		public ItemDescriptor<ushort> LcdLanguageSelected
		{
			get => this._LcdLanguageSelected;
			set => this.SetProperty(ref this._LcdLanguageSelected, value);
		}

		/// <summary>
		/// Gets or sets the irda baudrate selected.
		/// </summary>
		public ItemDescriptor<ushort> IrdaBaudrateSelected
		{
			get => this._IrdaBaudrateSelected;
			set => this.SetProperty(ref this._IrdaBaudrateSelected, value);
		}

		/// <summary>
		/// Gets or sets the lcd languages.
		/// </summary>
		public List<ItemDescriptor<ushort>> LcdLanguages
		{
			get => this._LcdLanguages;
			set => this.SetProperty(ref this._LcdLanguages, value);
		}

		/// <summary>
		/// Gets or sets the irda baudrates.
		/// </summary>
		public List<ItemDescriptor<ushort>> IrdaBaudrates
		{
			// Filled by InitFormDefaults with five fixed rates, 9600 to 115200, each shown as its
			// number and carrying the enum value cast to ushort.
			get => this._IrdaBaudrates;
			set => this.SetProperty(ref this._IrdaBaudrates, value);
		}

		/// <summary>
		/// Gets or sets the measure parameters.
		/// </summary>
		public List<MeasureParameter> MeasureParameters { get; set; }

		/// <summary>
		/// Consturctor.
		/// </summary>
		public LcdSettingsViewModel( IModbus modbusService, ILogger logger, INotificationService notificationService, IBusyIndicatorService busyIndicatorService, IUnitsService unitsService )
			: base( modbusService, notificationService, logger )
		{
			this._busyIndicatorService = busyIndicatorService;
			this._unitsService = unitsService;
		}

		/// <inheritdoc />
		protected override async Task Activated()
		{
			try
			{
				// InitFormDefaults can throw, for example when the measuring point lookup in
				// GetRegister finds no points. In that case the view model stays disabled and
				// neither the registers nor the device are touched.
				this.InitFormDefaults();
			}
			catch
			{
				this.IsEnabled = false;
				return;
			}
			// InitRegisters swallows its own exceptions and returns false, so a missing register
			// disables the view model and skips the read. Wrappers assigned before the failing
			// lookup are left in place.
			this.IsEnabled = this.InitRegisters();
			
			if( this.IsEnabled )
				await this.GetDataFromDevice();
		}

		/// <inheritdoc />
		protected override async Task Deactivated()
		{
			this.IsEnabled = false;
			this.SelectedLcdScreen = null;
			this.LcdScreens = null;

			this.LcdLanguageSelected = null;
			this.LcdLanguages = null;
			this.IrdaBaudrateSelected = null;
			this.IrdaBaudrates = null;

			// Because this is cleared, a device whose group matches none of the four branches in
			// InitFormDefaults starts the next activation with MeasureParameters null, and the
			// screens are built with null.
			this.MeasureParameters = null;

			this.ScreenRotationIntervalW = null;
			this.ScreenActivityTimeW = null;
			this.LcdBrightnessW = null;
			this.LcdLanguageW = null;
			this.IrdaBaudrateW = null;
		}

		/// <inheritdoc />
		public override void Dispose()
		{
			base.Dispose();
			// Only the units service reference is dropped here, after the base class has disposed
			// its own state.
			this._unitsService = null;
		}

		private bool InitRegisters()
		{
			try
			{
				// These lookups pass no measuring point code, unlike GetRegister; any lookup that
				// throws makes InitRegisters return false.
				this.ScreenRotationIntervalW = new WrapperRegister( ModbusService.GetRegisterByCode( RegisterCodeEnum.LcdScreenRotationInterval ) );
				this.ScreenActivityTimeW = new WrapperRegister( ModbusService.GetRegisterByCode( RegisterCodeEnum.LcdScreenActivityTime ) );
				this.LcdBrightnessW = new WrapperRegister( ModbusService.GetRegisterByCode( RegisterCodeEnum.LcdBrightness ) );
				this.LcdLanguageW = new WrapperRegister( ModbusService.GetRegisterByCode( RegisterCodeEnum.LcdLanguage ) );
				this.IrdaBaudrateW = new WrapperRegister( ModbusService.GetRegisterByCode( RegisterCodeEnum.IrDaBaudrate ) );

				// Init screens list
				this.LcdScreens =
				[
					new LcdScreenDto( ModbusService, 1, this.MeasureParameters ),
					new LcdScreenDto( ModbusService, 2, this.MeasureParameters ),
					new LcdScreenDto( ModbusService, 3, this.MeasureParameters )
				];

				// The list was built just above with three entries, so First cannot fail here;
				// screen 1 is selected by default.
				this.SelectedLcdScreen = this.LcdScreens.First();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Fills the two choice lists, then picks one of four parameter sets by the connected
		/// device's group code. For any other group MeasureParameters is left unchanged: null on
		/// first use or after deactivation.
		/// </summary>
		private void InitFormDefaults()
		{
			this.LcdLanguages =
			[
				new ItemDescriptor<ushort>( Resources.LcdLangRussian, (ushort)LcdLanguageEnum.Russian ),
				new ItemDescriptor<ushort>( Resources.LcdLangEnglish, (ushort)LcdLanguageEnum.English ),
			];

			// Each rate's label is the literal number text, while its value is the matching enum
			// cast to ushort.
			this.IrdaBaudrates =
			[
				new ItemDescriptor<ushort>( "9600", (ushort)IrdaBaudrateEnum.Baud9600 ),
				new ItemDescriptor<ushort>( "19200", (ushort)IrdaBaudrateEnum.Baud19200 ),
				new ItemDescriptor<ushort>( "38400", (ushort)IrdaBaudrateEnum.Baud38400 ),
				new ItemDescriptor<ushort>( "57600", (ushort)IrdaBaudrateEnum.Baud57600 ),
				new ItemDescriptor<ushort>( "115200", (ushort)IrdaBaudrateEnum.Baud115200 ),
			];

			// Init display parameters lists
			if( ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.GasUltraSonic )
				this.GasUltraSonicInitMeasureParameters();
			else if( ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.LiquidUltraSonic )
				this.LiquidUltraSonicInitMeasureParameters();
			else if( ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.LiquidCoriolis )
				this.LiquidCoriolisInitMeasureParameters();
			else if( ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.GasPitot )
				this.GasPitotMeasureParameters();
		}

		/// <summary>
		/// Pitot gas meters get codes 201 to 208 after the code 0 placeholder. Code 0 uses a dummy
		/// register at address 0 of type void, and all four parameter sets begin with that same
		/// entry. The entries fetched with GetRegister1 are looked up without a measuring point
		/// code.
		/// </summary>
		private void GasPitotMeasureParameters()
		{
			this.MeasureParameters =
			[
				new ( Resources.DevParamUndefined, 0,
					new RegisterModel { Address = 0, RegisterSystemType = typeof( void ) },
					this._unitsService ),

				new ( Resources.VolumeFlowRate, 201, this.GetRegister( RegisterCodeEnum.VolumetricFlow ), this._unitsService ),
				new ( Resources.Pressure, 202, this.GetRegister( RegisterCodeEnum.AbsolutePressure ), this._unitsService ),
				new ( Resources.ZeroDifPressure, 203, this.GetRegister1( RegisterCodeEnum.DensitySurroundings ), this._unitsService ),
				new ( Resources.Temperature, 204, this.GetRegister( RegisterCodeEnum.Temperature ), this._unitsService ),
				new ( Resources.TotalMassFlow, 205, this.GetRegister( RegisterCodeEnum.MassFlowRate ), this._unitsService ),

				new ( Resources.VelocityOfGas, 206, this.GetRegister( RegisterCodeEnum.VelocityOfGas ), this._unitsService ),
				new ( Resources.DensityOc, 207, this.GetRegister1( RegisterCodeEnum.DensityOc ), this._unitsService ),
				new ( Resources.VolumeFlowNormalCondition, 208, this.GetRegister( RegisterCodeEnum.VolumetricFloNc ), this._unitsService ),
			];
		}

		/// <summary>
		/// Coriolis meters get codes 101 to 106 after the placeholder. List order is not numeric
		/// order, for example 105 comes before 103.
		/// </summary>
		private void LiquidCoriolisInitMeasureParameters()
		{
			this.MeasureParameters =
			[
				new ( Resources.DevParamUndefined, 0,
					new RegisterModel { Address = 0, RegisterSystemType = typeof( void ) },
					this._unitsService ),

				new ( Resources.DevParamMass, 101, this.GetRegister( RegisterCodeEnum.MassFlowRate ), this._unitsService ),
				new ( Resources.DevParamTemperature, 102, this.GetRegister( RegisterCodeEnum.Temperature ), this._unitsService ),
				new ( Resources.VolumeFlowRate, 104, this.GetRegister( RegisterCodeEnum.VolumetricFloRateObHead ), this._unitsService ),

				new ( Resources.DevParamDensity, 105, this.GetRegister( RegisterCodeEnum.Density ), this._unitsService ),
				new ( Resources.DevParamTotalMassFlow, 103, this.GetRegister( RegisterCodeEnum.TotalPosMass ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeFlow, 106, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowObHead ), this._unitsService ),
			];
		}

		/// <summary>
		/// Gas ultrasonic meters get consecutive codes 1 to 23, so with the placeholder the list
		/// holds 24 entries. Molar mass, mass flow, both densities and compressibility are fetched
		/// through GetRegister1, without a measuring point code.
		/// </summary>
		private void GasUltraSonicInitMeasureParameters()
		{
			this.MeasureParameters =
			[
				new ( Resources.DevParamUndefined, 0,
					new RegisterModel { Address = 0, RegisterSystemType = typeof( void ) },
					this._unitsService ),

				new ( Resources.DevParamTotalVolumeOcPos, 1, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowObHead ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeOcNeg, 2, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowObTail ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeErrOcPos, 3, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowErrHead ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeErrOcNeg, 4, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowErrTail ), this._unitsService ),

				new ( Resources.DevParamTotalVolumeNcPos, 5, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowNCondHead ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeNcNeg, 6, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowNCondTail ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeErrNcPos, 7, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowErrNCondHead ), this._unitsService ),
				new ( Resources.DevParamTotalVolumeErrNcNeg, 8, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowErrNCondTail ), this._unitsService ),

				new ( Resources.DevParamTotalMassPos, 9, this.GetRegister( RegisterCodeEnum.TotalPosMass ), this._unitsService ),
				new ( Resources.DevParamTotalMassNeg, 10, this.GetRegister( RegisterCodeEnum.TotalNegMass ), this._unitsService ),
				new ( Resources.DevParamTotalMassErrPos, 11, this.GetRegister( RegisterCodeEnum.TotalPosMassError ), this._unitsService ),
				new ( Resources.DevParamTotalMassErrNeg, 12, this.GetRegister( RegisterCodeEnum.TotalNegMassError ), this._unitsService ),

				new ( Resources.DevParamVolumeOc, 13, this.GetRegister( RegisterCodeEnum.VolumetricFlow ), this._unitsService ),
				new ( Resources.DevParamVolumeNc, 14, this.GetRegister( RegisterCodeEnum.VolumetricFloNc ), this._unitsService ),
				new ( Resources.DevParamVoG, 15, this.GetRegister( RegisterCodeEnum.VelocityOfGas ), this._unitsService ),
				new ( Resources.DevParamVoS, 16, this.GetRegister( RegisterCodeEnum.VelocityOfSound ), this._unitsService ),

				new ( Resources.DevParamMolarMass, 17, this.GetRegister1( RegisterCodeEnum.GasMolarMass), this._unitsService ),
				new ( Resources.DevParamMass, 18, this.GetRegister1( RegisterCodeEnum.MassFlowRate), this._unitsService ),
				new ( Resources.DevParamDensityOc, 19, this.GetRegister1( RegisterCodeEnum.DensityOc ), this._unitsService ),
				new ( Resources.DevParamDensityNc, 20, this.GetRegister1( RegisterCodeEnum.DensityNc ), this._unitsService ),

				new ( Resources.DevParamTemperature, 21, this.GetRegister( RegisterCodeEnum.Temperature ), this._unitsService ),
				new ( Resources.DevParamPressure, 22, this.GetRegister( RegisterCodeEnum.AbsolutePressure ), this._unitsService ),
				new ( Resources.DevParamCompressibility, 23, this.GetRegister1( RegisterCodeEnum.GasCompressibility), this._unitsService ),
			];
		}

		/// <summary>
		/// Liquid ultrasonic meters use codes in the 600s plus 701 to 703. The two totals share one
		/// resource format string, filled with "-" for code 606 and "+" for code 605.
		/// </summary>
		private void LiquidUltraSonicInitMeasureParameters()
		{
			this.MeasureParameters =
			[
				new ( Resources.DevParamUndefined, 0,
					new RegisterModel { Address = 0, RegisterSystemType = typeof( void ) },
					this._unitsService ),

				new ( string.Format( Resources.TotalFlowRate, "-" ), 606, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowObTail ), this._unitsService ),
				new ( string.Format( Resources.TotalFlowRate, "+" ), 605, this.GetRegister( RegisterCodeEnum.TotalVolumetricFlowObHead ), this._unitsService ),

				new ( Resources.DevParamVoG, 603, this.GetRegister( RegisterCodeEnum.VelocityOfGas ), this._unitsService ),
				new ( Resources.DevParamVoS, 604, this.GetRegister( RegisterCodeEnum.VelocityOfSound ), this._unitsService ),

				new ( Resources.VolumeFlowRate, 601, this.GetRegister( RegisterCodeEnum.VolumetricFlow ), this._unitsService ),
				new ( Resources.TotalMassFlowPos, 608, this.GetRegister( RegisterCodeEnum.TotalPosMass ), this._unitsService ),
				new ( Resources.TotalMassFlowNeg, 609, this.GetRegister( RegisterCodeEnum.TotalNegMass ), this._unitsService ),

				new ( Resources.TemperatureMedium, 611, this.GetRegister( RegisterCodeEnum.Temperature ), this._unitsService ),

				new ( Resources.MassFlowPosV1, 618, this.GetRegister( RegisterCodeEnum.MassFlowRateHead1 ), this._unitsService ),
				new ( Resources.MassFlowNegV1, 619, this.GetRegister( RegisterCodeEnum.MassFlowRateTail1 ), this._unitsService ),

				new ( Resources.MassFlowPosV2, 628, this.GetRegister( RegisterCodeEnum.MassFlowRateHead2 ), this._unitsService ),
				new ( Resources.MassFlowNegV2, 629, this.GetRegister( RegisterCodeEnum.MassFlowRateTail2), this._unitsService ),

				new ( Resources.MassFlowPosV3, 638, this.GetRegister( RegisterCodeEnum.MassFlowRateHead3 ), this._unitsService ),
				new ( Resources.MassFlowNegV3, 639, this.GetRegister( RegisterCodeEnum.MassFlowRateTail3 ), this._unitsService ),

				new ( Resources.VolumeFlowPosV1, 615, this.GetRegister( RegisterCodeEnum.VolumetricFlowRateHead1 ), this._unitsService ),
				new ( Resources.VolumeFlowNegV1, 616, this.GetRegister( RegisterCodeEnum.VolumetricFlowRateTail1 ), this._unitsService ),

				new ( Resources.VolumeFlowPosV2, 625, this.GetRegister( RegisterCodeEnum.VolumetricFlowRateHead2 ), this._unitsService ),
				new ( Resources.VolumeFlowNegV2, 626, this.GetRegister( RegisterCodeEnum.VolumetricFlowRateTail2 ), this._unitsService ),

				new ( Resources.VolumeFlowPosV3, 635, this.GetRegister( RegisterCodeEnum.VolumetricFlowRateHead3 ), this._unitsService ),
				new ( Resources.VolumeFlowNegV3, 636, this.GetRegister( RegisterCodeEnum.VolumetricFlowRateTail3 ), this._unitsService ),

				new ( Resources.TimeBeforeCounterResetV1, 701, this.GetRegister( RegisterCodeEnum.TimeBeforeCounterReset1 ), this._unitsService ),
				new ( Resources.TimeBeforeCounterResetV2, 702, this.GetRegister( RegisterCodeEnum.TimeBeforeCounterReset2 ), this._unitsService ),
				new ( Resources.TimeBeforeCounterResetV3, 703, this.GetRegister( RegisterCodeEnum.TimeBeforeCounterReset3 ), this._unitsService ),
			];
		}

		/// <summary>
		/// Resolves a register for the device's first measuring point. If MeasuringPoints is empty,
		/// First throws InvalidOperationException, which escapes InitFormDefaults and disables the
		/// view model in Activated.
		/// </summary>
		private RegisterModel GetRegister( RegisterCodeEnum registerCode )
		{
			return ModbusService.GetRegisterByCode( registerCode,
				ModbusService.DeviceProperties.MeasuringPoints.First().Code );
		}

		/// <summary>
		/// Same lookup as InitRegisters uses, with no measuring point code.
		/// </summary>
		private RegisterModel GetRegister1( RegisterCodeEnum registerCode )
		{
			return ModbusService.GetRegisterByCode( registerCode );
		}

		/// <inheritdoc />
		public override async Task<bool> GetDataFromDevice()
		{
			// GetDataFromDeviceExecute catches everything itself, so the only failure seen here is
			// a false result. A false result shows the read error and then returns default, which
			// is false.
			var result = await this.GetDataFromDeviceExecute();

			if( result )
				return true;

			NotificationService.ShowError( Resources.ErrorReadFromDevice, true );
			return default;
		}

		private async Task<bool> GetDataFromDeviceExecute()
		{
			try
			{
				// The screens are read in parallel; ForAll returns once every screen has been read. A
				// screen ignores a refused read, but an exception from any screen comes out of ForAll,
				// so the whole read counts as failed.
				this.LcdScreens.AsParallel().ForAll( e => e.GetDataFromDevice() );

				// The five registers are read one at a time, in this order, only after every
				// screen's read has returned.
				await this.ScreenRotationIntervalW.ReadAsync();
				await this.ScreenActivityTimeW.ReadAsync();
				await this.LcdBrightnessW.ReadAsync();
				await this.LcdLanguageW.ReadAsync();
				await this.IrdaBaudrateW.ReadAsync();

				// A read can finish without an exception yet leave a register uninitialised; all
				// five must report IsInit or the whole read counts as failed.
				if( this.ScreenRotationIntervalW.IsInit &&
					this.ScreenActivityTimeW.IsInit &&
					this.LcdBrightnessW.IsInit &&
					this.LcdLanguageW.IsInit &&
					this.IrdaBaudrateW.IsInit )
					return true;

				return false;
			}
			catch( Exception )
			{
				return false;
			}
		}

		/// <inheritdoc />
		public override async Task<bool> PutDataToDevice()
		{
			// Starts true and is ANDed with each screen's write result, so one failed screen makes
			// the overall result false.
			var result = true;

			// Shown before the try, so the finally block hides it on success, on a false result
			// and on an exception alike.
			this._busyIndicatorService.Show( new BusyIndicatorWait() );
			
			try
			{
				// Each write is checked before the next one starts. A failed promise throws
				// through CheckoutPromise, which skips the remaining registers and all screens;
				// the catch then turns that into false.
				Promise promise = await this.ScreenRotationIntervalW.WriteAsync();
				this.CheckoutPromise( promise );
				
				promise = await this.ScreenActivityTimeW.WriteAsync();
				this.CheckoutPromise( promise );
				
				promise = await this.LcdBrightnessW.WriteAsync();
				this.CheckoutPromise( promise );
				
				promise = await this.LcdLanguageW.WriteAsync();
				this.CheckoutPromise( promise );
				
				promise = await this.IrdaBaudrateW.WriteAsync();
				this.CheckoutPromise( promise );
				
				// The non-short-circuit & means every screen is still written after an earlier
				// screen fails. The awaits run the screens one after another.
				foreach ( var e in this.LcdScreens )
					result = result & ( await e.PutDataToDeviceAsync() );

				return result;
			}
			catch
			{
				return false;
			}
			finally
			{
				this._busyIndicatorService.Hide();
			}
		}

		/// <summary>
		/// Turns a failed promise into an exception so PutDataToDevice can stop at the first
		/// failure. If InnerException is null, the language throws NullReferenceException instead,
		/// which the same catch also handles.
		/// </summary>
		private void CheckoutPromise( Promise promise )
		{
			if( !promise.IsSuccess )
				throw promise.InnerException;
		}

		#region [ Fields ]

		private List<ItemDescriptor<ushort>> _LcdLanguages;

		private List<ItemDescriptor<ushort>> _IrdaBaudrates;

		private ObservableCollection<LcdScreenDto> _LcdScreens;
		private LcdScreenDto _SelectedLcdScreen;
		private ItemDescriptor<ushort> _IrdaBaudrateSelected;
		private ItemDescriptor<ushort> _LcdLanguageSelected;

		/// <summary>
		/// Handed to every MeasureParameter built in the four parameter-set methods, and set to
		/// null in Dispose.
		/// </summary>
		private IUnitsService _unitsService;
		private IBusyIndicatorService _busyIndicatorService;

		/// <summary>
		/// These wrappers are recreated by InitRegisters on every activation and set to null by
		/// Deactivated.
		/// </summary>
		private WrapperRegister _LcdLanguageW;
		private WrapperRegister _IrdaBaudrateW;
		private WrapperRegister _LcdBrightnessW;
		private WrapperRegister _ScreenActivityTimeW;
		private WrapperRegister _ScreenRotationIntervalW;
		#endregion
	}
}
