/*
 * Reads the device's register change log entry by entry over Modbus and reports progress and
 * results to the user. A caller opens a session by writing the lock register and selects an entry
 * by writing its index. It then reads the journal output registers in one block and parses them
 * into a LogRegisterModel, checking that the device returned the requested index. A countdown
 * timer, restarted on every OpenSession, clears the open-session flag when it elapses, so the next
 * OpenSession writes the lock again. InitContext must run before OnInit, which together with
 * OnStepChanged and OnFinished drives a progress bar and the final message.
 */
using Prism.Ioc;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;
using Telecom.Flowmeter.BusinessAccess.Contexts;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Exceptions;
using Telecom.Flowmeter.Common.Utils;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Extensions;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.HistoryData.Notificators;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Services
{
    internal sealed class Rentera100ChangeLogRegisterReader : IIndexedHistoryReader, IDisposable
    {
        private INotificationService _notificationService;

        private bool _IsCyclic;
        private RegisterModel _registerOutSolverStatus;
        private RegisterModel _registerOutCurrentIndex;
        private RegisterModel _registerOutDeviceIndex;
        private RegisterModel _registerOutRelativeNum;
        private RegisterModel _registerOutDate;
        private RegisterModel _registerOutRegisterAddress;
        private RegisterModel _registerOutOldValue;
        private RegisterModel _registerOutNewValue;
        private RegisterModel _registerOutUser;
        private RegisterModel _registerInLock;
        private RegisterModel _registerInIndexToRead;
        private RegisterModel _registerInConfig;

        private readonly IModbus _modbusService;

        /// <summary>
        /// Supplies the log capacity used as MaxCountEntries and the session lifetime handed to the
        /// countdown timer.
        /// </summary>
        private IHistoryParameters _historyParameters = new
            GasUltraSonicHistoryParam();
        private IEventNotificator _notificator;
        private readonly int _deviceId;
        /// <summary>
        /// Becomes true once any step is reported between OnInit and OnFinished, and chooses which
        /// final message is shown.
        /// </summary>
        private bool _isArrivedNewRecords;

        /// <summary>
        /// Stays false until InitContext sets it; OnInit refuses to start without it.
        /// </summary>
        private bool _canBeRead;
        private CountDownTimer _timer;
        private bool _archiveSessionIsOpened;
        
        public Rentera100ChangeLogRegisterReader(IModbus modbusService, INotificationService notificationService)
        {
            _notificationService = notificationService;
            _modbusService = modbusService;
            // The device id is taken once here and stamped on every parsed entry, so a reader
            // belongs to the device connected at construction.
            _deviceId = _modbusService.ConnectedDevice.Device.Id;
            _timer = new CountDownTimer(0, _historyParameters.TimeSessionActivity);
            _timer.OnTimeLeft += CloseSessionByTimeout;
            InitRegisters();
        }

        public async Task<bool> SelectEntry(int index)
        {
            // Only indices above MaxCountEntries are rejected; an index equal to it passes.
            if (index > MaxCountEntries)
            {
                throw new ArgumentOutOfRangeException(nameof(index), Properties.Resources.MessageErrorIndexOutOfRange);
            }

            var promise = await _modbusService.WriteRegisterAsync(_registerInIndexToRead, (ushort)index);
            if (promise.IsSuccess)
            {
                // Success only means the index register was written; the entry data itself is
                // fetched later by ReadEntry.
                return true;
            }

            //если ошибка записи регистра - значит сессия закрыта, надо записать регистр lock
            //модбас на высвободит даже при ошибке записи
            if (promise.InnerException is ModbusServiceException modEx
                && modEx.ExceptionType == ExceptionType.AccessToBlockedRegister)
            {
                _notificationService.ShowError(Properties.Resources.MessageErrorSelectEntryWhenSessionClosed);
            }

            // Any other failed write also returns false, but shows no message.
            return false;
        }

        public async Task<IndexedHistoryEntryValueObject> ReadEntry(
            int indexWhichMustWeGetFromDevice)
        {
            //получаем все регистры  одним запросом
            await _modbusService.ReadHoldingRegistersAsync(
                _registerOutDeviceIndex,
                _registerOutUser);
            // ParseEntry works on the Value buffers of the journal registers, so it has to follow
            // this read.
            return ParseEntry(indexWhichMustWeGetFromDevice);
        }

        public async Task<bool> ReadOverflowFlag()
        {
            var status = await GetSolverStatus();
            // OverflowBit is 1024, so a status of 0x0401 gives true and 0x0201 gives false.
            return (status & OverflowBit) == OverflowBit;
        }

        public async Task<int> ReadCurrentIndex()
        {
            // The ushort index is widened to int for the caller.
            return await _modbusService.ReadHoldingRegisterAsync<ushort>(_registerOutCurrentIndex);
        }

        public async Task<bool> OpenSession()
        {
            // When a session is already open the lock is not rewritten; only the timer below is
            // restarted, which extends the session.
            if (!_archiveSessionIsOpened)
            {
                //записываем регистер блокировки для быстрого проскакивания нужного события
                var promise = await _modbusService.WriteRegisterAsync(_registerInLock, (ushort)1);
                if (!promise.IsSuccess)
                {

//если ошибка записи регистра - значит сессия закрыта, надо записать регистр lock
                    //модбас на высвободит даже при ошибке записи
                    if (promise.InnerException is ModbusServiceException modEx
                        && modEx.ExceptionType == ExceptionType.AccessToBlockedRegister)
                    {
                        _notificationService.ShowError(Properties.Resources.MessageErrorWhenOpenSession);
                    }

                    return false;
                }
            }

            // Reached either after a successful lock write or with a session already open;
            // restarting the countdown keeps the session alive for another TimeSessionActivity
            // period.
            _archiveSessionIsOpened = true;
            _timer.Restart();
            return true;
        }

        public void OnInit(CancellationTokenSource cancellationTokenSource)
        {
            if (!_canBeRead)
            {
                // Thrown when InitContext has not been called, since _canBeRead starts false.
                throw new Exception(Properties.Resources.MessageErrorExchangeIsNotReady);
            }
            _isArrivedNewRecords = false;
            // The bar runs from 1 to MaxCountEntries and receives the caller's cancellation
            // source.
            _notificator?.ShowProgressBar(1, MaxCountEntries, cancellationTokenSource);
        }
        public void OnStepChanged(int progress)
        {
            _isArrivedNewRecords = true;
            _notificator?.ProgressChange(progress);
        }
        public void OnFinished(bool isCancelled)
        {
            _notificator?.HideProgressBar();
            // A cancelled run hides the bar silently; otherwise the message says whether any step
            // arrived.
            if (!isCancelled)
            {
                _notificationService.ShowInfo(_isArrivedNewRecords
                    ? Properties.Resources.MessageNewEntriesArrived
                    : Properties.Resources.MessageNewEntriesNotFound);
            }

            _isArrivedNewRecords = false;
        }


        public int MaxCountEntries => _historyParameters.MaxRecordsOfChangeLog;
        public bool IsCyclicMode => _IsCyclic;
        /// <summary>
        /// Within the solver status word, OverflowBit is 1024 and CrcErrorBit is 4096.
        /// </summary>
        public ulong OverflowBit => 1 << 10;
        public ulong CrcErrorBit => 1 << 12;
        public bool IsLinear => !IsCyclicMode;

        private void InitRegisters()
        {
            // Each register is looked up once by its code. The output registers are read from the
            // device, while the lock and index-to-read registers are written to it by OpenSession
            // and SelectEntry.
            _registerOutSolverStatus = _modbusService.GetRegisterByCode(RegisterCodeEnum.SolverStatus);
            _registerOutCurrentIndex =_modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogRegCurrentIndex);
            _registerOutDeviceIndex = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegIndex);
            _registerOutRelativeNum = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegRelativeNum);
            _registerOutDate = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegDate);
            _registerOutRegisterAddress = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegRegisterNumber);
            _registerOutOldValue = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegOldData);
            _registerOutNewValue = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegNewData);
            _registerOutUser = _modbusService.GetRegisterByCode(RegisterCodeEnum.JournalRegUserLogin);


            _registerInLock = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogRegLock);
            _registerInIndexToRead = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogRegIndexToRead);
            _registerInConfig = _modbusService.GetRegisterByCode(RegisterCodeEnum.EventLogConfig);

 
        }

        public async Task<bool> InitContext(IEventNotificator notificator = null)
        {
            _notificator = notificator;
            
            try
            {
                // No device exchange happens here; the reader is marked cyclic and ready, and that
                // readiness flag is returned.
                _IsCyclic = true;
                _canBeRead = true;
            }
            catch (Exception)
            {
                _canBeRead = false;
            }

            return _canBeRead;
        }

        private void CloseSessionByTimeout(object sender, ElapsedEventArgs e)
        {
            // Only the local flag is cleared and no register is written, so the next OpenSession
            // writes the lock again.
            _archiveSessionIsOpened = false;
        }

        public async Task<ulong> GetSolverStatus()
        {
            // The status is read as ulong so the bit masks can be applied to it directly.
            return await _modbusService.ReadHoldingRegisterAsync<ulong>(_registerOutSolverStatus);
        }


        private LogRegisterModel ParseEntry(
            int indexWhichMustWeGetFromDevice)
        {
            var entry = new LogRegisterModel() {DeviceId = _deviceId};

            // Created records when the entry was parsed, not when the device logged it; the
            // device's own date goes to EntryDate.
            entry.Created = DateTimeOffset.Now;

            var indexResult = _registerOutDeviceIndex.Value.Convert<ushort>();

            // Guards against data left over from another entry, for example after a failed
            // SelectEntry: asking for 5 while the registers still hold 4 throws instead of
            // returning entry 4.
            if (indexResult != indexWhichMustWeGetFromDevice)
            {
                throw new Exception(Properties.Resources.MessageErrorInvalidEntryData);
            }

            entry.EntryMemoryIndex = indexResult;

            var entryNumResult = _registerOutRelativeNum.Value.Convert<ushort>();
            entry.EntryRelativeNum = entryNumResult;


            // The date stays a raw uint until the other fields are filled, and is decoded into
            // EntryDate below.
            var dateData = _registerOutDate.Value.Convert<uint>();

            var regAddrResult = _registerOutRegisterAddress.Value.Convert<ushort>();
            entry.RawAddress = regAddrResult;

            // The old and new values are stored as raw buffers without conversion.
            entry.OldValue = _registerOutOldValue.Value;
            entry.NewValue = _registerOutNewValue.Value;

            var userResult = _registerOutUser.Value.Convert<ushort>();

            entry.RawUser = userResult;

            try
            {
                entry.EntryDate = ModbusConverter.ConvertToDate(dateData);
            }
            catch
            {
                // The current time only fills the error message; the exception is rethrown, so no
                // entry is returned.
                entry.EntryDate = DateTimeOffset.Now;
                _notificationService.ShowError(string.Format(Properties.Resources.DateValueOutRange, entry.EntryDate, entry.EntryMemoryIndex));
                throw;
            }

            return entry;

        }

        public void Dispose()
        {
            // The null check makes a second Dispose return early, after the first has already
            // unsubscribed and released the timer.
            if (_timer == null)
            {
                return;
            }
            // Unsubscribing detaches CloseSessionByTimeout, so the timer's event no longer
            // references this reader.
            _timer.OnTimeLeft -= CloseSessionByTimeout;
            _timer?.Dispose();
            _timer = null;
        }
    }
}
