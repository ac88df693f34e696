/*
 * Reads the stored records of one archive type from a flowmeter over Modbus and turns them into
 * UzsArchiveRecordDto objects. ReadRecordArchiveAsync first reads this type's 16-byte slot from
 * file 1000 and stores the record count from bytes 4–5 in CurrentIndex. ReadRecordFromArchive2
 * then fetches CurrentIndex × record size bytes across consecutive 20000-byte files, in requests
 * of at most 244 bytes, and slices them into fixed-size records. If the header reply is not 16
 * bytes, the base class's register session is used instead, and records are fetched one index at a
 * time in linear or wrap-around order. Each record carries a trailing CRC-32 that is checked when
 * it is decoded; GetMappingData builds a record from registers that were already read.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.Archives.CrcSTM32;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.BusinessAccess.Models;
using System;
using Telecom.Flowmeter.Design.Enums;

namespace Telecom.Flowmeter.Modules.Archives.Reader.Impl
{
    /// <summary>
    /// Members used here but not declared here (ReadHeadingAsync, DataToUnix, Context and the
    /// session calls in the fallback path) come from BaseArchiveReader, since this class is not
    /// partial.
    /// </summary>
    class LiquidUltraSonicReader : BaseArchiveReader<UzsArchiveRecordDto>
    {
        private IModbus _modbus;
        private ArchiveType _archiveType;
        /// <summary>
        /// Number of records to bulk-read, taken from the header. ReadRecordFromArchive2 reads
        /// CurrentIndex × record size bytes, so this must be set before that call;
        /// ReadRecordArchiveAsync sets it right before calling it.
        /// </summary>
        public ushort CurrentIndex;
        /// <summary>
        /// CRC-32 calculator created once in the constructor and shared by both byte decoders.
        /// </summary>
        CRC Crc;
        public LiquidUltraSonicReader(IModbus modbus, ArchiveType archiveType) 
            : base(modbus, archiveType, new LiquidUltraSonicContextArchives(modbus,archiveType))
        {
            _archiveType = archiveType;
            _modbus = modbus;
            Crc = new CRC();
        }

        /// <summary>
        /// Header slots sit at 16-byte steps, the same offsets ReadHeader uses. An unknown archive
        /// type yields an empty array, which ReadRecordFromArchive2 treats as "no records" and
        /// answers with an empty list.
        /// </summary>
        private async Task<byte[]> GetHeadingAsync()
        {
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
                default:
                    return new byte[0];
            }
        }

        /// <summary>
        /// Byte length of each archive region. The same constants are repeated in
        /// GetFirstNumberFile and GetFirstRecord, so a size change must be made in all three.
        /// Example: 115200 / 80 bytes per record gives room for 1440 minute records.
        /// </summary>
        private int GetSizeArchive1()
        {
            uint constLengthMinute = 115200;
            uint constLengthHour = 76800;
            uint constLengthDay = 3200;
            uint constLengthMonth = 1920;
            uint constLengthConsist = 25400; 
            uint constLengthCustom = 39360;

            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    return (int)constLengthMinute;
                case ArchiveType.Hour:
                    return (int)constLengthHour;
                case ArchiveType.Day:
                    return (int)constLengthDay;
                case ArchiveType.Month:
                    return (int)constLengthMonth;
                case ArchiveType.Consist:
                    return (int)constLengthConsist;
                case ArchiveType.Custom:
                    return (int)constLengthCustom;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 254 bytes for Consist matches the layout read by GetValuesConsistFromArray; 80 bytes
        /// matches the length check in GetValuesFromArray. An unknown type returns 0, which makes
        /// CurrentSize zero so nothing is read.
        /// </summary>
        private UInt32 GetSizeRecord()
        {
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
                    return 254;
                case ArchiveType.Custom:
                    return 80;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Device memory is treated as one byte stream: a 192-byte heading, then the Minute, Hour,
        /// Day, Month, Consist and Custom regions back to back, cut into 20000-byte files numbered
        /// from 1000. The file holding a region's start is 1000 + start offset / 20000 (integer
        /// division).
        /// </summary>
        private UInt32 GetFirstNumberFile()
        {
            uint constHeadingSize = 192;
            uint constLengthMinute = 115200;
            uint constLengthHour = 76800;
            uint constLengthDay = 3200;
            uint constLengthMonth = 1920;
            uint constLengthConsist = 25400; 

            switch (_archiveType)
            {
                case ArchiveType.Minute:
                    return 1000;
                case ArchiveType.Hour:
                    // Example: 192 + 115200 = 115392, and 115392 / 20000 = 5, so the Hour region
                    // starts in file 1005.
                    return 1000 + ((constHeadingSize + constLengthMinute) / 20000);
                case ArchiveType.Day:
                    // Example: 192 + 115200 + 76800 = 192192, and 192192 / 20000 = 9, giving file
                    // 1009.
                    return 1000 + ((constHeadingSize + constLengthMinute + constLengthHour) / 20000);
                case ArchiveType.Month:
                    return 1000 + ((constHeadingSize + constLengthMinute + constLengthHour + constLengthDay) / 20000);
                case ArchiveType.Consist:
                    return 1000 + ((constHeadingSize + constLengthMinute + constLengthHour + constLengthDay + constLengthMonth) / 20000);
                case ArchiveType.Custom:
                    return 1000 + ((constHeadingSize + constLengthMinute + constLengthHour + constLengthDay + constLengthMonth + constLengthConsist) / 20000);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Byte position of the region's start inside the file picked by GetFirstNumberFile: start
        /// offset mod 20000. Example for Hour: 115392 % 20000 = 15392. Any nonzero argument returns
        /// 0; the only caller passes 0.
        /// </summary>
        private UInt32 GetFirstRecord(uint CounterBytes)
        {
            uint constHeadingSize = 192;
            uint constLengthMinute = 115200;
            uint constLengthHour = 76800;
            uint constLengthDay = 3200;
            uint constLengthMonth = 1920;
            uint constLengthConsist = 25400;

            if (CounterBytes == 0)
            {
                switch (_archiveType)
                {
                    case ArchiveType.Minute:
                        return constHeadingSize;
                    case ArchiveType.Hour:
                        return (constHeadingSize + constLengthMinute) % 20000;
                    case ArchiveType.Day:
                        return (constHeadingSize + constLengthMinute + constLengthHour) % 20000;
                    case ArchiveType.Month:
                        return (constHeadingSize + constLengthMinute + constLengthHour + constLengthDay) % 20000;
                    case ArchiveType.Consist:
                        return (constHeadingSize + constLengthMinute + constLengthHour + constLengthDay + constLengthMonth) % 20000;
                    case ArchiveType.Custom:
                        return (constHeadingSize + constLengthMinute + constLengthHour + constLengthDay + constLengthMonth + constLengthConsist) % 20000;
                    default:
                        break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads 8 registers (16 bytes) from file 1000. The register address is the byte offset
        /// halved, so the Day slot at byte 32 is read from register 16.
        /// </summary>
        public async Task<byte[]> ReadHeader()
        {
            uint address;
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

            PromiseResult<byte[]> newlist = await _modbus.ReadFileAsync1(1000, address / 2, 8);
            byte[] HeadersData = new byte[16];

            // Only a 21-byte reply is accepted: its first 5 bytes are skipped and the next 16 are
            // the header. Any other length returns an empty array, which sends
            // ReadRecordArchiveAsync to its register-based fallback.
            if (newlist.Result.Length == 21)
            {
                Array.Copy(newlist.Result, 5, HeadersData, 0, 16);
                return HeadersData;
            }
            return new byte[0];
        }

        /// <summary>
        /// Bulk reader used when the header was read. It depends on CurrentIndex having been set by
        /// the caller; the heading read here is only checked for its 16-byte length.
        /// </summary>
        private async Task<List<UzsArchiveRecordDto>> ReadRecordFromArchive2(IProgress<int> progress, CancellationToken cancellationToken)
        {
            List<UzsArchiveRecordDto> resultList = new List<UzsArchiveRecordDto>();
            #region Работающий метод
            var head = await GetHeadingAsync();

            if (head.Length != 16)
            {
                return resultList;
            }

            // Buffer sized to the whole region. If CurrentIndex × record size is larger,
            // Array.Copy throws ArgumentException once incoming bytes would pass its end.
            var records = new byte[GetSizeArchive1()];
            var record = new byte[GetSizeRecord()];
            uint StartFile = GetFirstNumberFile();

            // Cap per request in bytes; it is sent as 244 / 2 = 122 registers.
            uint constMessageSize = 244;             // размер сообщения запроса
            // counter and CounterBytes both count received bytes and always advance together;
            // CounterBytes places bytes in the buffer, counter drives the length choice and
            // progress.
            uint counter = 0;
            uint CounterBytes = 0;                   // счетчик обработанных байт

            uint address = 0;
            uint fact;
            int DiscreteIndex = 1;
            // Total bytes to fetch, e.g. 720 minute records × 80 = 57600.
            uint CurrentSize = CurrentIndex * GetSizeRecord();

            PromiseResult<byte[]> newlist = null;



            // Scales progress so that the last report equals the region's full record capacity.
            // Example: 115200 / 57600 = 2, and the final report is 57600 × 2 / 80 = 1440. With
            // CurrentSize 0 it stays 1 and the loop below never runs.
            if (CurrentSize > 0)
            {
                DiscreteIndex = (int)GetSizeArchive1() / (int)CurrentSize;
            }
            // Start byte inside the first file; later positions come from adding the bytes
            // actually received.
            address = GetFirstRecord(0);


            try
            {
                while (CounterBytes < CurrentSize)          // пока не все считали 
                {
                    uint lenghtMessage = constMessageSize;          // сбрасываем длину сообщения на максимальную 
                    var countByte = CurrentSize;

                    // Once a file's 20000 bytes are used up, reading continues at byte 0 of the
                    // next file number.
                    if (address == 20000)
                    {
                        address = 0;
                        StartFile++;
                    }

                    if (lenghtMessage == 0) lenghtMessage = constMessageSize;
                    // Length choice: the full 244 bytes when both the room left in the file and
                    // the bytes still needed are at least 244; the bytes still needed when the
                    // file has more than 244 left but fewer than 244 are needed; the file's
                    // remaining room when it has fewer than 244 left and more than 244 are needed;
                    // and the smaller of the two when both are below 244.
                    if (((20000 - address) >= constMessageSize) && ((countByte - counter) >= constMessageSize)) lenghtMessage = constMessageSize;
                    if (((20000 - address) > constMessageSize) && ((countByte - counter) < constMessageSize)) lenghtMessage = countByte - counter;
                    // Example: Hour starts at byte 15392 of file 1005. After 18 full requests the
                    // address is 19784, so only 216 bytes are requested; the next pass wraps to
                    // file 1006 at address 0.
                    if (((20000 - address) < constMessageSize) && ((countByte - counter) > constMessageSize)) lenghtMessage = 20000 - address;
                    if (((20000 - address) < constMessageSize) && ((countByte - counter) < constMessageSize))
                    {
                        if ((20000 - address) <= countByte - counter)
                        {
                            lenghtMessage = 20000 - address;
                        }
                        else
                        {
                            lenghtMessage = countByte - counter;
                        }
                    }
                    StartFile += address / 20000;

                    // Up to three attempts per chunk. A reply shorter than 6 bytes counts as a
                    // failure, and after three failures InvalidOperationException aborts the whole
                    // bulk read.
                    for (int i = 0; i < 3; i++)
                    {
                        newlist = await _modbus.ReadFileAsync1(StartFile, address / 2, lenghtMessage / 2);
                        if (newlist.Result.Length >= 6) break;
                    }
                    if (newlist.Result.Length < 6) throw new InvalidOperationException();

                    // Cancellation is checked only after a successful reply, so a pending request
                    // always finishes first. The exception passes through the catch below and then
                    // through ReadRecordArchiveAsync's catch.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException("Операция была отменена.");
                    }
                    // The payload length is byte 2 of the reply minus 2, and the payload starts at
                    // byte 5, the same framing as the 21-byte header reply (5 + 16). The address
                    // advances by the bytes that actually arrived, not by the length requested.
                    fact = (uint)newlist.Result[2] - 2;


                    Array.Copy(newlist.Result, 5, records, CounterBytes, fact);

                    CounterBytes += fact;
                    counter += fact;
                    address += fact;

                    // Reports a number of records scaled by DiscreteIndex, not a percentage.
                    progress.Report((int)counter * DiscreteIndex / (int)GetSizeRecord());
                }

                // The buffer is cut into CurrentIndex records in storage order from the region's
                // start. Consist records go to the composition decoder, and all other types go to
                // the 80-byte decoder.
                for (int i = 0; i < CurrentIndex; i++)
                {
                    Array.Copy(records, i * GetSizeRecord(), record, 0, GetSizeRecord());
                    if (_archiveType == ArchiveType.Consist)
                    {
                        resultList.Add(GetValuesConsistFromArray(record));
                    }else
                    {
                        resultList.Add(GetValuesFromArray(record));
                    }
                }


                return resultList;
            }
            catch (Exception e)
            {
                throw e;
            }
            #endregion
        }

        /// <summary>
        /// Tries the header-driven bulk read first. Any exception raised while the token is
        /// cancelled is rethrown as OperationCanceledException; other exceptions propagate.
        /// </summary>
        public override async Task<List<UzsArchiveRecordDto>> ReadRecordArchiveAsync(IProgress<int> progress, CancellationToken cancellationToken)
        {
            List<UzsArchiveRecordDto> resultList = new List<UzsArchiveRecordDto>();

            try
            {
                byte[] dataHeader = await ReadHeader();
                if (dataHeader.Length == 16)
                {
                    // The record count is stored low byte first in header bytes 4–5, e.g. 0xD0,
                    // 0x02 gives 720.
                    CurrentIndex =ConvertToShort( dataHeader[4], dataHeader[5]);
                    resultList = await ReadRecordFromArchive2(progress, cancellationToken);
                    return resultList;
                }
            }
            catch(Exception e)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException("Операция была отменена.");
                }
                throw e;
            }
           

            // Register-based fallback: the base-class calls run in this order (block the session,
            // select the archive type, read the current index, read the recording mode). A current
            // index of 0 throws ArgumentNullException.
            await BlockStatusReadingSessionAsync();
            await SelectTypeArchiveAsync();
            var currentIndex =await GetCurrentIndexArchiveAsync();
            var typeRecordingMode = await GetTypeRecordingModeAsync();

            if (currentIndex == 0) throw new System.ArgumentNullException();

            #region Примечание
            /*
             Это работает только для линейного режима сбора данных, когда:
            СначалаТекущий равен 0
            Когда индекс меньше 0, текущий = 0
            Когда индекс больше СначалаТекущий = 0, текущий = 1 и индекс становится равным 0 (как мы видели)
            Когда индекс достигает (cпросТекущий-1), тогда СначалаТекущий= cпросТекущий - 1
            Когда индекс (cпросТекущий) больше достигает, СначалаТекущий становится 0 и СейчасИндекса становится 1
            когда запросТекущий срок не достиг, индекс отступает от (запросТекущий-1)  */
            #endregion

            resultList = new List<UzsArchiveRecordDto>();
            // Linear mode reads indices 1 through currentIndex, and progress reports the index
            // itself.
            if (typeRecordingMode == RecordingMode.Linear)
            {
                for (ushort i = 1; i < currentIndex + 1; ++i)
                {
                    progress.Report(i);
                    // Each index gets up to three attempts. An attempt counts only when
                    // AddRecordToList accepts the record. Exceptions are swallowed unless
                    // cancellation was requested, so an index that fails three times is skipped
                    // without error.
                    for (int u = 0; u < 3; u++)
                    {
                        try
                        {
                            var index = await ReadCurrentIndexArchive(i, cancellationToken);
                            if (AddRecordToList(ref index, ref resultList))
                            {
                                break;
                            }
                        }
                        catch
                        {
                            if(cancellationToken.IsCancellationRequested)
                            {
                                throw new OperationCanceledException("Операция была отменена.");
                            }
                        }
                    }
                }
            }
            else
            {
                // Wrap-around mode reads from currentIndex up to Context.CountRecordMaximum and
                // then from 1 to currentIndex − 1; countProgress keeps one running count across
                // both loops.
                int countProgress = 0;
                for (ushort i = currentIndex; i <= Context.CountRecordMaximum; ++i)
                {
                    progress.Report(++countProgress);
                    for (int u = 0; u < 3; u++)
                    {
                        try
                        {
                            var index = await ReadCurrentIndexArchive(i, cancellationToken);
                            if (AddRecordToList(ref index, ref resultList))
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
                    // After each index, the upper loop stops as soon as the first stored record's
                    // RelativeNumber is at most CountRecordMaximum. The skipped indices are then
                    // added to countProgress; e.g. with currentIndex 100 and a maximum of 500, it
                    // jumps by 400.
                    if (resultList.Count > 0 && resultList[0].RelativeNumber <= Context.CountRecordMaximum)
                    {
                        countProgress += (int)Context.CountRecordMaximum - currentIndex;
                        break;
                    }                        
                }

                // Second part of the wrap: indices below currentIndex, using the same
                // three-attempt handling.
                for (ushort i = 1; i < currentIndex; ++i)
                {
                    progress.Report(++countProgress);
                    for (int u = 0; u < 3; u++)
                    {
                        try
                        {
                            var index = await ReadCurrentIndexArchive(i, cancellationToken);
                            if (AddRecordToList(ref index, ref resultList))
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
                }
            }

            return resultList;
        }

        /// <summary>
        /// Adds the record only when the list is empty or its RelativeNumber differs from the last
        /// entry. A repeat of the previous record returns false, so the callers' retry loops ask
        /// for the index again. It is compared only with the last entry, not with earlier ones.
        /// </summary>
        private bool AddRecordToList(ref UzsArchiveRecordDto index, ref List<UzsArchiveRecordDto> resultList)
        {
            if (resultList.Count == 0 || (resultList[resultList.Count - 1].RelativeNumber != index.RelativeNumber && resultList.Count >= 1))
            {
                resultList.Add(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Consist layout: ushort record number at 0–1, date at 2–5, 61 four-byte floats at 6–249,
        /// and CRC at 250–253. It needs at least 254 bytes, or indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        public UzsArchiveRecordDto GetValuesConsistFromArray(byte[] d)
        {
            UzsArchiveRecordDto CurrentArchive = new UzsArchiveRecordDto();


            CurrentArchive.RelativeNumber = ConvertToShort(d[0], d[1]);
            CurrentArchive.Date = DataToUnix(ConvertToUInt(d[2], d[3], d[4], d[5]));
            CurrentArchive._methane = ConvertToFloat(d[6], d[7], d[8], d[9]);
            CurrentArchive._ethan = ConvertToFloat(d[10], d[11], d[12], d[13]);
            CurrentArchive._propane = ConvertToFloat(d[14], d[15], d[16], d[17]);
            CurrentArchive._propen = ConvertToFloat(d[18], d[19], d[20], d[21]);
            CurrentArchive._isobutane = ConvertToFloat(d[22], d[23], d[24], d[25]);
            CurrentArchive._n_butane = ConvertToFloat(d[26], d[27], d[28], d[29]);
            CurrentArchive._buten_1 = ConvertToFloat(d[30], d[31], d[32], d[33]);
            CurrentArchive._isobutene = ConvertToFloat(d[34], d[35], d[36], d[37]);
            CurrentArchive._trans_buten_2 = ConvertToFloat(d[38], d[39], d[40], d[41]);
            CurrentArchive._cis_buten_2 = ConvertToFloat(d[42], d[43], d[44], d[45]);
            CurrentArchive._butadiene_1_3 = ConvertToFloat(d[46], d[47], d[48], d[49]);
            CurrentArchive._2_2_dimethylpropane = ConvertToFloat(d[50], d[51], d[52], d[53]);
            CurrentArchive._isopentane = ConvertToFloat(d[54], d[55], d[56], d[57]);
            CurrentArchive._n_pentan = ConvertToFloat(d[58], d[59], d[60], d[61]);
            CurrentArchive._3_methylbutene_1 = ConvertToFloat(d[62], d[63], d[64], d[65]);
            CurrentArchive._penten_1 = ConvertToFloat(d[66], d[67], d[68], d[69]);
            CurrentArchive._2_methylbutene_1 = ConvertToFloat(d[70], d[71], d[72], d[73]);
            CurrentArchive._trans_penten_2 = ConvertToFloat(d[74], d[75], d[76], d[77]);
            CurrentArchive._cis_penten_2 = ConvertToFloat(d[78], d[79], d[80], d[81]);
            CurrentArchive._2_methylbutene_2 = ConvertToFloat(d[82], d[83], d[84], d[85]);
            CurrentArchive._cyclopentane = ConvertToFloat(d[86], d[87], d[88], d[89]);
            CurrentArchive._2_2_dimethylbutane = ConvertToFloat(d[90], d[91], d[92], d[93]);
            CurrentArchive._2_3_dimetylbutane = ConvertToFloat(d[94], d[95], d[96], d[97]);
            CurrentArchive._2_methylpentane = ConvertToFloat(d[98], d[99], d[100], d[101]);
            CurrentArchive._3_methylpentane = ConvertToFloat(d[102], d[103], d[104], d[105]);
            CurrentArchive._3_hexane = ConvertToFloat(d[106], d[107], d[108], d[109]);
            CurrentArchive._methylcyclopentane = ConvertToFloat(d[110], d[111], d[112], d[113]);
            CurrentArchive._cyclohexane = ConvertToFloat(d[114], d[115], d[116], d[117]);
            CurrentArchive._benzene = ConvertToFloat(d[118], d[119], d[120], d[121]);
            CurrentArchive._2_2_dimethylpentane = ConvertToFloat(d[122], d[123], d[124], d[125]);
            CurrentArchive._2_4_dimethylpentane = ConvertToFloat(d[126], d[127], d[128], d[129]);
            CurrentArchive._2_3_dimethylpentane = ConvertToFloat(d[130], d[131], d[132], d[133]);
            CurrentArchive._2_methylhexane = ConvertToFloat(d[134], d[135], d[136], d[137]);
            CurrentArchive._3_methylhexane = ConvertToFloat(d[138], d[139], d[140], d[141]);
            CurrentArchive._1_1_dimethylcyclopentane = ConvertToFloat(d[142], d[143], d[144], d[145]);
            CurrentArchive._1_3_dimethylcyclopentane_cis = ConvertToFloat(d[146], d[147], d[148], d[149]);
            CurrentArchive._1_3_dimethylcyclopentane_trans = ConvertToFloat(d[150], d[151], d[152], d[153]);
            CurrentArchive._toluene = ConvertToFloat(d[154], d[155], d[156], d[157]);
            CurrentArchive._1_1_2_trimethylcyclopentane = ConvertToFloat(d[158], d[159], d[160], d[161]);
            CurrentArchive._2_methylheptan = ConvertToFloat(d[162], d[163], d[164], d[165]);
            CurrentArchive._3_4_dimethylhexane = ConvertToFloat(d[166], d[167], d[168], d[169]);
            CurrentArchive._4_methylheptan = ConvertToFloat(d[170], d[171], d[172], d[173]);
            CurrentArchive._3_methylheptan = ConvertToFloat(d[174], d[175], d[176], d[177]);
            CurrentArchive._3_ethylhexane = ConvertToFloat(d[178], d[179], d[180], d[181]);
            CurrentArchive._1_1_dimethylcyclohexane = ConvertToFloat(d[182], d[183], d[184], d[185]);
            CurrentArchive._1_1_methylethylcyclopentane = ConvertToFloat(d[186], d[187], d[188], d[189]);
            CurrentArchive._1_2_dimethylcyclopentane_trans = ConvertToFloat(d[190], d[191], d[192], d[193]);
            CurrentArchive._1_2_dimethylcyclopentane_cis = ConvertToFloat(d[194], d[195], d[196], d[197]);
            CurrentArchive._n_heptane = ConvertToFloat(d[198], d[199], d[200], d[201]);
            CurrentArchive._methylcyclohexane = ConvertToFloat(d[202], d[203], d[204], d[205]);
            CurrentArchive._1_1_3_trimethylcyclopenane = ConvertToFloat(d[206], d[207], d[208], d[209]);
            CurrentArchive._ethylcyclopentane = ConvertToFloat(d[210], d[211], d[212], d[213]);
            CurrentArchive._2_5_dimethylhexane = ConvertToFloat(d[214], d[215], d[216], d[217]);
            CurrentArchive._1_2_4_trimethylcyclopentane_trans_cis = ConvertToFloat(d[218], d[219], d[220], d[221]);
            CurrentArchive._1_2_methylethylcyclonepentane_cis = ConvertToFloat(d[222], d[223], d[224], d[225]);
            CurrentArchive._n_octane = ConvertToFloat(d[226], d[227], d[228], d[229]);
            CurrentArchive._n_propycyclopentane = ConvertToFloat(d[230], d[231], d[232], d[233]);
            CurrentArchive._ethylbenzene = ConvertToFloat(d[234], d[235], d[236], d[237]);
            CurrentArchive._1_4_dimethylbenzene = ConvertToFloat(d[238], d[239], d[240], d[241]);
            CurrentArchive._1_3_dimethylbenzene = ConvertToFloat(d[242], d[243], d[244], d[245]);
            CurrentArchive._1_2_dimethylbenzene = ConvertToFloat(d[246], d[247], d[248], d[249]);
            CurrentArchive.ArchiveCRC = ConvertToUInt(d[250], d[251], d[252], d[253]);
            // The CRC covers all but the last 4 bytes, which is bytes 0–249 for a 254-byte record.
            var crc = Crc.CRC32table(d, d.Length - 4);

            // On a mismatch, bit 16 (0x10000) of Status is set; on a match, only bit 32 is
            // cleared.
            if (CurrentArchive.ArchiveCRC != crc)
            {
                CurrentArchive.IsValidCRC = false;
                CurrentArchive.Status |= 0x10000UL;
            }
            else
            {
                CurrentArchive.IsValidCRC = true;
                CurrentArchive.Status &= 0xFFFFFFFEFFFFFFFFUL;
            }

            return CurrentArchive;

        }

        /// <summary>
        /// 80-byte layout: record number, solvent temperature as a signed byte, two single bytes, a
        /// 24-bit status, date, measuring time, three floats, six doubles and a CRC. Every field is
        /// zeroed first, so a wrong length returns a zeroed record with IsValidCRC false.
        /// </summary>
        public UzsArchiveRecordDto GetValuesFromArray(byte[] d)
        {
            UzsArchiveRecordDto CurrentArchive = new UzsArchiveRecordDto();

            CurrentArchive.RelativeNumber = 0;              // номер записи в архиве
            CurrentArchive.TemperatureSolv = 0;             // температура растворителя
            CurrentArchive.PowerSolver = 0;                 // концентрация растворителя
            CurrentArchive.Performence = 0;                 // производительность газодобытчика
            CurrentArchive.State = 0;                       // состояние прибора
            CurrentArchive.Status = 0;                      // статус прибора
            CurrentArchive.Date = 0;                        // дата и время начала измерения
            CurrentArchive.MeasureTime = 0;                 // время, прошедшее с начала измерения
            CurrentArchive.Temperature = 0;                 // температура газа
            CurrentArchive.Pressure = 0;                    // давление газа
            CurrentArchive.NormDensity = 0;                 // плотность сжиженного газа	
            CurrentArchive.VolumeOperatingPos = 0;
            CurrentArchive.VolumeOperatingNeg = 0;
            CurrentArchive.VolumeStandardPos = 0;
            CurrentArchive.VolumeStandardNeg = 0;
            CurrentArchive.MassPos = 0;
            CurrentArchive.MassNeg = 0;
            CurrentArchive.ArchiveCRC = 0;
            CurrentArchive.IsValidCRC = false;

            //Если размер массива не верный, то возвращаем нулевые параметры
            if (d.Length != 80)
            {
                return CurrentArchive;
            }

            CurrentArchive.RelativeNumber = ConvertToShort(d[0], d[1]);             // номер записи в архиве
            CurrentArchive.TemperatureSolv = (sbyte)d[2];    // температура растворителя
            CurrentArchive.PowerSolver = d[3];                                      // концентрация растворителя
            CurrentArchive.Performence = d[4];                                      // производительность газодобытчика
            
            // Status is only 24 bits (bytes 5–7), with the top byte forced to 0; State and Status
            // get the same value.
            ulong statusUInt64 = ConvertToUInt(d[5], d[6], d[7], 0);
            CurrentArchive.State = (UInt32)statusUInt64;                          // состояние прибора
            CurrentArchive.Status = (UInt32)statusUInt64;                         // статус прибора
            CurrentArchive.Date = DataToUnix(ConvertToUInt(d[8], d[9], d[10], d[11]));                 // дата и время начала измерения
            CurrentArchive.MeasureTime = ConvertToUInt(d[12], d[13], d[14], d[15]); // время, прошедшее с момента начала измерения
            CurrentArchive.Temperature = ConvertToFloat(d[16], d[17], d[18], d[19]);           // температура газа
            CurrentArchive.Pressure = ConvertToFloat(d[20], d[21], d[22], d[23]);              // давление газа
            CurrentArchive.NormDensity = ConvertToFloat(d[24], d[25], d[26], d[27]);           // плотность сжиженного газа	
            CurrentArchive.VolumeOperatingPos = ConvertToDouble(d[28], d[29], d[30], d[31], d[32], d[33], d[34], d[35]);
            CurrentArchive.VolumeOperatingNeg = ConvertToDouble(d[36], d[37], d[38], d[39], d[40], d[41], d[42], d[43]);
            CurrentArchive.VolumeStandardPos = ConvertToDouble(d[44], d[45], d[46], d[47], d[48], d[49], d[50], d[51]);
            CurrentArchive.VolumeStandardNeg = ConvertToDouble(d[52], d[53], d[54], d[55], d[56], d[57], d[58], d[59]);
            CurrentArchive.MassPos = ConvertToDouble(d[60], d[61], d[62], d[63], d[64], d[65], d[66], d[67]);
            CurrentArchive.MassNeg = ConvertToDouble(d[68], d[69], d[70], d[71], d[72], d[73], d[74], d[75]);
            CurrentArchive.ArchiveCRC = ConvertToUInt(d[76], d[77], d[78], d[79]);


            // Unlike the Consist decoder, the CRC result here only sets IsValidCRC and leaves
            // Status unchanged.
            var crc = Crc.CRC32table(d, d.Length - 4);

            if (CurrentArchive.ArchiveCRC != crc)
            {
                CurrentArchive.IsValidCRC = false;
            }
            else
            {
                CurrentArchive.IsValidCRC = true;
            }
            return CurrentArchive;

        }


        /// <summary>
        /// The first byte is the low byte: (0x34, 0x12) gives 0x1234.
        /// </summary>
        private ushort ConvertToShort(byte a, byte b)
        {
            return (ushort)((b << 8) + a);
        }

        private int ConvertToInt(byte a, byte b, byte c, byte d)
        {
            return (d << 24) + (c << 16) + (b << 8) + a;
        }

        /// <summary>
        /// Built with int arithmetic. A top byte of 0x80 or more gives a negative int, and in the
        /// default unchecked context the cast keeps the bits. Example: (0x78, 0x56, 0x34, 0x12)
        /// gives 0x12345678.
        /// </summary>
        private UInt32 ConvertToUInt(byte a, byte b, byte c, byte d)
        {
            return (UInt32)((d << 24) + (c << 16) + (b << 8) + a);
        }

        /// <summary>
        /// BitConverter uses the host's byte order, and the bytes are passed in argument order, so
        /// on a little-endian host the first argument is the least significant.
        /// </summary>
        private double ConvertToDouble(byte a, byte b, byte c, byte d, byte e, byte f, byte g, byte h)
        {
            byte[] CurrentArray = new byte[8] { a, b, c, d, e, f, g, h };
            return BitConverter.ToDouble(CurrentArray, 0);
        }

        private float ConvertToFloat(byte a, byte b, byte c, byte d)
        {
            byte[] CurrentArray = new byte[4] { a, b, c, d };
            return BitConverter.ToSingle(CurrentArray, 0);
        }

        /// <summary>
        /// Only a–f are used and the top two bytes are zero, so on a little-endian host the result
        /// is a 48-bit value from 0 to 2^48 − 1.
        /// </summary>
        private long ConvertToLong(byte a, byte b, byte c, byte d, byte e, byte f, byte g, byte h)
        {
            byte[] CurrentArray = new byte[8] { a, b, c, d, e, f, 0, 0 };
            return BitConverter.ToInt64(CurrentArray, 0);
        }


        /// <summary>
        /// Builds a record from registers that were already read, converting each value by its
        /// register type. Unknown codes are ignored, and a null value becomes 0.
        /// </summary>
        public override UzsArchiveRecordDto GetMappingData(IReadOnlyList<RegisterModel> result)
        {
            var obj = new UzsArchiveRecordDto();
            foreach (var data in result)
            {
                var value = ModbusConverter.Convert(data.Value, data.RegisterSystemType);
                switch (data.RegisterCode.Code)
                {
                    // Both Archive_Status and STATUS write Status, so whichever comes later in the
                    // list wins.
                    case BusinessAccess.Enums.RegisterCodeEnum.Archive_Status:
                        obj.Status = (ushort?)value ?? 0;
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.Archive_DeviceIndex:
                        obj.DeviceIndex = (ushort?)value ?? 0;
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.Archive_RelativeNum:
                        obj.RelativeNumber = (ushort?)value ?? 0;
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.STATUS:
                        obj.Status = (ulong?)value ?? 0;
                        break;
                    // Dates go through the same DataToUnix conversion the byte decoders use.
                    case BusinessAccess.Enums.RegisterCodeEnum.Archive_Date:
                        obj.Date = DataToUnix((UInt32?)value ?? 0);
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.Archive_MeasureTime:
                        obj.MeasureTime = (UInt32?)value ?? 0;
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.Q_p:
                        obj.VolumeOperatingPos = (Double?)value ?? 0;
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.Q_n:
                        obj.VolumeOperatingNeg = (Double?)value ?? 0;
                        break;
                    // V_p and V_n fill the ErrorVolumeOperating fields, not the volume fields that
                    // Q_p and Q_n fill.
                    case BusinessAccess.Enums.RegisterCodeEnum.V_p:
                        obj.ErrorVolumeOperatingPos = (Double?)value ?? 0;
                        break;
                    case BusinessAccess.Enums.RegisterCodeEnum.V_n:
                        obj.ErrorVolumeOperatingNeg = (Double?)value ?? 0;
                        break;
                    default: break;
                }
            }
            return obj;
        }
    }
}
