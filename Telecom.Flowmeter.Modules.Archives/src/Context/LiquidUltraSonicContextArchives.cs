/*
 * Describes one archive of the ultrasonic liquid meter. The constructor turns the requested
 * ArchiveType into solver-status overflow and CRC masks, a cyclic mask, a record maximum taken
 * from LiquidUltraSonicHistoryParam and the Modbus register holding that archive's current index.
 * Eight archive types have a case, Minute through Consist, and any other value throws.
 * SetRegisterByCode resolves the registers shared by all archive types through the same IModbus
 * lookup and differs from the two gas contexts only in the stop register it picks.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    /// <summary>
    /// Ultrasonic liquid meter: the only context covering every ArchiveType value.
    /// </summary>
    class LiquidUltraSonicContextArchives : BaseContextArchives
    {
        #region Public
        /// <summary>
        /// The base constructor runs first; after it, this constructor either sets all five
        /// archive-specific values or throws, with nothing partly chosen.
        /// </summary>
        public LiquidUltraSonicContextArchives(IModbus modbus, ArchiveType archiveType)
            : base(modbus, archiveType)
        {
            // Record maxima come from the liquid parameter set; the remaining bit layout matches
            // the gas ultrasonic and pitot contexts.
            LiquidUltraSonicHistoryParam liquidHistoryParam = new LiquidUltraSonicHistoryParam();
            // Each case matches one exact value. For example, Hour (0x02) yields overflow bit 14
            // (0x4000), CRC bit 24 (0x01000000) and cyclic mask 0x02.
            switch (archiveType)
            {
                case ArchiveType.Minute:
                    // Overflow bits step up one position per archive from Minute at bit 13 to
                    // Custom at bit 17, and CRC bits step the same way from bit 23 to bit 27.
                    BitOverflow = 0x2000; //Bit 13
                    BitCrcError = 0x00800000;
                    BitCyclic = 0x01;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfMinuteArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexMinute);
                    break;
                case ArchiveType.Hour:
                    BitOverflow = 0x4000; //Bit 14
                    BitCrcError = 0x01000000;
                    BitCyclic = 0x02;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfHourArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexHour);
                    break;
                case ArchiveType.Day:
                    BitOverflow = 0x8000; //Bit 15
                    BitCrcError = 0x02000000;
                    BitCyclic = 0x04;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfDayArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexDay);
                    break;
                case ArchiveType.Month:
                    BitOverflow = 0x10000; //Bit16
                    BitCrcError = 0x04000000;
                    BitCyclic = 0x08;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfMonthArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexMonth);
                    break;
                case ArchiveType.Custom:
                    BitOverflow = 0x20000; //Bit17
                    BitCrcError = 0x08000000;
                    BitCyclic = 0x010;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfCustomArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexCustom);
                    break;
                // TwoHour takes its position from its own register, TwoHourArchiveCurrentIndex,
                // not from the ArchiveCurrentIndex series used by the first five cases.
                case ArchiveType.TwoHour:
                    // TwoHour shares the Minute overflow and CRC bits.
                    BitOverflow = 0x2000; //Bit 13
                    BitCrcError = 0x00800000;
                    BitCyclic = 0x020;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfTwoHourArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.TwoHourArchiveCurrentIndex);
                    break;
                // Shift's cyclic mask 0x040 is bit 6, and its index likewise comes from a
                // separately named register.
                case ArchiveType.Shift:
                    // Shift shares the Custom overflow and CRC bits.
                    BitOverflow = 0x20000; //Bit17
                    BitCrcError = 0x08000000;
                    BitCyclic = 0x040;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfShiftArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ShiftArchiveCurrentIndex);
                    break;
                case ArchiveType.Consist:

                    // Consist uses the Custom overflow and CRC bits.
                    BitOverflow = 0x20000; //Bit17
                    BitCrcError = 0x08000000;
                    // Across all eight cases the cyclic masks 0x01 to 0x080 each hold a single
                    // distinct bit, so the cyclic mask stays unique even where overflow and CRC
                    // bits are shared.
                    BitCyclic = 0x080;
                    CountRecordMaximum = liquidHistoryParam.MaxRecordsOfConsistArchive;
                    // Consist reads its position from the hour archive's index register.
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexHour);
                    break;
                default:
                    // The exception carries the parameter name and the rejected value; no case
                    // exists for any value outside the eight handled above.
                    throw new ArgumentOutOfRangeException("archiveType", archiveType, null);
            }
        }

        #endregion Public

        #region Protect

        /// <summary>
        /// The archive type is not consulted here, so every archive of this device uses the same
        /// eight registers.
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
            // This device ends a read range through the extract variant of the stop register.
            RegisterStopToRead = _modbus.GetRegisterByCode(RegisterCodeEnum.StopToReadExtract);
        }

        #endregion Protect
    }
}
