/*
 * Supplies archive settings for gas pitot devices. The base constructor first fills the
 * type-independent registers through SetRegisterByCode. This constructor then picks, for the
 * archive type, the overflow and CRC-error status masks, the cyclic bit, the maximum record count
 * from GasUltraSonicHistoryParam, and the register that holds the current archive index.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    class GasPitotContextArchives : BaseContextArchives
    {
        #region Public
        public GasPitotContextArchives(IModbus modbus, ArchiveType archiveType)
            : base(modbus, archiveType)
        {
            // Read only for the per-archive record limits assigned in the cases below.
            GasUltraSonicHistoryParam gasHistoryParam = new GasUltraSonicHistoryParam();
            // From Minute to Custom the overflow bit steps from 13 to 17 and the CRC bit from 23
            // (0x00800000) to 27 (0x08000000). BitCyclic always equals the numeric ArchiveType
            // value, so Day = 4 gives 0x04.
            switch (archiveType)
            {
                case ArchiveType.Minute:
                    BitOverflow = 0x2000; //Bit 13
                    BitCrcError = 0x00800000;
                    BitCyclic = 0x01;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfMinuteArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexMinute);
                    break;
                case ArchiveType.Hour:
                    BitOverflow = 0x4000; //Bit 14
                    BitCrcError = 0x01000000;
                    BitCyclic = 0x02;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfHourArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexHour);
                    break;
                case ArchiveType.Day:
                    BitOverflow = 0x8000; //Bit 15
                    BitCrcError = 0x02000000;
                    BitCyclic = 0x04;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfDayArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexDay);
                    break;
                case ArchiveType.Month:
                    BitOverflow = 0x10000; //Bit16
                    BitCrcError = 0x04000000;
                    BitCyclic = 0x08;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfMonthArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexMonth);
                    break;
                case ArchiveType.Custom:
                    BitOverflow = 0x20000; //Bit17
                    BitCrcError = 0x08000000;
                    BitCyclic = 0x010;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfCustomArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexCustom);
                    break;
                // TwoHour reuses the Minute overflow and CRC bits and differs only in cyclic bit
                // 0x20, its record limit and its index register.
                case ArchiveType.TwoHour:
                    BitOverflow = 0x2000; //Bit 13
                    BitCrcError = 0x00800000;
                    BitCyclic = 0x020;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfTwoHourArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.TwoHourArchiveCurrentIndex);
                    break;
                case ArchiveType.Shift:
                    // Shift shares the Custom overflow and CRC bits.
                    BitOverflow = 0x20000; //Bit17
                    BitCrcError = 0x08000000;
                    BitCyclic = 0x040;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfShiftArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ShiftArchiveCurrentIndex);
                    break;
                // Consist (128) and any combined flag value, such as Minute | Hour = 3, match no
                // case and throw, so construction fails for them.
                default:
                    throw new ArgumentOutOfRangeException("archiveType", archiveType, null);
            }
        }

        #endregion Public

        #region Protect

        /// <summary>
        /// Called from the base constructor before the switch above. It sets the eight registers
        /// that do not depend on archive type, while RegisterArchiveCurrentIndex is set in the
        /// constructor because its code varies by type.
        /// </summary>
        protected override void SetRegisterByCode()
        {
            RegisterArchiveLock = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveLock);
            RegisterArchiveType = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveTypeToRead);
            RegisterSolverStatus = _modbus.GetRegisterByCode(RegisterCodeEnum.SolverStatus);
            RegisterArchiveConfig = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveConfig);
            RegisterArchiveIndexToRead = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveIndexToRead);
            RegisterInterval = _modbus.GetRegisterByCode(RegisterCodeEnum.Interval);
            RegisterStartToRead = _modbus.GetRegisterByCode(RegisterCodeEnum.StartToRead);
            RegisterStopToRead = _modbus.GetRegisterByCode(RegisterCodeEnum.StopToRead);
        }

        #endregion Protect
    }
}
