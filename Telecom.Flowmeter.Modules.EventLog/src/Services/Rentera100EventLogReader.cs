/*
 * Reads a device's event log over Modbus one entry at a time and reports progress and results
 * through the notification services. The constructor resolves every event-log register by code and
 * starts a session countdown. InitContext must succeed before OnInit, because it reads the config
 * register that sets cyclic mode and the read permission. OpenSession writes the lock register and
 * restarts the countdown, whose expiry marks the session closed. SelectEntry writes the wanted
 * index, and ReadEntry reads the entry registers and builds a LogEventModel from their buffers.
 * OnInit, OnStepChanged and OnFinished drive the progress bar and the final message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Utils;
using Telecom.Flowmeter.Modules.EventLog.Extensions;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.HistoryData.Extensions;
using Telecom.Flowmeter.Services.HistoryData.Notificators;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using Resource = Telecom.Flowmeter.Modules.EventLog.Properties.Resources;
using Timer = System.Timers.Timer;

namespace Telecom.Flowmeter.Modules.EventLog.Services
{
    internal sealed class Rentera100EventLogReader : IIndexedHistoryReader, IDisposable
    {
        #region Private Fields

        private INotificationService _notificationService;
        private bool _IsCyclic;
        private RegisterModel _registerOutSolverStatus;
        private RegisterModel _registerOutCurrentIndex;
        private RegisterModel _registerOutDeviceIndex;
        private RegisterModel _registerOutRelativeNum;
        private RegisterModel _registerOutDate;
        private RegisterModel _registerOutSeverity;
        private RegisterModel _registerOutMessage;
        private RegisterModel _registerOutSource;
        private RegisterModel _registerOutDirection;
        private RegisterModel _registerInLock;
        private RegisterModel _registerInIndexToRead;
        private RegisterModel _registerInConfig;
        private readonly IModbus _modbusService;
        private IEventNotificator _notificator;
        /// <summary>
        /// This object supplies TimeSessionActivity and MaxRecordsOfEventLog. It is initialised at
        /// its declaration, so it already exists when the constructor body creates the timer from
        /// it.
        /// </summary>
        private IHistoryParameters _historyParameters = new GasUltraSonicHistoryParam();
        private readonly int _deviceId;
        /// <summary>
        /// Set by any progress step and cleared at the start and end of a run. OnFinished uses it
        /// to choose between the new-entries and no-entries messages.
        /// </summary>
        private bool _isArrivedNewRecords;
        /// <summary>
        /// True only after InitContext has read the config register without an exception. OnInit
        /// throws while it is false.
        /// </summary>
        private bool _canBeRead;
        private CountDownTimer _timer;
        /// <summary>
        /// Set by OpenSession and cleared by the timer. While it is true, OpenSession skips the
        /// lock write and only extends the countdown.
        /// </summary>
        private bool _sessionIsOpened;

        #endregion

        #region EventLogReader Impl

        public Rentera100EventLogReader(IModbus modbusService, INotificationService notificationService)
        {
            _notificationService = notificationService;
            _modbusService = modbusService;
            // The device id is captured once here and stamped on every parsed entry, so a later
            // change of ConnectedDevice is not reflected.
            _deviceId = _modbusService.ConnectedDevice.Device.Id;
            _timer = new CountDownTimer(0, _historyParameters.TimeSessionActivity);
            // When the countdown runs out, the session flag is cleared so that the next
            // OpenSession writes the lock register again.
            _timer.OnTimeLeft += CloseSessionByTimeout;
            InitRegisters();
        }

        public async Task<bool> SelectEntry(int index)
        {
            // Only indices above MaxCountEntries are rejected. An index equal to MaxCountEntries
            // passes through and is written as a ushort.
            if (index > MaxCountEntries)
            {
                throw new ArgumentOutOfRangeException(nameof(index), Resource.MessageErrorIndexOutOfRange);
            }
            Promise resultSelectEntry = await _modbusService.WriteRegisterAsync(_registerInIndexToRead, (ushort)index);

            if (resultSelectEntry.IsSuccess)
            {
                return true;
            }
            // Any failed write returns false. An error message is shown only when the device
            // reports the index register as blocked, i.e. the session is not open.
            if (resultSelectEntry.InnerException is ModbusServiceException exception && exception.ExceptionType == ExceptionType.AccessToBlockedRegister)
            {
                _notificationService.ShowError(Resource.MessageErrorSelectEntryWhenSessionClosed, true);
            }
            return false;
        }

        public async Task<IndexedHistoryEntryValueObject> ReadEntry(int indexWhichMustWeGetFromDevice)
        {
            // Only the device-index and direction registers are passed here. ParseEntry, however,
            // reads the Value buffers of all seven entry registers, so it depends on this read
            // having refreshed them.
            await _modbusService.ReadHoldingRegistersAsync(
                _registerOutDeviceIndex,
                _registerOutDirection
            );

            return ParseEntry(indexWhichMustWeGetFromDevice);
        }

        public async Task<bool> ReadOverflowFlag()
        {
            ulong value = await GetSolverStatus();
            // Tests bit 7. For example, a status of 0x0280 masked with 0x80 gives 0x80, which is
            // true, while 0x0200 gives false.
            return (value & OverflowBit) == OverflowBit;
        }

        public async Task<int> ReadCurrentIndex()
        {

            // The register is read as a ushort, so the index returned is always in the range 0 to
            // 65535.
            return await _modbusService.ReadHoldingRegisterAsync<ushort>(_registerOutCurrentIndex);
        }

        public async Task<bool> OpenSession()
        {
            if (!_sessionIsOpened)
            {
                // Writing 1 to the lock register opens the session. On failure the session flag
                // and the timer are left untouched.
                Promise closeResult = await _modbusService.WriteRegisterAsync(_registerInLock, (ushort) 1);
                if (!closeResult.IsSuccess)
                {
                    if (closeResult.InnerException is ModbusServiceException exception &&
                        exception.ExceptionType == ExceptionType.AccessToBlockedRegister)
                    {
                        _notificationService.ShowError(Resource.MessageErrorWhenOpenSession, true);
                    }
                    return false;
                }
            }
            _sessionIsOpened = true;
            // Every successful call restarts the countdown, including one on an already open
            // session, so the session lasts TimeSessionActivity from the most recent open.
            _timer.Restart();
            return true;
        }

        public void OnInit(CancellationTokenSource cancellationTokenSource)
        {
            if (!_canBeRead)
            {
                throw new Exception(Resource.MessageErrorExchangeIsNotReady);
            }

            _isArrivedNewRecords = false;
            // The read is not awaited, so OnInit returns at once. The progress bar, running from 1
            // to the current index, appears later, and never if the read faults.
            ReadCurrentIndex().ContinueWith( task =>
            {
                if (!task.IsFaulted)
                {
                    _notificator?.ShowProgressBar(1, task.Result, cancellationTokenSource);
                }
            });
        }

        public void OnStepChanged(int progress)
        {
            _isArrivedNewRecords = true;
            _notificator?.ProgressChange(progress);
        }

        public void OnFinished(bool isCancelled)
        {
            _notificator?.HideProgressBar();
            // A cancelled run hides the bar without a message. Otherwise the user learns whether
            // any step was reported.
            if (!isCancelled)
            {
                _notificationService.ShowInfo(_isArrivedNewRecords ? Resource.MessageNewEntriesArrived : Resource.MessageNewEntriesNotFound, true);
            }

            _isArrivedNewRecords = false;
        }

        #endregion

        #region Public Properties

        public int MaxCountEntries => _historyParameters.MaxRecordsOfEventLog;

        public bool IsCyclicMode => _IsCyclic;

        /// <summary>
        /// Status bit 7 (0x80), tested by ReadOverflowFlag.
        /// </summary>
        public ulong OverflowBit => 0b0000_0000_1000_0000;

        /// <summary>
        /// Status bit 9 (0x200).
        /// </summary>
        public ulong CrcErrorBit => 0b0000_0010_0000_0000;

        public bool IsLinear => !IsCyclicMode;

        #endregion

        #region Private Methods

        private void InitRegisters()
        {
            _registerOutSolverStatus = _modbusService.GetRegisterByCode(RegisterCodeEnum.SolverStatus);
            _registerOutCurrentIndex = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogCurrentIndex);
            _registerOutDeviceIndex = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventIndex);
            _registerOutRelativeNum = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventRelativeNum);
            _registerOutDate = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventDate);
            _registerOutSeverity = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventSeverity);
            _registerOutMessage = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventMessage);
            _registerOutSource = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventSource);
            _registerOutDirection = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceEventDirection);
            _registerInLock = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogLock);
            _registerInIndexToRead = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogIndexToRead);
            _registerInConfig = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogConfig);
        }

        public async Task<bool> InitContext(IEventNotificator notificator = null)
        {
            // The notificator is stored even if the config read below fails, so the progress
            // callbacks can use it later.
            _notificator = notificator;

            try
            {
                ushort config = await _modbusService.ReadHoldingRegisterAsync<ushort>(_registerInConfig);
                // Cyclic mode comes from the config register tested with mask 1. IsLinear is
                // simply its negation.
                _IsCyclic = config.IsMaskSet(1);
                _canBeRead = true;
            }
            catch (Exception)
            {
                // Any exception during the read is swallowed and reported only through the false
                // result, which later makes OnInit throw.
                _canBeRead = false;
            }
            return _canBeRead;
        }

        private void CloseSessionByTimeout(object sender, System.Timers.ElapsedEventArgs e)
        {
            _sessionIsOpened = false;
        }

        public async Task<ulong> GetSolverStatus()
        {
            return await _modbusService.ReadHoldingRegisterAsync<ulong>(_registerOutSolverStatus);
        }

        private LogEventModel ParseEntry(int indexWhichMustWeGetFromDevice)
        {
            var model = new LogEventModel
            {
                DeviceId = _deviceId,
                Created = DateTimeOffset.Now
            };

            ushort deviceEntryIndex = _registerOutDeviceIndex.Value.Convert<ushort>();
            model.EntryMemoryIndex = deviceEntryIndex;
            model.EntryRelativeNum = _registerOutRelativeNum.Value.Convert<ushort>();

            uint entryDate = _registerOutDate.Value.Convert<uint>();
            model.SeverityCode = _registerOutSeverity.Value.Convert<ushort>();
            model.MessageCode = _registerOutMessage.Value.Convert<ushort>();
            model.SourceCode = _registerOutSource.Value.Convert<ushort>();
            model.DirectionCode = _registerOutDirection.Value.Convert<ushort>();
            try
            {
                // If the raw date cannot be converted, EntryDate is first set to now so the error
                // text shows a valid time beside the memory index. The exception is then rethrown,
                // so the caller gets no model for this entry.
                model.EntryDate = entryDate.ConvertToDate();
            }
            catch
            {
                model.EntryDate = DateTimeOffset.Now;
                _notificationService.ShowError(string.Format(Resource.ValueOutRange, model.EntryDate, model.EntryMemoryIndex), true);
                throw;
            }
            return model;
        }

        #endregion

        #region IDisposable Impl

        public void Dispose()
        {
            _notificationService = null;
            if (_timer != null)
            {
                // Unsubscribing before disposing keeps the timer from calling back into this
                // reader during or after teardown.
                _timer.OnTimeLeft -= CloseSessionByTimeout;
            }
            _timer?.Dispose();
            _timer = null;
        }

        #endregion
    }
}
