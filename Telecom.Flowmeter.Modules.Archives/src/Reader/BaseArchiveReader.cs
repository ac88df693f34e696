/*
 * Reads one device archive over Modbus, using register addresses supplied by the IContextArchives
 * context and a fixed ArchiveType chosen at construction. A stopped timer, started through
 * IsAutoUpdate, polls the current record index, the recording mode and the CRC-error status bit
 * every three seconds and reports them through RecordArchiveReceived. Subclasses implement
 * ReadRecordArchiveAsync and GetMappingData, and call the protected helpers that select the
 * archive type, claim the lock register and read the record at a chosen index.
 * InitVariablesForArchive reads the 16-byte archive header from file 1000, checks its type code
 * and CRC, and stores the current record number that GetCurrentRecord returns.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.CrcSTM32;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using ArchiveType = Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType;

namespace Telecom.Flowmeter.Modules.Archives.Reader
{
    /// <summary>
    /// T is the record type that subclasses build from raw registers in GetMappingData.
    /// </summary>
    internal abstract class BaseArchiveReader<T> : IDisposable
    {
        /// <summary>
        /// Dispose sets this to null, so any Modbus call after Dispose throws
        /// NullReferenceException.
        /// </summary>
        protected IModbus Modbus;
        /// <summary>
        /// Dispose also sets this to null, so CountRecordMaximum and every register lookup fail
        /// after Dispose.
        /// </summary>
        protected IContextArchives Context;
        /// <summary>
        /// Used three ways: it is written to the type register in SelectTypeArchiveAsync, it picks
        /// the header offset in InitVariablesForArchive, and it must match the header's type code
        /// in IsInitArchive.
        /// </summary>
        private readonly ArchiveType _archiveType;

        private Timer _timer;
        private bool _isAutoUpdate;

        public int CountRecordMaximum => Context.CountRecordMaximum;
        /// <summary>
        /// Set from header bytes 4 and 5 by IsInitArchive before the CRC is checked, so a header
        /// that fails the CRC still overwrites it; it stays 0 until a 16-byte header with a
        /// matching type is parsed.
        /// </summary>
        private ushort CurrentRecord = 0;
        /// <summary>
        /// Raw type code taken from header byte 0.
        /// </summary>
        private ushort TypeArchive = 0;

        /// <summary>
        /// Авто обновление состояния архива
        /// </summary>
        public bool IsAutoUpdate
        {
            get => _isAutoUpdate;
            set
            {
                // A due time of 0 makes the first poll run at once, then every 3 seconds; -1 for
                // both arguments stops the timer.
                if (value) _timer?.Change(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(3));
                else _timer?.Change(-1, -1);
                _isAutoUpdate = value;
            }
        }

        protected BaseArchiveReader(IModbus modbus, ArchiveType archiveType, IContextArchives contextArchives)
        {
            Modbus = modbus;
            _archiveType = archiveType;
            Context = contextArchives;
            // The timer is created stopped, so no polling happens until IsAutoUpdate is set to
            // true.
            InitializationTimer();
        }

        /// <summary>
        /// Событие о данных которые получили во время чтения
        /// </summary>
        public event EventHandler<Tuple<ushort, RecordingMode, bool>> RecordArchiveReceived;

        /// <summary>
        /// Чтение еденичного архива
        /// </summary>
        /// <param name="progress">Шаг прогресса выполнения (0%-100%)</param>
        /// <param name="cancellationToken">Токен остановки чтения</param>
        /// <returns></returns>
        public abstract Task<List<T>> ReadRecordArchiveAsync(IProgress<int> progress, CancellationToken cancellationToken);

        /// <summary>
        /// Преобразовать данные в объект ячейки датаграммы
        /// </summary>
        /// <param name="result">Ячейки датаграммы</param>
        /// <returns></returns>
        public abstract T GetMappingData(IReadOnlyList<RegisterModel> result);

        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        public virtual void Dispose()
        {
            Modbus = null;
            Context = null;
            _timer?.Dispose();
        }

        #region Timer

        /// <summary>
        /// Инициализация таймера
        /// </summary>
        private void InitializationTimer()
        {
            TimerCallback state = new TimerCallback(TimerEvent);
            // A due time and period of -1 mean the callback never fires until Change is called.
            _timer = new Timer(state, null, -1, -1);
        }

        /// <summary>
        /// Таймер обратного вызова
        /// </summary>
        /// <param name="obj"></param>
        private async void TimerEvent(object obj)
        {
            try
            {
                // The three device reads run one after another, each awaited before the next
                // starts; the tuple holds index, recording mode and CRC-error flag in that order.
                var archiveData = new Tuple<ushort, RecordingMode, bool>(await GetCurrentIndexArchiveAsync(), await GetTypeRecordingModeAsync(), await GetStatusBitCrcErrorAsync());
                RecordArchiveReceived?.Invoke(this, archiveData);
            }
            catch (Exception ex)
            { 
                // Any failure in the reads reaches subscribers as a null tuple and the exception
                // itself is discarded; catching here matters because an exception escaping an
                // async void method is not returned to any caller.
                RecordArchiveReceived?.Invoke(this, null);
            }
        }
        #endregion

        /// <summary>
        /// Проверить заполнены ли все данные рериста датаграмы
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public void CheckRegisterForNull()
        {
            // Reflection over the public properties of the context's runtime type; only properties
            // declared exactly as RegisterModel are checked, and the first null one throws with
            // its property name.
            PropertyInfo[] GetProperties = Context.GetType().GetProperties();
            foreach (var property in GetProperties)
            {
                if (property.PropertyType == typeof(RegisterModel) && (
                        (RegisterModel)property.GetValue(Context)) == null)
                {
                    throw new ArgumentNullException(property.Name);
                }
            }
        }

        /// <summary>
        /// Чтение данных по текущему индексу
        /// </summary>
        /// <param name="currentIndex">Текущий индекс записи в архиве</param>
        /// <param name="cancellationToken">Токен остановки чтения</param>
        /// <returns></returns>
        protected async Task<T> ReadCurrentIndexArchive( ushort currentIndex, CancellationToken cancellationToken)
        {
            // Cancellation is checked only here, before any Modbus traffic; the awaits that follow
            // do not observe the token.
            cancellationToken.ThrowIfCancellationRequested();
            // The index register is written first, and only after that is the data range read.
            await SetIndexArchiveToReadAsync(currentIndex);
            // Reads the block from RegisterStartToRead to RegisterStopToRead; a failed read throws
            // rather than returning a default record.
            var promiseResult = await Modbus.ReadHoldingRegistersAsync(Context.RegisterStartToRead, Context.RegisterStopToRead);

            if (promiseResult.IsSuccess) 
            {
                return GetMappingData(promiseResult.Result);
            }
               
            throw new InvalidOperationException(Resources.OccurredReading);
        }

        /// <summary>
        /// Останавливает работу архива в счетчике
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        protected async Task BlockStatusReadingSessionAsync()
        {
            var promiseResult = await Modbus.ReadHoldingRegisterAsync(Context.RegisterArchiveLock);
            var flagSession = promiseResult.Result.Value.Convert<ushort>();

            // Only the value 1 counts as locked and throws ErrorAccess; any other value goes on to
            // write 1 and claim the lock.
            if (flagSession == 1)
            {
                throw new InvalidOperationException(Resources.ErrorAccess);
            }
            var blockSession = await Modbus.WriteRegisterAsync(Context.RegisterArchiveLock, (ushort)1);
            if (blockSession.IsSuccess) return;

            throw new InvalidOperationException(Resources.ErrorBlockStatus);
        }

        /// <summary>
        /// Выбор архива для чтения
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        protected async Task SelectTypeArchiveAsync()
        {
            // The enum value of the archive type is written as a ushort.
            var typeArchive = await Modbus.WriteRegisterAsync(Context.RegisterArchiveType, (ushort)_archiveType);
            if (typeArchive.IsSuccess) return;
            throw new InvalidOperationException(Resources.ErrorSettingArchiveType);
        }

        
        /// <summary>
        /// Получить текущий индекс записи в архиве
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public async Task<ushort> GetCurrentIndexArchiveAsync()
        {
            var indexArchive = await Modbus.ReadHoldingRegisterAsync(Context.RegisterArchiveCurrentIndex);
            if (indexArchive.IsSuccess)
                return indexArchive.Result.Value.Convert<ushort>();
            
            throw new InvalidOperationException(Resources.ErrorGetIndex);
        }

        public async Task<RecordingMode> GetTypeRecordingModeAsync()
        {
            var configArchiveStatus = await GetConfigArchiveDeviceAsync();
            // All bits of BitCyclic must be set: with BitCyclic 0x0004, a config value of 0x0005
            // gives Cyclic, while 0x0001 gives Storeble.
            return (configArchiveStatus & Context.BitCyclic) == Context.BitCyclic ? RecordingMode.Cyclic : RecordingMode.Storeble;
        }

       

        /// <summary>
        /// Выставить индекс записи которую нужно считать
        /// </summary>
        /// <param name="indexArchive">Индекс записи</param>
        /// <exception cref="InvalidOperationException"></exception>
        protected async Task SetIndexArchiveToReadAsync(ushort indexArchive)
        {
            var writeResult = await Modbus.WriteRegisterAsync(Context.RegisterArchiveIndexToRead, indexArchive);
            if (writeResult.IsSuccess) return;
            throw new InvalidOperationException(Resources.ErrorSetIndex);
        }

        public async Task<bool> GetStatusBitCrcErrorAsync()
        {
            var configStatusDevice = await GetSolverStatusDeviceAsync();
            // True only when every bit of BitCrcError is set in the status word, using the same
            // mask test as GetTypeRecordingModeAsync.
            return (configStatusDevice & Context.BitCrcError) == Context.BitCrcError;
        }

        /// <summary>
        /// Возвращает интервал записи пользовательского архива
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public async Task<string> GetIntervalRecordCustomArchiveAsync()
        {
            var interval = await Modbus.ReadHoldingRegisterAsync(Context.RegisterInterval);
            if (interval.IsSuccess)
                return ModbusConverter.ConvertToInterval(interval.Result.Value.Convert<uint>()).ToString();

            throw new InvalidOperationException(Resources.ErrorReadingStatus);
        }

        /// <summary>
        /// Читаем слово состояния счетчика
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        protected async Task<ulong> GetSolverStatusDeviceAsync()
        {
            var solverStatus = await Modbus.ReadHoldingRegisterAsync(Context.RegisterSolverStatus);
            // The whole status word is converted to ulong so the caller can mask it against
            // BitCrcError.
            if (solverStatus.IsSuccess) return solverStatus.Result.Value.Convert<ulong>();
            throw new InvalidOperationException(Resources.ErrorReadingStatus);
        }

        /// <summary>
        /// Читаем конфигурационное состояния архива в устройстве
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        protected async Task<ulong> GetConfigArchiveDeviceAsync()
        {
            var archiveStatus = await Modbus.ReadHoldingRegisterAsync(Context.RegisterArchiveConfig);
            // The value is converted to ushort and then widened to ulong for the mask test in
            // GetTypeRecordingModeAsync.
            if (archiveStatus.IsSuccess) return archiveStatus.Result.Value.Convert<ushort>();
            throw new InvalidOperationException(Resources.ErrorReadingStatusConfig);
        }

        /// <summary>
        /// Чтение заголовка архива
        /// </summary>
        /// <param name="address">Тип архива</param>
        /// <returns>Возвращает массив байт с запрошенными данными</returns>
        public async Task<byte[]> ReadHeadingAsync(uint address)
        {
            // The address is unsigned, so only the upper bound of 80 limits it; this covers the
            // header offsets 0 to 80 used by InitVariablesForArchive.
            if (address >= 0 && address <= 80)
            {
                // File 1000 holds the headers; the record number is half the offset, so offsets 0,
                // 16, 32, 48, 64 and 80 map to records 0, 8, 16, 24, 32 and 40.
                var readResult = await Modbus.ReadFileAsync1(numfile: 1000, numRecord: address / 2, lenghtRecord: 8);

                byte[] valuesBeBytes;

                // Only a reply of exactly 21 bytes is accepted: the first 5 bytes are skipped and
                // the next 16 form the header. Any other length yields an empty array, which
                // IsInitArchive rejects.
                if (readResult.Result.Length == 21)
                {
                    valuesBeBytes = new byte[16];
                    Array.Copy(readResult.Result, 5, valuesBeBytes, 0, 16);
                }
                else return new byte[0];
                
                return valuesBeBytes;
            }
            
            return new byte[0];
        }

        public async Task<bool> InitVariablesForArchive()
        {
            byte[] bufHeading;
            // Each archive type has its own header offset, 16 apart; a type not listed here
            // returns false without any device read.
            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    bufHeading = await ReadHeadingAsync(0);
                    return IsInitArchive(bufHeading);
                case ArchiveType.Hour:
                    bufHeading = await ReadHeadingAsync(16);
                    return IsInitArchive(bufHeading);
                case ArchiveType.Day:
                    bufHeading = await ReadHeadingAsync(32);
                    return IsInitArchive(bufHeading);
                case ArchiveType.Month:
                    bufHeading = await ReadHeadingAsync(48);
                    return IsInitArchive(bufHeading);
                case ArchiveType.Consist:
                    bufHeading = await ReadHeadingAsync(64);
                    return IsInitArchive(bufHeading);
                case ArchiveType.Custom:
                    bufHeading = await ReadHeadingAsync(80);
                    return IsInitArchive(bufHeading);
            }

            return false;
        }

        /// <summary>
        /// Парсим значения заголовка архива из байтового представления
        /// </summary>
        /// <param name="data">Массив байт</param>
        /// <returns></returns>
        public bool IsInitArchive(byte[] data)
        {
            // Only a 16-byte buffer is parsed, so the empty array from a failed header read gives
            // false.
            if (data.Length == 16)
            {
                // Заполняем поля
                TypeArchive = ConvertToUShort(data[0], 0); // Тип архива
                // Only byte 0 forms the type code, with 0 as its high byte; an unknown code, or
                // one that maps to a different archive than _archiveType, rejects the header.
                if (GetTypeArchive(TypeArchive) == null || GetTypeArchive(TypeArchive) != _archiveType) return false;
                // Multi-byte header fields are little-endian; this date is built from bytes 1 to 3
                // with a zero high byte.
                uint currentRecordDate = ConvertToUInt(data[1], data[2], data[3], 0); // Дата последней записи
                // For example, data[4] = 0x10 and data[5] = 0x02 give 0x0210, which is 528.
                CurrentRecord = ConvertToUShort(data[4], data[5]); // текущая запись
                ushort maxRecord = ConvertToUShort(data[6], data[7]); // максимальное кол. записей
                // The stored CRC sits in bytes 12 to 15, little-endian.
                uint crc = ConvertToUInt(data[12], data[13], data[14], data[15]);  // CRC

                // Рассчитываем и проверяем контрольную сумму заголовка
                var crcSTM32 = new CRC();
                // The computed CRC32 comes from the buffer and 12, the offset where the stored CRC
                // begins; a mismatch returns false.
                if (crc != crcSTM32.CRC32table(data, 12))
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public ushort GetCurrentRecord()
        {
            // Holds the value left by the last IsInitArchive call that got past the type check,
            // and 0 before any such call.
            return CurrentRecord;
        }

        /// <summary>
        /// Преобразует значение в соответствии со справочником
        /// </summary>
        /// <param name="typeArchive"></param>
        /// <returns></returns>
        public ArchiveType? GetTypeArchive(ushort typeArchive)
        {
            // Codes 1 to 6 and the same codes plus 16 (17 to 22) map to the same six archive
            // types; any other code returns null.
            switch (typeArchive)
            {
                case 1:
                    return ArchiveType.Minute;
                case 17:
                    return ArchiveType.Minute;
                case 2:
                    return ArchiveType.Hour;
                case 18:
                    return ArchiveType.Hour;                   
                case 3:
                    return ArchiveType.Day;
                case 19:
                    return ArchiveType.Day;                    
                case 4:
                    return ArchiveType.Month;
                case 20:
                    return ArchiveType.Month;                    
                case 5:
                    return ArchiveType.Consist;
                case 21:
                    return ArchiveType.Consist;
                case 6:
                    return ArchiveType.Custom;
                case 22:
                    return ArchiveType.Custom;
            }

            return null;
        }

        /// <summary>
        /// Перевод даты из формата устройства в unix формат (секунды)
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Возвращает дату в unix формате</returns>
        protected uint DataToUnix(uint date)
        {
            // The device date is converted to a DateTime by ModbusConverter, the Unix epoch in UTC
            // is subtracted, and the total seconds are truncated to uint.
            return (uint)(ModbusConverter.ConvertToDate(date) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        ushort ConvertToUShort(byte a, byte b)
        {
            // a is the low byte and b the high byte: (0x34, 0x12) gives 0x1234.
            return (ushort)(b << 8 | a);
        }

        uint ConvertToUInt(byte a, byte b, byte c, byte d)
        {
            // Little-endian: (0x01, 0x00, 0x00, 0x80) gives 0x80000001; the int shift of d goes
            // negative, but the cast to uint keeps the bit pattern.
            return (uint)(d << 24 | c << 16 | b << 8 | a);
        }
    }
}
