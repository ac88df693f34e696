/*
 * Reads a device's archive and event-log settings over Modbus through an ArchiveDeviceManager,
 * shows them as bindable flags and day/hour/minute/second parts, and writes edits back. Activated
 * creates the manager, initializes its registers and reads. Deactivated disposes the manager and
 * resets the bound fields. A read assigns the raw register words through the packed properties,
 * whose setters unpack them into the flags and time parts. A write packs those parts into a DTO,
 * always writes both config words, writes the optional items only when their Must… flag is set,
 * and then syncs each item with a snapshot of the last known device values.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Infrastructure.Common;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Archive
{
	internal sealed class ArchiveSettingsViewModel : ActiveAwareDecorator
	{
		#region " Private enums "

		/// <summary>
		/// Picks the direction for SaveOrRestoreSettings. DoSave copies the property into the
		/// snapshot after a successful write. DoRestore copies the snapshot back into the property
		/// after a failed write.
		/// </summary>
		private enum DataManipulationEnum
		{
			DoSave,
			DoRestore
		}

		#endregion

		#region " Defines "

		/// <summary>
		/// Bit masks in the ArchiveConfig word, each tied to one IsCyclicArchive… flag. Example: a
		/// word of 0x0005 unpacks to minute and day set, with hour, month and custom clear.
		/// </summary>
		private const ushort CyclicMinuteArchiveFlag = 0x0001;
		private const ushort CyclicHourArchiveFlag = 0x0002;
		private const ushort CyclicDayArchiveFlag = 0x0004;
		private const ushort CyclicMonthArchiveFlag = 0x0008;
		private const ushort CyclicCustomArchiveFlag = 0x0010;

		/// <summary>
		/// Bit in the EventLogConfig word behind IsCyclicEventlog.
		/// </summary>
		private const ushort CyclicEventLogFlag = 0x0001;

		/// <summary>
		/// Bits of the ClearingFlags word sent with ClearHistoryData, one per DoClear… property.
		/// Example: clearing the hour archive and mass flow rate gives 0x0008 | 0x0200 = 0x0208. No
		/// flag here sets 0x0400 or 0x0800, so those bits are always sent as zero.
		/// </summary>
		private const ushort ClearEventLogFlag = 0x0001;
		private const ushort ClearRegistersLogFlag = 0x0002;
		private const ushort ClearMinuteArchiveFlag = 0x0004;
		private const ushort ClearHourArchiveFlag = 0x0008;
		private const ushort ClearDayArchiveFlag = 0x0010;
		private const ushort ClearMonthArchiveFlag = 0x0020;
		private const ushort ClearCustomArchiveFlag = 0x0040;
		private const ushort ClearVolumeActualFlag = 0x0080;
		private const ushort ClearVolumeNormalFlag = 0x0100;
		private const ushort ClearMassFlowRateFlag = 0x0200;
		private const ushort ClearConsistArchiveFlag = 0x1000;

		#endregion

		#region " Private variables "

		/// <summary>
		/// Unpacked values bound to the UI. The packed property setters overwrite them on each
		/// read, and PutDataToDevice packs them again.
		/// </summary>
		private bool _IsCyclicArchiveMinute;
		private bool _IsCyclicArchiveDay;
		private bool _IsCyclicArchiveHour;
		private bool _IsCyclicArchiveMonth;
		private bool _IsCyclicArchiveCustom;
		private bool _IsCyclicEventlog;
		private int _CustomArchiveIntervalDay;
		private int _CustomArchiveIntervalHour;
		private int _CustomArchiveIntervalMinute;
		private int _CustomArchiveIntervalSecond;
		private int _ArchiveCompositionDay;
		private int _ArchiveCompositionMinute;
		private int _ArchiveCompositionHour;
		private int _ArchiveCompositionSecond;
		/// <summary>
		/// Requests that gate the optional writes in PutDataToDevice. A successful read sets all
		/// three to false.
		/// </summary>
		private bool _MustRewriteCompositionTimeSettings;
		private bool _MustRewriteIntervalSettings;
		private bool _MustClearHistoryData;
		private bool _DoClearMinuteArchive;
		private bool _DoClearHourArchive;
		private bool _DoClearDayArchive;
		private bool _DoClearMonthArchive;
		private bool _DoClearCustomArchive;
		private bool _DoClearEventLog;
		private bool _DoClearRegistersLog;
		private bool _DoClearVolumeActual;
		private bool _DoClearVolumeNormal;
		private bool _DoClearMassFlowRate;
		private bool _DoClearConsistArchive;

		/// <summary>
		/// Last values known to be on the device. A successful read sets it, and PutDataToDevice
		/// builds it from the current properties if none exists. Failed writes restore from it.
		/// </summary>
		private ArchiveSettingsDto _snapshotSettings;

		/// <summary>
		/// Raw register words and encoded intervals as read from or written to the device.
		/// </summary>
		private ushort _EventLogConfig;
		private ushort _ArchiveConfig;
		private uint _CustomArchiveInterval;
		private uint _ArchiveCompositionTime;

		#endregion

		#region " Constructor "

		/// <summary>
		/// ArchiveDeviceManager stays null here and is created only in Activated.
		/// </summary>
		public ArchiveSettingsViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger)
			: base(modbusService, notificationService, logger)
		{
		}

		#endregion

		#region " Private methods "

		/// <summary>
		/// Reads into a fresh DTO. It returns false if the read fails or anything throws, and in
		/// that case no property changes. Assigning through the properties rather than the fields
		/// makes the setters unpack the flags and time parts.
		/// </summary>
		private async Task<bool> GetDataFromDeviceExecute()
		{
			try
			{
				var archSettingsDto = new ArchiveSettingsDto();
				bool result = await ArchiveDeviceManager.ReadRegisters(archSettingsDto);
				if (!result)
				{
					return false;
				}

				EventLogConfig = archSettingsDto.EventLogConfig;
				ArchiveConfig = archSettingsDto.ArchiveConfig;
				CustomArchiveInterval = archSettingsDto.CustomArchiveInterval;
				ArchiveCompositionTime = archSettingsDto.ArchiveRecordTime;

				// The snapshot is the same DTO object, so later DoSave calls write into it.
				_snapshotSettings = archSettingsDto;
				// A fresh read drops any pending rewrite or clear requests.
				MustRewriteIntervalSettings = false;
				MustRewriteCompositionTimeSettings = false;
				MustClearHistoryData = false;

				return true;
			}
			catch { return false; }
		}

		#endregion

		#region " Public methods "

		/// <summary>
		/// Same result as the inner read, and it also shows the read-error notification on failure.
		/// </summary>
		public override async Task<bool> GetDataFromDevice()
		{
			bool getDataIsSuccess = await GetDataFromDeviceExecute();

			if (getDataIsSuccess)
			{
				return true;
			}

			NotificationService.ShowError(Resources.ErrorReadFromDevice, true);

			return false;
		}

		/// <summary>
		/// Returns false only if IsValid is false or the user answers anything but Yes. Once the
		/// writes start it returns true, even when some of them fail. Failures show up only in the
		/// warning box at the end.
		/// </summary>
		public override async Task<bool> PutDataToDevice()
		{
			if(!IsValid)
			{
				return false;
			}

			if(MessageBox.Show(Resources.MessageConfirmWriteAction,
									 Resources.TitleConfirmWriteAction,
									  MessageBoxButton.YesNoCancel,
									   MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return false;
			}

			#region " Создание объекта ArchiveSettings с данными для записи "

			// The TimeSpan constructor normalizes out-of-range parts. Example: 0 days, 0 hours, 90
			// minutes, 0 seconds becomes 1 hour 30 minutes before ConvertInterval encodes it.
			uint archiveRecordTime = ModbusConverter.
				ConvertInterval(new TimeSpan(ArchiveCompositionDay, ArchiveCompositionHour,
				ArchiveCompositionMinute, ArchiveCompositionSecond, 0));

			uint customArchiveInterval = ModbusConverter.
				ConvertInterval(new TimeSpan(CustomArchiveIntervalDay, CustomArchiveIntervalHour,
				CustomArchiveIntervalMinute, CustomArchiveIntervalSecond, 0));

			ushort archiveCfg = 0;
			ushort eventLogCfg = 0;
			ushort flagsClear = 0;

			// Sets or clears one bit in inValue. Example: isSet true, flag 0x0004, inValue 0x0001
			// gives 0x0005; isSet false gives 0x0001 & ~0x0004 = 0x0001. The operators work in
			// int, so the unchecked cast keeps only the low 16 bits. Every word starts at zero, so
			// the clear branch never changes a result here.
			Func<bool, ushort, ushort, ushort> func = (isSet, flag, inValue) =>
			{
				return unchecked((ushort)(isSet ? (inValue | flag) : (inValue & (~flag))));
			};

			#region " Флаги 18-16 циклическая запись "

			// Each mask is a distinct bit, so the order of these calls does not change the packed
			// word.
			archiveCfg = func(IsCyclicArchiveDay, CyclicDayArchiveFlag, archiveCfg);
			archiveCfg = func(IsCyclicArchiveMinute, CyclicMinuteArchiveFlag, archiveCfg);
			archiveCfg = func(IsCyclicArchiveHour, CyclicHourArchiveFlag, archiveCfg);
			archiveCfg = func(IsCyclicArchiveMonth, CyclicMonthArchiveFlag, archiveCfg);
			archiveCfg = func(IsCyclicArchiveCustom, CyclicCustomArchiveFlag, archiveCfg);

			#endregion
			#region " Флаг циклическая запись  "

			eventLogCfg = func(IsCyclicEventlog, CyclicEventLogFlag, eventLogCfg);

			#endregion
			#region " Фалги очистки данных "

			flagsClear = func(DoClearMinuteArchive, ClearMinuteArchiveFlag, flagsClear);
			flagsClear = func(DoClearHourArchive, ClearHourArchiveFlag, flagsClear);
			flagsClear = func(DoClearDayArchive, ClearDayArchiveFlag, flagsClear);
			flagsClear = func(DoClearMonthArchive, ClearMonthArchiveFlag, flagsClear);
			flagsClear = func(DoClearCustomArchive, ClearCustomArchiveFlag, flagsClear);
			flagsClear = func(DoClearEventLog, ClearEventLogFlag, flagsClear);
			flagsClear = func(DoClearRegistersLog, ClearRegistersLogFlag, flagsClear);
			flagsClear = func(DoClearVolumeActual, ClearVolumeActualFlag, flagsClear);
			flagsClear = func(DoClearVolumeNormal, ClearVolumeNormalFlag, flagsClear);
			flagsClear = func(DoClearMassFlowRate, ClearMassFlowRateFlag, flagsClear);
			flagsClear = func(DoClearConsistArchive, ClearConsistArchiveFlag, flagsClear);

			#endregion

			// Every write call gets the whole DTO. Each one uses only its own field.
			var data = new ArchiveSettingsDto()
			{
				ArchiveConfig = archiveCfg,
				EventLogConfig = eventLogCfg,
				CustomArchiveInterval = customArchiveInterval,
				ArchiveRecordTime = archiveRecordTime,
				ClearingFlags = flagsClear,
			};

			#endregion

			// The request flags are captured before the writes, because the blocks below set the
			// Must… properties to false. The final report needs the original requests.
			bool isArchiveWrited = false;
			bool isEventLogWrited = false;
			bool isCustomArchiveIntervalWrited = false;
			bool isArchiveCompositionTimeWrited = false;
			bool isHistoryDataCleared = false;
			bool isIntervalRequested = MustRewriteIntervalSettings;
			bool isCompositionTimeRequested = MustRewriteCompositionTimeSettings;
			bool isClearRequested = MustClearHistoryData;

			// There is no snapshot if no read has succeeded yet. It is built from the current
			// packed values, so a failed write then restores those values.
			if (_snapshotSettings == null)
			{
				_snapshotSettings = new ArchiveSettingsDto()
				{
					ArchiveConfig = ArchiveConfig,
					EventLogConfig = EventLogConfig,
					CustomArchiveInterval = CustomArchiveInterval,
					ArchiveRecordTime = ArchiveCompositionTime,
				};
			}

			// The archive config is written whether or not it changed. On success the property
			// takes the written word, its setter re-unpacks the flags, and DoSave copies it into
			// the snapshot. On failure DoRestore puts the snapshot word back into ArchiveConfig.
			isArchiveWrited = await ArchiveDeviceManager.WriteArchiveConfig(data);
			if (isArchiveWrited) ArchiveConfig = data.ArchiveConfig;
			SaveOrRestoreSettings(() => _snapshotSettings.ArchiveConfig,
				 () => this.ArchiveConfig,
				  isArchiveWrited ? DataManipulationEnum.DoSave : DataManipulationEnum.DoRestore);

			// The event-log config follows the same always-write, save-or-restore pattern.
			isEventLogWrited = await ArchiveDeviceManager.WriteEventConfig(data);
			if (isEventLogWrited) EventLogConfig = data.EventLogConfig;
			SaveOrRestoreSettings(() => _snapshotSettings.EventLogConfig,
				 () => this.EventLogConfig,
				  isEventLogWrited ? DataManipulationEnum.DoSave : DataManipulationEnum.DoRestore);

			// Written only on request. The request is set to false whether or not the write
			// succeeded, so a failed write must be requested again.
			if (MustRewriteCompositionTimeSettings)
			{
				isArchiveCompositionTimeWrited = await ArchiveDeviceManager.WriteArchiveRecordTime(data);
				if (isArchiveCompositionTimeWrited) ArchiveCompositionTime = data.ArchiveRecordTime;
				SaveOrRestoreSettings(() => _snapshotSettings.ArchiveRecordTime,
					 () => this.ArchiveCompositionTime,
					  isArchiveCompositionTimeWrited ? DataManipulationEnum.DoSave : DataManipulationEnum.DoRestore);

				MustRewriteCompositionTimeSettings = false;
			}

			// The custom interval follows the same pattern as the composition time.
			if (MustRewriteIntervalSettings)
			{
				isCustomArchiveIntervalWrited = await ArchiveDeviceManager.WriteArchiveInterval(data);
				if (isCustomArchiveIntervalWrited) CustomArchiveInterval = data.CustomArchiveInterval;
				SaveOrRestoreSettings(() => _snapshotSettings.CustomArchiveInterval,
					 () => this.CustomArchiveInterval,
					  isCustomArchiveIntervalWrited ? DataManipulationEnum.DoSave : DataManipulationEnum.DoRestore);

				MustRewriteIntervalSettings = false;
			}

			// Clearing runs only on request. The selected flags and the request are reset only
			// after success, so a failed clear keeps the user's selection.
			if (MustClearHistoryData)
			{
				isHistoryDataCleared = await ArchiveDeviceManager.ClearHistoryData(data);
				if (isHistoryDataCleared)
				{
					// Cброс флагов, вызвавших очистку
					#region " Сброс всех флагов, вызвавших очистку "

					DoClearMinuteArchive = false;
					DoClearHourArchive = false;
					DoClearDayArchive = false;
					DoClearMonthArchive = false;
					DoClearCustomArchive = false;
					DoClearEventLog = false;
					DoClearRegistersLog = false;
					DoClearVolumeActual = false;
					DoClearVolumeNormal = false;
					DoClearMassFlowRate = false;
					DoClearConsistArchive = false;

					#endregion

					MustClearHistoryData = false;
				}
			}

			// Warns if either config write failed or any requested item failed. The format
			// placeholders are filled in order: archive config, event log, interval, composition
			// time, clearing.
			if (!isArchiveWrited
				|| !isEventLogWrited
				|| (isIntervalRequested && !isCustomArchiveIntervalWrited)
				|| (isCompositionTimeRequested && !isArchiveCompositionTimeWrited)
				|| (isClearRequested && !isHistoryDataCleared))
			{
				MessageBox.Show(string.Format(Resources.DataTokenCustomArchiveEventlogWriteFail,
					isArchiveWrited ? Resources.MessageSuccess : Resources.MessageError,
					isEventLogWrited ? Resources.MessageSuccess : Resources.MessageError,
					isIntervalRequested & isCustomArchiveIntervalWrited ? Resources.MessageSuccess : Resources.MessageError,
					isCompositionTimeRequested & isArchiveCompositionTimeWrited ? Resources.MessageSuccess : Resources.MessageError,
					isClearRequested & isHistoryDataCleared ? Resources.MessageSuccess : Resources.MessageError),
					Resources.TitleMessageBoxWarning,
					 MessageBoxButton.OK,
					  MessageBoxImage.Exclamation);
			}

			// Reached on every path once the user confirms and validation passes.
			return true;
		}

		/// <summary>
		/// Builds an IAccessor for each member named by the two lambda expressions. DoSave reads
		/// the current member and stores that value in the snapshot member. Any other value copies
		/// the snapshot value into the current member. Example: after a failed ArchiveConfig write,
		/// the snapshot word replaces the unsent one.
		/// </summary>
		private void SaveOrRestoreSettings<T>(Expression<Func<T>> previousData,
											 Expression<Func<T>> currentData,
											 DataManipulationEnum dataManipulation)
		{
			IAccessor<T> dataPrevious = Accessor.ObjectLess().From(previousData);
			IAccessor<T> dataCurrent = Accessor.ObjectLess().From(currentData);

			if (dataManipulation == DataManipulationEnum.DoSave)
			{
				dataPrevious.Set(dataCurrent.Get());

				return;
			}

			dataCurrent.Set(dataPrevious.Get());
		}

		/// <summary>
		/// Throws ArgumentException for anything but an ArchiveSettingsViewModel. Only the four
		/// packed values are copied, through their setters, so the flags and time parts follow. The
		/// Must… and DoClear… flags and the snapshot are not copied.
		/// </summary>
		public override void CopyDataFrom(BaseSettingsViewModel viewModel)
		{
			var archiveSettingsViewModel = viewModel as ArchiveSettingsViewModel;
			if(archiveSettingsViewModel == null)
			{
				throw new ArgumentException();
			}

			ArchiveConfig = archiveSettingsViewModel.ArchiveConfig;
			EventLogConfig = archiveSettingsViewModel.EventLogConfig;
			CustomArchiveInterval = archiveSettingsViewModel.CustomArchiveInterval;
			ArchiveCompositionTime = archiveSettingsViewModel.ArchiveCompositionTime;

			base.CopyDataFrom(viewModel);
		}

		#endregion

		#region " Public properties "

		/// <summary>
		/// Stores the raw word, then derives IsCyclicEventlog from its bit. Other bits are kept in
		/// the word but not shown in the UI.
		/// </summary>
		public ushort EventLogConfig
		{
			get { return _EventLogConfig; }
			set
			{
				SetPropertyWithIntegrity(ref _EventLogConfig, value);

				// Cyclic MSD event log flag
				IsCyclicEventlog = (value & CyclicEventLogFlag) > 0;
			}
		}

		/// <summary>
		/// Stores the raw word, then sets each cyclic flag from its bit. Example: 0x0012 sets hour
		/// and custom and clears minute, day and month.
		/// </summary>
		public ushort ArchiveConfig
		{
			get
			{
				return _ArchiveConfig;
			}
			set
			{
				SetPropertyWithIntegrity(ref _ArchiveConfig, value);

				// Cyclic MSD archives flags
				IsCyclicArchiveMinute = (value & CyclicMinuteArchiveFlag) > 0;
				IsCyclicArchiveHour = (value & CyclicHourArchiveFlag) > 0;
				IsCyclicArchiveDay = (value & CyclicDayArchiveFlag) > 0;
				IsCyclicArchiveMonth = (value & CyclicMonthArchiveFlag) > 0;
				IsCyclicArchiveCustom = (value & CyclicCustomArchiveFlag) > 0;
			}
		}

		/// <summary>
		/// Decodes the stored value with ConvertToInterval and splits the TimeSpan into Days, Hours
		/// (0–23), Minutes (0–59) and Seconds (0–59). Milliseconds are dropped.
		/// </summary>
		public uint CustomArchiveInterval
		{
			get { return _CustomArchiveInterval; }
			set
			{
				SetPropertyWithIntegrity(ref _CustomArchiveInterval, value);

				TimeSpan timeInterval = ModbusConverter.ConvertToInterval(value);

				CustomArchiveIntervalDay = timeInterval.Days;
				CustomArchiveIntervalHour = timeInterval.Hours;
				CustomArchiveIntervalMinute = timeInterval.Minutes;
				CustomArchiveIntervalSecond = timeInterval.Seconds;
			}
		}

		/// <summary>
		/// Same decoding as CustomArchiveInterval, applied to the composition time parts.
		/// </summary>
		public uint ArchiveCompositionTime
		{
			get
			{
				return _ArchiveCompositionTime;
			}
			set
			{
				SetPropertyWithIntegrity(ref _ArchiveCompositionTime, value);

				TimeSpan timeNoveInterval = ModbusConverter.ConvertToInterval(value);

				ArchiveCompositionDay = timeNoveInterval.Days;
				ArchiveCompositionHour = timeNoveInterval.Hours;
				ArchiveCompositionMinute = timeNoveInterval.Minutes;
				ArchiveCompositionSecond = timeNoveInterval.Seconds;
			}
		}

		/// <summary>
		/// Created in Activated, then disposed and set to null in Deactivated.
		/// </summary>
		private ArchiveDeviceManager ArchiveDeviceManager
		{
			set; get;
		}

		#region " Cyclic archive "

		/// <summary>
		/// Edited by the UI. A change reaches the device only when PutDataToDevice packs it into
		/// ArchiveConfig.
		/// </summary>
		public bool IsCyclicArchiveMinute
		{
			get { return _IsCyclicArchiveMinute; }
			set
			{
				SetPropertyWithIntegrity(ref _IsCyclicArchiveMinute, value);
			}
		}

		public bool IsCyclicArchiveHour
		{
			get { return _IsCyclicArchiveHour; }
			set
			{
				SetPropertyWithIntegrity(ref _IsCyclicArchiveHour, value);
			}
		}

		public bool IsCyclicArchiveDay
		{
			get { return _IsCyclicArchiveDay; }
			set
			{
				SetPropertyWithIntegrity(ref _IsCyclicArchiveDay, value);
			}
		}

		public bool IsCyclicArchiveMonth
		{
			get { return _IsCyclicArchiveMonth; }
			set
			{
				SetPropertyWithIntegrity(ref _IsCyclicArchiveMonth, value);
			}
		}

		public bool IsCyclicArchiveCustom
		{
			get { return _IsCyclicArchiveCustom; }
			set
			{
				SetPropertyWithIntegrity(ref _IsCyclicArchiveCustom, value);
			}
		}

		#endregion
		#region " Cyclic eventlog "

		public bool IsCyclicEventlog
		{
			get { return _IsCyclicEventlog; }
			set
			{
				SetPropertyWithIntegrity(ref _IsCyclicEventlog, value);
			}
		}

		#endregion
		#region " Custom intrval "

		/// <summary>
		/// Edited parts of the custom interval. They are recombined into one TimeSpan on write and
		/// sent only when MustRewriteIntervalSettings is set.
		/// </summary>
		public int CustomArchiveIntervalDay
		{
			get { return _CustomArchiveIntervalDay; }
			set
			{
				SetPropertyWithIntegrity(ref _CustomArchiveIntervalDay, value);
			}
		}

		public int CustomArchiveIntervalHour
		{
			get { return _CustomArchiveIntervalHour; }
			set
			{
				SetPropertyWithIntegrity(ref _CustomArchiveIntervalHour, value);
			}
		}

		public int CustomArchiveIntervalMinute
		{
			get { return _CustomArchiveIntervalMinute; }
			set
			{
				SetPropertyWithIntegrity(ref _CustomArchiveIntervalMinute, value);
			}
		}

		public int CustomArchiveIntervalSecond
		{
			get { return _CustomArchiveIntervalSecond; }
			set
			{
				SetPropertyWithIntegrity(ref _CustomArchiveIntervalSecond, value);
			}
		}

		#endregion
		#region " Archive compisition interval "

		/// <summary>
		/// Edited parts of the composition time. They are sent only when
		/// MustRewriteCompositionTimeSettings is set.
		/// </summary>
		public int ArchiveCompositionDay
		{
			get { return _ArchiveCompositionDay; }
			set
			{
				SetPropertyWithIntegrity(ref _ArchiveCompositionDay, value);
			}
		}

		public int ArchiveCompositionHour
		{
			get { return _ArchiveCompositionHour; }
			set
			{
				SetPropertyWithIntegrity(ref _ArchiveCompositionHour, value);
			}
		}

		public int ArchiveCompositionMinute
		{
			get { return _ArchiveCompositionMinute; }
			set
			{
				SetPropertyWithIntegrity(ref _ArchiveCompositionMinute, value);
			}
		}

		public int ArchiveCompositionSecond
		{
			get { return _ArchiveCompositionSecond; }
			set
			{
				SetPropertyWithIntegrity(ref _ArchiveCompositionSecond, value);
			}
		}

		#endregion
		#region " Rewrite settings "

		/// <summary>
		/// These use SetProperty, unlike the data properties, which use SetPropertyWithIntegrity.
		/// </summary>
		public bool MustRewriteIntervalSettings
		{
			get { return this._MustRewriteIntervalSettings; }
			set { SetProperty(ref _MustRewriteIntervalSettings, value); }
		}

		public bool MustRewriteCompositionTimeSettings
		{
			get { return this._MustRewriteCompositionTimeSettings; }
			set { SetProperty(ref _MustRewriteCompositionTimeSettings, value); }
		}

		public bool MustClearHistoryData
		{
			get { return this._MustClearHistoryData; }
			set { SetProperty(ref _MustClearHistoryData, value); }
		}

		#endregion
		#region " Clearing flags "

		/// <summary>
		/// Each one sets one bit of ClearingFlags. It has no effect unless MustClearHistoryData is
		/// set.
		/// </summary>
		public bool DoClearMinuteArchive
		{
			get { return this._DoClearMinuteArchive; }
			set { SetProperty(ref _DoClearMinuteArchive, value); }
		}

		public bool DoClearHourArchive
		{
			get { return this._DoClearHourArchive; }
			set { SetProperty(ref _DoClearHourArchive, value); }
		}

		public bool DoClearDayArchive
		{
			get { return this._DoClearDayArchive; }
			set { SetProperty(ref _DoClearDayArchive, value); }
		}

		public bool DoClearMonthArchive
		{
			get { return this._DoClearMonthArchive; }
			set { SetProperty(ref _DoClearMonthArchive, value); }
		}

		public bool DoClearCustomArchive
		{
			get { return this._DoClearCustomArchive; }
			set { SetProperty(ref _DoClearCustomArchive, value); }
		}

		public bool DoClearEventLog
		{
			get { return this._DoClearEventLog; }
			set { SetProperty(ref _DoClearEventLog, value); }
		}

		public bool DoClearRegistersLog
		{
			get { return this._DoClearRegistersLog; }
			set { SetProperty(ref _DoClearRegistersLog, value); }
		}

		public bool DoClearVolumeActual
		{
			get { return this._DoClearVolumeActual; }
			set { SetProperty(ref _DoClearVolumeActual, value); }
		}

		public bool DoClearVolumeNormal
		{
			get { return this._DoClearVolumeNormal; }
			set { SetProperty(ref _DoClearVolumeNormal, value); }
		}

		public bool DoClearMassFlowRate
		{
			get { return this._DoClearMassFlowRate; }
			set { SetProperty(ref _DoClearMassFlowRate, value); }
		}

		public bool DoClearConsistArchive
		{
			get { return this._DoClearConsistArchive; }
			set { SetProperty(ref _DoClearConsistArchive, value); }
		}

		#endregion

		#region " ActiveAwareDecorator members "

		/// <summary>
		/// Wires the manager to the base status callback, then initializes the registers and reads.
		/// </summary>
		protected override async Task Activated()
		{
			ArchiveDeviceManager = new ArchiveDeviceManager(ModbusService,
				Logger, Device_OperationStatusChanged );

			IsValid = true;

			// The init result is saved first, because GetDataFromDevice runs regardless of it.
			IsEnabled = ArchiveDeviceManager.InitRegisters();
			bool initIsEnabled = IsEnabled;

			bool dataIsGetted = await GetDataFromDevice();

			// The non-short-circuit OR leaves the view enabled if either the init or the read
			// succeeded. A failed read has already shown its error notification.
			IsEnabled = initIsEnabled | dataIsGetted;
		}

		/// <summary>
		/// Resets on a thread-pool thread through Task.Run. It disposes and drops the manager,
		/// disables the view, and sets every unpacked field, request and clear flag to its default.
		/// The packed words and the snapshot keep their values.
		/// </summary>
		protected override async Task Deactivated()
		{
			await Task.Run(() =>
			{
				ArchiveDeviceManager?.Dispose();
				ArchiveDeviceManager = null;

				IsEnabled = false;

				IsCyclicArchiveMinute = false;
				IsCyclicArchiveHour = false;
				IsCyclicArchiveDay = false;
				IsCyclicArchiveMonth = false;
				IsCyclicArchiveCustom = false;
				IsCyclicEventlog = false;
				CustomArchiveIntervalDay = 0;
				CustomArchiveIntervalHour = 0;
				CustomArchiveIntervalMinute = 0;
				CustomArchiveIntervalSecond = 0;
				ArchiveCompositionDay = 0;
				ArchiveCompositionHour = 0;
				ArchiveCompositionMinute = 0;
				ArchiveCompositionSecond = 0;
				MustRewriteIntervalSettings = false;
				MustRewriteCompositionTimeSettings = false;
				MustClearHistoryData = false;

				DoClearMinuteArchive = false;
				DoClearHourArchive = false;
				DoClearDayArchive = false;
				DoClearMonthArchive = false;
				DoClearCustomArchive = false;
				DoClearEventLog = false;
				DoClearRegistersLog = false;
				DoClearVolumeActual = false;
				DoClearVolumeNormal = false;
				DoClearMassFlowRate = false;
				DoClearConsistArchive = false;
			});
		}

		#endregion

		#endregion

	}
}
