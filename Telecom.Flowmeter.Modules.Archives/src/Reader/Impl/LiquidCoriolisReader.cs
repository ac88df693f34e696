/*
 * Reads a Coriolis liquid meter's archive over Modbus and turns each record's registers into a
 * LiquidCoriolisRecordDto. ReadRecordArchiveAsync calls base-class steps in a fixed order: block
 * status, select the archive type, then read the current index and the recording mode. It then
 * fetches records one index at a time through ReadCurrentIndexArchive, reporting progress per
 * record. GetMappingData maps one record's register list onto the DTO by register code. The
 * context built in the constructor supplies CountRecordMaximum, the archive capacity the non-ring
 * loop runs up to.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.Archives.Reader.Impl
{
    internal class LiquidCoriolisReader : BaseArchiveReader<LiquidCoriolisRecordDto>
    {
        /// <summary>
        /// The base receives a context built on the same Modbus instance and archive type, so
        /// session calls and capacity lookups target one device and archive.
        /// </summary>
        public LiquidCoriolisReader(IModbus modbus,ArchiveType archiveType) : base(modbus, archiveType,  new LiquidCoriolisContextArhives(modbus, archiveType))
        {
        }

        public override async Task<List<LiquidCoriolisRecordDto>> ReadRecordArchiveAsync(IProgress<int> progress,CancellationToken cancellationToken)
        {
            // Index and mode are read only after status blocking and archive selection, so both
            // values describe the selected archive.
            await BlockStatusReadingSessionAsync();
            await SelectTypeArchiveAsync();
            var currentIndex = await GetCurrentIndexArchiveAsync();
            var recordingType = await GetTypeRecordingModeAsync();
            // An index of zero in ring-buffer mode throws before any record is read.
            if (currentIndex == 0&&recordingType== RecordingMode.RingBufferMode)
            {
                throw new ArgumentNullException();
            }
            var resultList = new List<LiquidCoriolisRecordDto>();
            if (recordingType == RecordingMode.RingBufferMode)
            {
                // Ring-buffer mode reads indices 1 through currentIndex inclusive; for
                // currentIndex 5 it reads 1 to 5 and reports progress 1 to 5. The progress
                // argument must not be null, since Report is called on it directly.
                for (ushort i = 1; i < currentIndex + 1; i++)
                {
                    progress.Report(i);
                    resultList.Add(await ReadCurrentIndexArchive(i, cancellationToken));
                }
            }
            else
            {
                int countProgress = 0;
                // Starts at currentIndex, or at 1 when the index is 0, and reads up to the
                // capacity. With capacity 10 and currentIndex 4 this reads 4 to 10, seven records.
                for (ushort i = Math.Max(currentIndex, (ushort)1); i < Context.CountRecordMaximum + 1; i++)
                {
                    progress.Report(++countProgress);
                    resultList.Add(await ReadCurrentIndexArchive(i, cancellationToken));
                }
                // Then reads from 1 up to but excluding currentIndex, here 1 to 3. Together with
                // the first loop this yields all 10 records, and countProgress runs 1 to 10. When
                // currentIndex is 0 or 1 this loop does nothing.
                for (ushort i = 1; i < currentIndex; i++)
                {
                    progress.Report(++countProgress);
                    resultList.Add(await ReadCurrentIndexArchive(i, cancellationToken));
                }
            }

            return resultList;
        }

        /// <summary>
        /// Fields whose register code is absent from the list keep their default values. A later
        /// register with the same code overwrites the earlier value.
        /// </summary>
        public override LiquidCoriolisRecordDto GetMappingData(IReadOnlyList<RegisterModel> result)
        {
            var entity = new LiquidCoriolisRecordDto();
            foreach (var item in result)
            {
                switch (item.RegisterCode.Code)
                {
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisStatus:
                        // A null converted value becomes 0 before the cast. The same pattern
                        // repeats in every case below.
                        entity.Status = (ushort)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisDeviceIndex:
                        entity.DeviceIndex = (ushort)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisSequenceNumberRecord:
                        entity.RelativeNumber = (ushort)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisMask:
                        entity.Status = (ulong)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisDate:
                        // The raw 32-bit value goes through DataToUnix before it is stored as
                        // Date. MeasureTime is stored raw.
                        entity.Date = DataToUnix((uint)(item.Value.Convert(item.RegisterSystemType) ?? 0));
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisTime:
                        entity.MeasureTime = (uint)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisTemperature:
                        entity.Temperature = (float)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisPressure:
                        entity.Pressure = (float)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisskr:
                        entity.NormDensity = (float)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisgFlow:
                        entity.MassFlow = (float)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisQual:
                        entity.VolumeOperatingPos = (double)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisQovr:
                        entity.VolumeOperatingNeg = (double)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisQst:
                        entity.VolumeNormalizedPos = (double)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisQstStrich:
                        entity.VolumeNormalizedNeg = (double)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisMass:
                        entity.MassPos = (double)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    case Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.ArchiveCoriolisMassIS:
                        entity.MassNeg = (double)(item.Value.Convert(item.RegisterSystemType) ?? 0);
                        break;
                    // Register codes not listed here are ignored.
                    default:
                        break;
                }
            }
            return entity;
        }
    }
}
