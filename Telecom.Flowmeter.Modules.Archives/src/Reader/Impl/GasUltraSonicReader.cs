/*
 * Reads one archive of a gas ultrasonic meter through IModbus and decodes it into
 * GasUltraSonicRecordDto records. ReadRecordArchiveAsync first reads a 16-byte header from device
 * file 1000 at an offset chosen by archive type. When that works, the header's record count goes
 * into CurrentIndex, and ReadRecordFromArchive2 pulls the data as one byte block in chunks of up
 * to 244 bytes across 20000-byte files, then slices it into fixed-size records. Without a header
 * it falls back to base-class calls that read records one index at a time, in linear or
 * wrap-around order, skipping consecutive repeats. Sizes, start file and start offset come from
 * per-type lookup switches; both byte decoders read low-byte-first fields and compare a trailing
 * checksum, while GetMappingData fills the same record type from register values.
 */
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Adapters.Facades;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.CrcSTM32;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Mappers;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Reader;
using Telecom.Flowmeter.Modules.Archives.Reader.Impl;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification.Adapters.Facades;
using Telecom.Flowmeter.Services.Notification.Models;

namespace Telecom.Flowmeter.Modules.Archives.Reader.Impl
{
    /// <summary>
    /// Archive reader for GasUltraSonicRecordDto. The record-by-record helpers it calls
    /// (ReadHeadingAsync, SelectTypeArchiveAsync, ReadCurrentIndexArchive, DataToUnix, Context)
    /// come from BaseArchiveReader, and this class adds a block read of the whole archive.
    /// </summary>
    internal class GasUltraSonicReader : BaseArchiveReader<GasUltraSonicRecordDto>
    {
        /// <summary>
        /// Every direct file read in this class goes through _modbus, and every per-type lookup
        /// switches on _archiveType.
        /// </summary>
        private IModbus _modbus;
        private ArchiveType _archiveType;

        /// <summary>
        /// Number of records in the archive, taken from header bytes 4-5 in ReadRecordArchiveAsync.
        /// ReadRecordFromArchive2 reads CurrentIndex times the record size in bytes, so this must
        /// be set first; while it is 0 that method reads nothing and returns an empty list.
        /// </summary>
        public ushort CurrentIndex = 0;

        /// <summary>
        /// Checksum helper shared by both byte decoders; each record's last four bytes are compared
        /// with its CRC32table result.
        /// </summary>
        CRC Crc;

        /// <summary>
        /// Hands the connection, the archive type and a new GasUltraSonicContextArchives built from
        /// the same pair to the base class, then creates the checksum helper used by the decoders.
        /// </summary>
        public GasUltraSonicReader(IModbus modbus, ArchiveType archiveType)
            : base(modbus, archiveType, new GasUltraSonicContextArchives(modbus, archiveType))
        {
            _modbus = modbus;
            _archiveType = archiveType;
            Crc = new CRC();
        }

        /// <summary>
        /// Прочитать состояние счетчика на текущий момент
        /// </summary>
        /// <returns></returns>
        private async Task<byte[]> GetHeadingAsync()
        {
            // Maps the archive type to a byte offset in steps of 16 (Minute 0 up to Custom 80),
            // the same table ReadHeader uses, and passes it to the base ReadHeadingAsync. Any
            // other type yields an empty array, which ReadRecordFromArchive2 treats as no heading.
            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    return await ReadHeadingAsync(0);
                case ArchiveType.Hour:
                    return await ReadHeadingAsync(16);
                case ArchiveType.Day:
                    return await ReadHeadingAsync(32);
                case ArchiveType.Month:
                    return await ReadHeadingAsync(48);
                case ArchiveType.Consist:
                    return await ReadHeadingAsync(64);
                case ArchiveType.Custom:
                    return await ReadHeadingAsync(80);
            }
            return new byte[0];
        }

