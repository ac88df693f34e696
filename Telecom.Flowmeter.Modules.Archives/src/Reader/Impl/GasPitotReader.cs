/*
 * Reads one archive from a flowmeter over Modbus and turns each stored record into a
 * GasPitotRecordDto. ReadRecordArchiveAsync first runs a fixed series of base-class calls:
 * BlockStatusReadingSessionAsync, archive type selection, the current archive index and the
 * recording mode. It then fetches records one index at a time through ReadCurrentIndexArchive and
 * collects them in reading order. GetMappingData builds a single DTO from the register list of one
 * record by switching on each register's code. The ring size used for cyclic archives is read from
 * Context.CountRecordMaximum.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.Archives.Reader.Impl
{
    /// <summary>
    /// Archive reader typed to GasPitotRecordDto; session setup, index reading and record fetching
    /// come from BaseArchiveReader.
    /// </summary>
    internal class GasPitotReader : BaseArchiveReader<GasPitotRecordDto>
    {
        /// <summary>
        /// The base class receives, besides the modbus connection and archive type, a context
        /// object built from those same two values.
        /// </summary>
        public GasPitotReader(IModbus modbus, ArchiveType archiveType) : base(modbus, archiveType, new GasUltraSonicContextArchives(modbus, archiveType))
        {
        }

        public override async Task<List<GasPitotRecordDto>> ReadRecordArchiveAsync(IProgress<int> progress, CancellationToken cancellationToken)
        {
            // Record reading begins only after these setup calls have all completed; each one
            // awaits device I/O in turn.
            await BlockStatusReadingSessionAsync();

            //считать тип данных (минутные, часовые, два вида суточных)
            await SelectTypeArchiveAsync();

            //считать текущий индекс архива
            ushort currentIndex = await GetCurrentIndexArchiveAsync();

            //считать тип архива (по истечению, кольцевой)
            var recordingMode = await GetTypeRecordingModeAsync();

            // An until-filling archive at index 0 holds nothing to read, so the method throws
            // instead of returning an empty list; a cyclic archive at index 0 is still read,
            // starting from slot 1.
            if (currentIndex == 0 && recordingMode == RecordingMode.UntilFilling)
                throw new ArgumentNullException();

            //читать записи архива
            var resultList = new List<GasPitotRecordDto>();

            //При считывании архива по истечению
            if (recordingMode == RecordingMode.UntilFilling)
            {
                // Reads slots 1 through currentIndex inclusive, e.g. currentIndex 3 reads slots 1,
                // 2 and 3.
                for (ushort i = 1; i < currentIndex + 1; i++)
                {
                    // Progress reports the slot number about to be read, counted from 1, before
                    // its read completes.
                    progress.Report(i);
                    resultList.Add(await ReadCurrentIndexArchive(i, cancellationToken));
                }

                // In until-filling mode the list is in slot order from 1 upward.
                return resultList;
            }


            //При считывании кольцевого архива считываем сначала старые записи
            int countProgress = 0;

            // Cyclic mode reads the oldest records first, treating currentIndex as the oldest
            // slot. With CountRecordMaximum 10 and currentIndex 4, this loop reads slots 4 to 10
            // and the next loop reads 1 to 3, 10 records in all. With currentIndex 0, Math.Max
            // starts this loop at 1, so it covers all 10 slots and the next loop does nothing.
            for (ushort i = Math.Max(currentIndex, (ushort)1); i < Context.CountRecordMaximum + 1; i++)
            {
                // Unlike the until-filling branch, progress here is a running count across both
                // loops rather than the slot number, so it still rises 1, 2, 3 after the loop
                // wraps back to slot 1.
                progress.Report(++countProgress);
                resultList.Add(await ReadCurrentIndexArchive(i, cancellationToken));
            }

            // Stops before currentIndex because that slot was already read as the first record of
            // the previous loop.
            for (ushort i = 1; i < currentIndex; i++)
            {
                progress.Report(++countProgress);
                resultList.Add(await ReadCurrentIndexArchive(i, cancellationToken));
            }

            return resultList;
        }

        /// <summary>
        /// Fills one DTO from one record's registers. Registers with a null RegisterCode or a code
        /// not listed below are skipped. A null conversion result is stored as 0. Fields the list
        /// never sets keep their defaults.
        /// </summary>
        public override GasPitotRecordDto GetMappingData(IReadOnlyList<RegisterModel> result)
        {
            var recordDto = new GasPitotRecordDto();

            foreach (var register in result)
            {
                try
                {
                    // When two registers set the same field, the one later in the list wins, e.g.
                    // both ResultOfObservation and StsIzm32 write Status.
                    switch (register.RegisterCode?.Code)
                    {
                        case RegisterCodeEnum.ResultOfObservation:
                            recordDto.Status = (ushort)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.IdPrb:
                            recordDto.DeviceIndex = (ushort)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.NumCanPrb:
                            recordDto.RelativeNumber = (ushort)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.StsIzm32:
                            recordDto.Status = (ulong)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.DatIzm:
                            // The date value goes through the base-class DataToUnix before it is
                            // stored, while the time in the next case is stored as read.
                            recordDto.Date = DataToUnix((uint)(register.Value.Convert(register.RegisterSystemType) ?? 0));
                            break;
                        case RegisterCodeEnum.TimIzm:
                            recordDto.MeasureTime = (uint)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.TempErz:
                            recordDto.Temperature = (float)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.Pressure:
                            recordDto.Pressure = (float)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.Dif_Pressure:
                            recordDto.DifPressure = (float)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.PlotnVoz:
                            recordDto.NormDensity = (float)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.VolPosEr:
                            recordDto.VolumeOperatingPos = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.VolNegEr:
                            recordDto.VolumeOperatingNeg = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.VolPosNu:
                            recordDto.VolumeNormalizedPos = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.VolNegNu:
                            recordDto.VolumeNormalizedNeg = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.MasPos:
                            recordDto.MassPos = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.MasNeg:
                            recordDto.MassNeg = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.VogK:
                            recordDto.ParamVoG = (float)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.VosS:
                            recordDto.ParamVoS = (float)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.ErrVolPos:
                            recordDto.ErrorVolumeOperatingPos = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.ErrVolNeg:
                            recordDto.ErrorVolumeOperatingNeg = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case  RegisterCodeEnum.ErrVolveighPos:
                            recordDto.ErrorVolumeNormalizedPos = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.ErrVolveighNeg:
                            recordDto.ErrorVolumeNormalizedNeg = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.ErrMasPos:
                            recordDto.ErrorMassPos = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                        case RegisterCodeEnum.ErrMasNeg:
                            recordDto.ErrorMassNeg = (double)(register.Value.Convert(register.RegisterSystemType) ?? 0);
                            break;
                    }
                }
                catch
                {
                    // If converting or casting any register throws, mapping stops at that
                    // register. The partly filled DTO is returned, and every register after it in
                    // the list is ignored.
                    return recordDto;
                }
            }

            // Reached when every register in the list was handled without an exception.
            return recordDto;
        }
    }
}