        /// <summary>
        /// Размер файла архивов
        /// </summary>
        /// <returns></returns>
        private int GetSizeArchive1()
        {
            // Total data bytes per archive; they size the block-read buffer and cap how much may
            // be read. Divided by the record size they give 1440 minute, 960 hour, 40 day, 24
            // month, 100 consist (9200 / 92) and 695 custom records. Unlisted types give 0.
            var minute = 115200;
            var hour = 76800;
            var day = 3200;
            var month = 1920;
            var consist = 9200;
            var custom = 55600;
            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    return minute;
                case ArchiveType.Hour:
                    return hour;
                case ArchiveType.Day:
                    return day;
                case ArchiveType.Month:
                    return month;
                case ArchiveType.Consist:
                    return consist;
                case ArchiveType.Custom:
                    return custom;
            }
            return 0;
        }

        /// <summary>
        /// Размер записи
        /// </summary>
        /// <returns></returns>
        private uint GetSizeRecord()
        {
            // 92 bytes for Consist, the length GetValuesConsistFromArray requires, and 80 for
            // every other listed type, the length GetValuesFromArray requires; any other type
            // gives 0.
            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    return 80;
                case ArchiveType.Hour:
                    return 80;
                case ArchiveType.Day:
                    return 80;
                case ArchiveType.Month:
                    return 80;
                case ArchiveType.Consist:
                    return 92;
                case ArchiveType.Custom:
                    return 80;
            }
            return 0;
        }

        /// <summary>
        /// С какого файла начять чтение
        /// </summary>
        /// <returns></returns>
        private uint GetFirstNumberFile()
        {
            // Device file number where the chosen archive's data starts. A running byte total is
            // divided by the 20000-byte file size and added to 1000, the file that also holds the
            // headers ReadHeader reads.
            uint minute = 192;
            uint hour = 115200 + minute;
            uint day = 76800;
            uint month = 3200;
            uint consist = 1920;
            uint custom = 9200;

            // With hour = 115392 the results are Minute 1000, Hour 1000 + 115392 / 20000 = 1005,
            // Day 1000 + 192192 / 20000 = 1009, Month 1009 (195392), Consist 1009 (197312) and
            // Custom 1010 (206512). Integer division drops the remainder, which GetFirstRecord
            // supplies as the offset inside that file.
            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    return 1000;
                case ArchiveType.Hour:
                    return 1000 + hour / 20000;
                case ArchiveType.Day:
                    return 1000 + (hour + day) / 20000;
                case ArchiveType.Month:
                    return 1000 + (hour + day + month) / 20000;
                case ArchiveType.Consist:
                    return 1000 + (hour + day + month + consist) / 20000;
                case ArchiveType.Custom:
                    return 1000 + (hour + day + month + consist + custom) / 20000;
            }
            return 0;
        }

        /// <summary>
        /// С какой записи начять чтение
        /// </summary>
        /// <param name="counterBytes"></param>
        /// <returns></returns>
        private uint GetFirstRecord(uint counterBytes)
        {
            // Byte offset inside the start file where the archive's data begins, from the same
            // running totals as GetFirstNumberFile taken modulo the 20000-byte file size.
            uint minute = 192;
            uint hour = 115200;
            uint day = 76800;
            uint month = 3200;
            uint consist = 1920;
            uint custom = 9200;

            // Only a zero counter selects an offset, and ReadRecordFromArchive2 calls with 0.
            // Results: Minute 192, Hour 115392 % 20000 = 15392, Day 12192, Month 15392, Consist
            // 17312, Custom 6512.
            if (counterBytes == 0)
            {
                switch (_archiveType)
                {
                    case ArchiveType.Minute:
                        return minute;
                    case ArchiveType.Hour:
                        return (minute + hour) % 20000;
                    case ArchiveType.Day:
                        return (minute + hour + day) % 20000;
                    case ArchiveType.Month:
                        return (minute + hour + day + month) % 20000;
                    case ArchiveType.Consist:
                        return (minute + hour + day + month + consist) % 20000;
                    case ArchiveType.Custom:
                        return (minute + hour + day + month + consist + custom) % 20000;
                }
            }

            // A non-zero counter, or an unlisted type, gives offset 0.
            return 0;
        }

        /// <summary>
        /// Чтение состояния счетчика
        /// </summary>
        /// <returns></returns>
        public async Task<byte[]> ReadHeader()
        {
            // Byte offset of this archive's 16-byte header inside file 1000; the same values as
            // GetHeadingAsync. Unlisted types return an empty array without reading.
            uint address = 0;
            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    address = 0;
                    break;
                case ArchiveType.Hour:
                    address = 16;
                    break;
                case ArchiveType.Day:
                    address = 32;
                    break;
                case ArchiveType.Month:
                    address = 48;
                    break;
                case ArchiveType.Consist:
                    address = 64;
                    break;
                case ArchiveType.Custom:
                    address = 80;
                    break;
                default:
                    return new byte[0];
            }
            
            // The offset is halved and 8 units are requested, so the read counts in two-byte
            // units: Hour, at byte 16, starts at unit 8 and gets 16 bytes.
            var init = await _modbus.ReadFileAsync1(1000, address / 2, 8);
           var header = new byte[16];
                    
            // A good reply is 5 leading bytes followed by the 16 header bytes, 21 in all. Any
            // other length gives an empty array, which sends ReadRecordArchiveAsync to its
            // record-by-record path.
            if (init.Result.Length == 16 + 5)
            {               
                Array.Copy(init.Result, 5, header, 0, 16);
                return header;
            }
            return new byte[0];
        }
          
        /// <summary>
        /// Чтение данных
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<List<GasUltraSonicRecordDto>> ReadRecordFromArchive2(IProgress<int> progress, CancellationToken cancellationToken)
        {
            //Чтение состояния
            List<GasUltraSonicRecordDto> resultList = new List<GasUltraSonicRecordDto>();
            // The heading only gates the read: unless it is exactly 16 bytes, the method returns
            // an empty list without requesting any data.
            var heading = await GetHeadingAsync();

            if (heading.Length != 16)
            {
                return resultList;
            }

            // Buffer for the whole archive image; the chunk bounds checks and the slicing loop
            // below rely on its length.
            byte[] records = new byte[GetSizeArchive1()];

            byte[] record = new byte[GetSizeRecord()];
            int lenRecord = record.Length;

            // Device file and byte offset where reading starts. Both advance as chunks arrive,
            // with address wrapping to 0 and StartFile moving to the next file at the 20000-byte
            // boundary.
            uint StartFile = GetFirstNumberFile();

            uint fileSize = 20000;
            uint FilesCount = (uint)GetSizeArchive1() / fileSize;

            // Largest chunk in bytes asked for in one read; the branches below shrink it to fit
            // the room left in the file or the bytes still needed.
            uint MessageSize = 244;

            uint counter = 0;
            uint firstAdress = fileSize / MessageSize;

            uint CounterBytes = 0;                    // счетчик записанных байтов и записей
            uint schRecord;
            int DiscreteIndex = 1;

            // Bytes to read: record count times record size, e.g. 100 Minute records × 80 = 8000.
            uint CurrentSize = CurrentIndex * GetSizeRecord();
            PromiseResult<byte[]> result = null;
            uint address = 0;

            // DiscreteIndex scales progress to the archive's full capacity. For Minute with 8000
            // bytes to read it is 115200 / 8000 = 14, so progress ends at 8000 × 14 / 80 = 1400,
            // near the 1440 records the archive holds. With nothing to read it stays 1.
            if (CurrentSize > 0)
            {
                DiscreteIndex = (GetSizeArchive1() / (int)CurrentSize);
            }

            GetSizeArchive1();

            // Start offset inside StartFile, from the per-type table.
            address = GetFirstRecord(0);

            try
            {
                // A record count larger than the archive buffer is rejected before any read, e.g.
                // more than 1440 Minute records.
                if (CurrentSize > (uint)records.Length)
                {
                    throw new InvalidOperationException();
                }

                // Each pass reads one chunk and appends it. counter and CounterBytes advance
                // together by the bytes actually received, not the bytes requested.
                while (CounterBytes < CurrentSize)
                {
                    uint lenghtMessage = MessageSize;
                    uint _currentSize = CurrentSize;

                    // At the end of a 20000-byte file, reading continues at offset 0 of the next
                    // file number.
                    if (address == fileSize)
                    {
                        address = 0;
                        StartFile++;
                    }

                    if (lenghtMessage == 0)
                    {
                        lenghtMessage = MessageSize;
                    }

                    // Picks the chunk length from the room left in the file (fileSize - address)
                    // and the bytes still needed (_currentSize - counter): 244 when both allow it,
                    // otherwise the smaller limit in the cases listed. Example: at offset 192
                    // needing 8000 bytes it is 244; at offset 19900 needing 1000 it is 100.
                    if ((fileSize - address >= MessageSize) && (_currentSize - counter >= MessageSize))
                    {
                        lenghtMessage = MessageSize;
                    }
                    if ((fileSize - address > MessageSize) && (_currentSize - counter < MessageSize))
                    {
                        lenghtMessage = _currentSize - counter;
                    }
                    if ((fileSize - address < MessageSize) && (_currentSize - counter > MessageSize))
                    {
                        lenghtMessage = fileSize - address;
                    }
                    if ((fileSize - address < MessageSize) && (_currentSize - counter < MessageSize))
                    {
                        if (fileSize - address <= _currentSize - counter)
                        {
                            lenghtMessage = fileSize - address;
                        }
                        else
                        {
                            lenghtMessage = _currentSize - counter;
                        }
                    }

                    // Adds a whole file for each 20000 bytes of address; after the reset above,
                    // this adds nothing while address stays inside the file.
                    StartFile = StartFile + (address / 20000);
                    // Up to three attempts. A reply of at least 6 bytes counts as success and ends
                    // the retries.
                    for (int i = 0; i < 3; i++)
                    {
                        // Offset and length are halved as in ReadHeader, so 244 bytes at byte 192
                        // is requested as 122 units starting at unit 96.
                        result = await _modbus.ReadFileAsync1(StartFile, address / 2, lenghtMessage / 2);

                        if (result.Result.Length >= 6)
                        {
                            break;
                        }
                    }

                    // Three short replies abort the whole read with an exception, which the catch
                    // below logs and rethrows.
                    if (result.Result.Length < 6)
                    {
                        throw new InvalidOperationException();
                    }

                    // Cancellation is checked only after a chunk has been read, so the read in
                    // progress completes before the operation stops.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException("Операция была отменена.");
                    }

                    // Reply byte 2 minus 2 is the count of data bytes, which start at offset 5. A
                    // value of 2 or less is rejected, because a zero count would leave address and
                    // counter unchanged and the loop would never finish.
                    if (result.Result[2] <= 2)
                    {
                        throw new InvalidOperationException();
                    }

                    schRecord = result.Result[2] - 2u;

                    // The data count must fit both in what follows the 5 leading bytes of the
                    // reply and in the space left in records, so the copy below stays inside both
                    // arrays.
                    if (schRecord > (uint)result.Result.Length - 5u || schRecord > (uint)records.Length - CounterBytes)
                    {
                        throw new InvalidOperationException();
                    }

                    // Data lands at CounterBytes, right after earlier chunks, so the buffer
                    // becomes one contiguous archive image.
                    Array.Copy(result.Result, 5, records, CounterBytes, schRecord);

                    CounterBytes = CounterBytes + schRecord;

                    counter = counter + schRecord;
                    // address advances by the bytes received, so after a short reply the next
                    // request starts exactly where that one stopped.
                    address = address + schRecord;
                    // Reports bytes received times DiscreteIndex divided by record size; after the
                    // first 244 Minute bytes that is 244 × 14 / 80 = 42.
                    progress.Report(((int)counter) * DiscreteIndex / (int)GetSizeRecord());

                }


                // Cuts the buffer into CurrentIndex fixed-size records, reusing one record array;
                // record i starts at i × record size, e.g. the third 80-byte record at byte 160.
                for (int i = 0; i < CurrentIndex; i++)
                {

                    Array.Copy(records, i * GetSizeRecord(), record, 0, GetSizeRecord());

                    // Consist records use the 92-byte gas-composition layout; every other type
                    // uses the 80-byte layout.
                    if (_archiveType == ArchiveType.Consist)
                    {
                        resultList.Add(GetValuesConsistFromArray(record));
                    }
                    else
                    {
                        resultList.Add(GetValuesFromArray(record));
                    }
                }
                return resultList;
            }
            catch (Exception ex)
            {
                // Logs a message and rethrows the same exception object, so callers see the
                // original exception type.
                Console.WriteLine("Ошибка чтения");
                throw ex;
            }
        }

        /// <summary>
        /// Чтение даннных
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override async Task<List<GasUltraSonicRecordDto>> ReadRecordArchiveAsync(IProgress<int> progress, CancellationToken cancellationToken)
        {
            try
            {
                // A 16-byte header selects the block read of the whole archive; any other result
                // falls through to the record-by-record path below.
                byte[] result = await ReadHeader();
                if (result.Length == 16)
                {
                    // Header bytes 4-5, low byte first, hold the record count; 0x64, 0x00 gives
                    // 100. It has to be stored before ReadRecordFromArchive2 runs, since that
                    // method sizes its read from it.
                    CurrentIndex = ConvertToShort(result[4], result[5]);
                    return await ReadRecordFromArchive2(progress, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка асинхронного чтения");
                // The failure is logged. If cancellation was requested it surfaces as
                // OperationCanceledException, otherwise the exception is rethrown; either way the
                // record-by-record path is not tried.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException("Операция была отменена.");
                }
                throw ex;
            }

            // Reached only when ReadHeader gave no 16-byte header. The base-class steps run in
            // this order: BlockStatusReadingSessionAsync, archive type selection, then the current
            // index and the recording mode that drive the loops below.
            await BlockStatusReadingSessionAsync();

            //часть необходимая для выполнения полного алгоритма чтения с учетом режимов записи и превышения числа записей


            //Обработка выбраного типа архива
            await SelectTypeArchiveAsync();

            //Получение максимально записей и индекса
            ushort currentIndex = await GetCurrentIndexArchiveAsync();

            //Проверка типа записи
            RecordingMode RecordingMode = await GetTypeRecordingModeAsync();

            // A current index of 0 stops the read with ArgumentNullException before any record is
            // requested.
            if (currentIndex == 0)
            {
                throw new ArgumentNullException();
            }

            List<GasUltraSonicRecordDto> resultList = new List<GasUltraSonicRecordDto>();

            GasUltraSonicRecordDto Current;

            // Linear mode reads records 1 through currentIndex in order and reports each index as
            // progress. The other mode reads from currentIndex up to Context.CountRecordMaximum
            // and then wraps to 1.
            if (RecordingMode == RecordingMode.Linear)
            {

                //цикл по номерам записей
                for (ushort i = 1; i < currentIndex + 1; i++)
                {
                    progress.Report(i);
                    // Each record gets up to three attempts. Only AddRecordToList accepting the
                    // record ends the retries, so a failed read or a repeat of the previous
                    // RelativeNumber is tried again. After three misses the index is skipped
                    // silently.
                    for (int k = 0; k < 3; k++)
                    {

                        try
                        {
                            //чтение записи
                            var index = await ReadCurrentIndexArchive(i, cancellationToken);
                            Current = index;

                            //добавление записи в лист
                            if (AddRecordToList(ref Current, ref resultList))
                            {
                                break;
                            }
                        }
                        catch
                        {
                            // Read errors are swallowed so the retry loop continues; only a
                            // cancellation request escapes, as OperationCanceledException.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                throw new OperationCanceledException("Операция была отменена.");
                            }
                        }
                    }

                }
            }
            else
            {
                // countProgress runs over both segments, so progress keeps counting up across the
                // wrap.
                int countProgress = 0;

                // Upper segment, from currentIndex up to Context.CountRecordMaximum inclusive.
                for (ushort i = currentIndex; i <= Context.CountRecordMaximum; i++)
                {
                    progress.Report(countProgress += 1);

                    for (int k = 0; k < 3; k++)
                    {
                        try
                        {
                            var index = await ReadCurrentIndexArchive(i, cancellationToken);
                            GasUltraSonicRecordDto Index = index;
                            if (AddRecordToList(ref Index, ref resultList))
                            {
                                break;
                            }
                        }
                        catch
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                throw new OperationCanceledException("Операция была отменена.");
                            }
                        }
                    }
                    // Once the first collected record has a RelativeNumber within the maximum, the
                    // rest of the upper segment is skipped and its size added to progress.
                    // Example: currentIndex 10, maximum 100: index 10 is read, progress goes from
                    // 1 to 91, then indices 1-9 report 92 to 100.
                    if (resultList.Count > 0 && resultList[0].RelativeNumber <= Context.CountRecordMaximum)
                    {
                        countProgress += Context.CountRecordMaximum - currentIndex;
                        break;
                    }
                }

                // Lower segment, from index 1 up to but not including currentIndex, which
                // completes the wrap-around.
                for (ushort i = 1; i < currentIndex; i++)
                {
                    progress.Report(countProgress += 1);

                    for (int k = 0; k < 3; k++)
                    {
                        try
                        {
                            var index = await ReadCurrentIndexArchive(i, cancellationToken);
                            GasUltraSonicRecordDto Index = index;
                            if (AddRecordToList(ref Index, ref resultList))
                            {
                                break;
                            }
                        }
                        catch
                        {
                            Console.WriteLine("Oшибка индекса");
                            if (cancellationToken.IsCancellationRequested)
                            {
                                throw new OperationCanceledException("Операция была отменена.");
                            }
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Добавление записи в лист. Есть исключения.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="resultList"></param>
        /// <returns></returns>
        private bool AddRecordToList(ref GasUltraSonicRecordDto index, ref List<GasUltraSonicRecordDto> resultList)
        {
            // Accepts the record unless it repeats the RelativeNumber of the last item in the
            // list; an empty list always accepts. If the last RelativeNumber is 7 and the new one
            // is 7, it returns false and leaves the list unchanged, which makes the caller retry.
            if (resultList.Count == 0 || (resultList[resultList.Count - 1].RelativeNumber != index.RelativeNumber && resultList.Count >= 1))
            {
                resultList.Add(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Преобразование в эталонную запись
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public GasUltraSonicRecordDto GetValuesConsistFromArray(byte[] d)
        {
            // Every field starts at zero, so input of the wrong length still returns a fully
            // defined record.
            var dto = new GasUltraSonicRecordDto();

            dto.Type = 0;
            dto.DeviceIndex = 0;
            dto.RelativeNumber = 0;
            dto.Status = 0;
            dto.Date = 0;
            dto.MeasureTime = 0;
            dto.Temperature = 0;
            dto.Pressure = 0;
            dto.NormDensity = 0;
            dto.VolumeOperatingPos = 0;
            dto.VolumeOperatingNeg = 0;
            dto.VolumeNormalizedPos = 0;
            dto.VolumeNormalizedNeg = 0;
            dto.MassPos = 0;
            dto.MassNeg = 0;
            dto.ParamCH4 = 0;
            dto.ParamC2H6 = 0;
            dto.ParamC3H8 = 0;
            dto.ParamIC4H10 = 0;
            dto.ParamNC4H10 = 0;
            dto.ParamIC5H12 = 0;
            dto.ParamNC5H12 = 0;
            dto.ParamC6H14 = 0;
            dto.ParamC7H16 = 0;
            dto.ParamC8H18 = 0;
            dto.ParamO2 = 0;
            dto.ParamN2 = 0;
            dto.ParamHe = 0;
            dto.ParamH2 = 0;
            dto.ParamAr = 0;
            dto.ParamCO2 = 0;
            dto.ParamCO = 0;
            dto.ParamC2H4 = 0;
            dto.ParamNH3 = 0;
            dto.ParamH2S = 0;
            dto.ParamVoG = 0;
            dto.ParamVoS = 0;
            dto.ErrorVolumeOperatingPos = 0;
            dto.ErrorVolumeOperatingNeg = 0;
            dto.ErrorVolumeNormalizedPos = 0;
            dto.ErrorVolumeNormalizedNeg = 0;
            dto.ErrorMassPos = 0;
            dto.ErrorMassNeg = 0;
            // Only a 92-byte record is decoded; any other length returns the zeroed record without
            // setting IsValidCRC.
            if (d.Length != 92)
            {
                return dto;
            }

            // Layout, low byte first: bytes 0-1 relative number, 2-5 a timestamp converted by
            // DataToUnix, 6 and 7 one byte each, 8-87 twenty 4-byte floats in the order below,
            // 88-91 the stored checksum.
            dto.RelativeNumber = ConvertToShort(d[0], d[1]);
            dto.Date = DataToUnix(ConvertToUInt(d[2], d[3], d[4], d[5]));
            dto.VolumeFlowrateMethod = d[6];
            dto.MassFlowrateMethod = d[7];
            dto.ParamCH4 = ConvertToFloat(d[8], d[9], d[10], d[11]);
            dto.ParamC2H6 = ConvertToFloat(d[12], d[13], d[14], d[15]);
            dto.ParamC3H8 = ConvertToFloat(d[16], d[17], d[18], d[19]);
            dto.ParamIC4H10 = ConvertToFloat(d[20], d[21], d[22], d[23]);
            dto.ParamNC4H10 = ConvertToFloat(d[24], d[25], d[26], d[27]);
            dto.ParamIC5H12 = ConvertToFloat(d[28], d[29], d[30], d[31]);
            dto.ParamNC5H12 = ConvertToFloat(d[32], d[33], d[34], d[35]);
            dto.ParamC6H14 = ConvertToFloat(d[36], d[37], d[38], d[39]);
            dto.ParamC7H16 = ConvertToFloat(d[40], d[41], d[42], d[43]);
            dto.ParamC8H18 = ConvertToFloat(d[44], d[45], d[46], d[47]);
            dto.ParamO2 = ConvertToFloat(d[48], d[49], d[50], d[51]);
            dto.ParamN2 = ConvertToFloat(d[52], d[53], d[54], d[55]);
            dto.ParamHe = ConvertToFloat(d[56], d[57], d[58], d[59]);
            dto.ParamH2 = ConvertToFloat(d[60], d[61], d[62], d[63]);
            dto.ParamAr = ConvertToFloat(d[64], d[65], d[66], d[67]);
            dto.ParamCO2 = ConvertToFloat(d[68], d[69], d[70], d[71]);
            dto.ParamCO = ConvertToFloat(d[72], d[73], d[74], d[75]);
            dto.ParamC2H4 = ConvertToFloat(d[76], d[77], d[78], d[79]);
            dto.ParamNH3 = ConvertToFloat(d[80], d[81], d[82], d[83]);
            dto.ParamH2S = ConvertToFloat(d[84], d[85], d[86], d[87]);
            dto.ArchiveCRC = ConvertToUInt(d[88], d[89], d[90], d[91]);

            // The checksum covers every byte except the last four (88 of 92). A mismatch clears
            // IsValidCRC and sets 0x00010000 in Status; a match sets IsValidCRC and leaves Status,
            // still 0 here, at 0.
            UInt32 crc = Crc.CRC32table(d, d.Length - 4);
            if (dto.ArchiveCRC != crc)
            {
                dto.IsValidCRC = false;
                dto.Status = dto.Status | 0x00010000;
            }
            else
            {
                dto.IsValidCRC = true;
                dto.Status = dto.Status & 0xFFFFFFFEFFFFFFFF;
            }

            return dto;
        }

        /// <summary>
        /// Преобразование в эталонную запись.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public GasUltraSonicRecordDto GetValuesFromArray(byte[] d)
        {

            // Starts every field at zero, as the composition decoder does, so input of the wrong
            // length returns a defined record.
            var dto = new GasUltraSonicRecordDto();
            dto.Type = 0;
            dto.DeviceIndex = 0;
            dto.RelativeNumber = 0;
            dto.Status = 0;
            dto.Date = 0;
            dto.MeasureTime = 0;
            dto.Temperature = 0;
            dto.Pressure = 0;
            dto.NormDensity = 0;

            dto.VolumeOperatingPos = 0;
            dto.VolumeOperatingNeg = 0;
            dto.VolumeNormalizedPos = 0;
            dto.VolumeNormalizedNeg = 0;
            dto.MassPos = 0;
            dto.MassNeg = 0;

            dto.ParamCH4 = 0;
            dto.ParamC2H6 = 0;
            dto.ParamC3H8 = 0;
            dto.ParamIC4H10 = 0;
            dto.ParamNC4H10 = 0;
            dto.ParamIC5H12 = 0;
            dto.ParamNC5H12 = 0;
            dto.ParamC6H14 = 0;
            dto.ParamC7H16 = 0;
            dto.ParamC8H18 = 0;
            dto.ParamO2 = 0;
            dto.ParamN2 = 0;
            dto.ParamHe = 0;
            dto.ParamH2 = 0;
            dto.ParamAr = 0;
            dto.ParamCO2 = 0;
            dto.ParamCO = 0;
            dto.ParamC2H4 = 0;
            dto.ParamNH3 = 0;
            dto.ParamH2S = 0;
            dto.ParamVoG = 0;
            dto.ParamVoS = 0;

            dto.ErrorVolumeOperatingPos = 0;
            dto.ErrorVolumeOperatingNeg = 0;
            dto.ErrorVolumeNormalizedPos = 0;
            dto.ErrorVolumeNormalizedNeg = 0;
            dto.ErrorMassPos = 0;
            dto.ErrorMassNeg = 0;

            // Only an 80-byte record is decoded; any other length returns the zeroed record.
            if (d.Length != 80)
            {
                return dto;
            }

            // Layout, low byte first: 0-1 relative number, 2 a signed byte, 3 and 4 single bytes,
            // 5-7 a 24-bit value, 8-11 timestamp, 12-15 measure time, 16-27 three floats, 28-75
            // six doubles, 76-79 stored checksum.
            dto.RelativeNumber = ConvertToShort(d[0], d[1]);

            // The cast reads byte 2 as signed, so 0xFF gives -1.
            dto.TemperatureSolv = (SByte)d[2];
            dto.PowerSolver = d[3];
            dto.Performence = d[4];
            // Bytes 5-7 form a 24-bit value with a zero top byte, copied to both State and Status;
            // 0x01, 0x02, 0x03 gives 0x030201.
            dto.State = ConvertToUInt(d[5], d[6], d[7], 0);
            dto.Status = ConvertToUInt(d[5], d[6], d[7], 0);
            dto.Date = DataToUnix(ConvertToUInt(d[8], d[9], d[10], d[11]));

            UInt32 tmp = ConvertToUInt(d[2], d[3], d[4], d[5]);

            dto.MeasureTime = ConvertToUInt(d[12], d[13], d[14], d[15]);
            dto.Temperature = ConvertToFloat(d[16], d[17], d[18], d[19]);
            dto.Pressure = ConvertToFloat(d[20], d[21], d[22], d[23]);
            dto.NormDensity = ConvertToFloat(d[24], d[25], d[26], d[27]);

            dto.VolumeOperatingPos = ConvertToDouble(d[28], d[29], d[30], d[31], d[32], d[33], d[34], d[35]);
            dto.VolumeOperatingNeg = ConvertToDouble(d[36], d[37], d[38], d[39], d[40], d[41], d[42], d[43]);
            // The volumes at bytes 44 and 52 go into VolumeStandardPos and VolumeStandardNeg;
            // VolumeNormalizedPos and VolumeNormalizedNeg keep the zero set above.
            dto.VolumeStandardPos = ConvertToDouble(d[44], d[45], d[46], d[47], d[48], d[49], d[50], d[51]);
            dto.VolumeStandardNeg = ConvertToDouble(d[52], d[53], d[54], d[55], d[56], d[57], d[58], d[59]);
            dto.MassPos = ConvertToDouble(d[60], d[61], d[62], d[63], d[64], d[65], d[66], d[67]);
            dto.MassNeg = ConvertToDouble(d[68], d[69], d[70], d[71], d[72], d[73], d[74], d[75]);
            dto.ArchiveCRC = ConvertToUInt(d[76], d[77], d[78], d[79]);

            // The checksum covers bytes 0-75. Unlike the composition decoder, a mismatch only
            // clears IsValidCRC and leaves Status as decoded from bytes 5-7.
            UInt32 crc = Crc.CRC32table(d, d.Length - 4);
            if (dto.ArchiveCRC != crc)
            {
                dto.IsValidCRC = false;
            }
            else
            {
                dto.IsValidCRC = true;
            }

            return dto;
        }
        
                   
        /// <summary>
        /// The first argument is the low byte, so (0x34, 0x12) gives 0x1234.
        /// </summary>
        private ushort ConvertToShort(byte a, byte b)
        {
            return (ushort)((b << 8) | a);
        }

        /// <summary>
        /// Four bytes with a as the lowest. (0x01, 0x00, 0x00, 0x80) sets the top bit and comes out
        /// negative here, while ConvertToUInt gives 0x80000001.
        /// </summary>
        private int ConvertToInt(byte a, byte b, byte c, byte d)
        {
            return (int)(d << 0x18 | c << 0x10 | b << 8 | a);
        }

        private uint ConvertToUInt(byte a, byte b, byte c, byte d)
        {
            return (uint)(d << 0x18 | c << 0x10 | b << 8 | a);
        }

        /// <summary>
        /// BitConverter reads the bytes in the platform's order (BitConverter.IsLittleEndian). On
        /// little-endian hosts that matches the low-byte-first order of the integer helpers, with a
        /// as the lowest byte.
        /// </summary>
        private double ConvertToDouble(byte a, byte b, byte c, byte d, byte e, byte f, byte g, byte h)
        {
            return BitConverter.ToDouble(new byte[] { a, b, c, d, e, f, g, h }, 0);
        }

        /// <summary>
        /// The same byte-order rule applies to the 4-byte float.
        /// </summary>
        private float ConvertToFloat(byte a, byte b, byte c, byte d)
        {
            return BitConverter.ToSingle(new byte[] { a, b, c, d }, 0);
        }


    
        /// <summary>
        /// Преобразование в UGM
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public override  GasUltraSonicRecordDto GetMappingData(IReadOnlyList<RegisterModel> result)
        {
            
            // Builds a record from register values instead of raw bytes. Each register's code
            // picks the field, and its Value is converted according to RegisterSystemType and then
            // cast to that field's type.
            GasUltraSonicRecordDto dto = new GasUltraSonicRecordDto();
            // An exception from any conversion or cast ends the loop silently, and the fields
            // filled so far are returned.
            try
            {
                foreach (var item in result)
                {
                    // Codes without a case are ignored. StatusWord and CounterState both write
                    // Status, so whichever comes later in the list wins.
                    switch (item.RegisterCode.Code)
                    {
                        case RegisterCodeEnum.AchivReg_R_StatusWord:
                            dto.Status = (ushort)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_AnalyzerIndex:
                            dto.DeviceIndex = (ushort)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_RelNumber:
                            dto.RelativeNumber = (ushort)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_CounterState:
                            dto.Status = (ulong)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_CreatingDateTime:
                            dto.Date = DataToUnix((uint)item.Value.Convert(item.RegisterSystemType));
                            break;

                        case RegisterCodeEnum.AchivReg_R_MeasurePeriod:
                            dto.MeasureTime = (UInt32)item.Value.Convert(item.RegisterSystemType);
                            break;
                        case RegisterCodeEnum.AchivReg_R_AverTemperature:
                            dto.Temperature = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_AverPressure:
                            dto.Pressure = (float)item.Value.Convert(item.RegisterSystemType);
                            break;
                        case RegisterCodeEnum.AchivReg_R_Density:
                            dto.NormDensity = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_Vol:                    
                            dto.VolumeOperatingPos = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_RevVol:
                            dto.VolumeOperatingNeg = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_NormVol:
                            dto.VolumeNormalizedPos = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_RevNormVol:
                            dto.VolumeNormalizedNeg = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_Mass:
                            dto.MassPos = (double)item.Value.Convert(item.RegisterSystemType);  
                            break;

                        case RegisterCodeEnum.AchivReg_R_RevMass:
                            dto.MassNeg = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_CH4:
                            dto.ParamCH4 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_C2H6:
                            dto.ParamC2H6 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_C3H8:
                            dto.ParamC3H8 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_iC4H10:
                            dto.ParamIC4H10 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_nC4H10:
                            dto.ParamNC4H10 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_iC5H12:
                            dto.ParamIC5H12 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_nC5H12:
                            dto.ParamNC5H12 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_C6H14:
                            dto.ParamC6H14 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_C7H16:
                            dto.ParamC7H16 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_C8H18:
                            dto.ParamC8H18 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_O2:
                            dto.ParamO2 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_N2:
                            dto.ParamN2 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_He:
                            dto.ParamHe = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_H2:
                            dto.ParamH2 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_Ar:
                            dto.ParamAr = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_CO2:
                            dto.ParamCO2 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_CO:
                            dto.ParamCO = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_C2H4:
                            dto.ParamC2H4 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_NH3:
                            dto.ParamNH3 = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.Archive_H2S:
                            dto.ParamH2S = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_WaterContentBefore:
                            dto.ParamVoG = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_WaterContentAfter:
                            dto.ParamVoS = (float)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_VolErr:
                            dto.ErrorVolumeOperatingPos = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_RevVolErr:
                            dto.ErrorVolumeOperatingNeg = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_NormVolErr:
                            dto.ErrorVolumeNormalizedPos = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_RevNormVolErr:
                            dto.ErrorVolumeNormalizedNeg = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_MassErr:
                            dto.ErrorMassPos = (double)item.Value.Convert(item.RegisterSystemType);
                            break;

                        case RegisterCodeEnum.AchivReg_R_RevMassErr:
                            dto.ErrorMassNeg = (double)item.Value.Convert(item.RegisterSystemType);
                            break;
                    }
                }

            }
            catch
            {
            }
            return dto;
        }      

    }  
}
