/*
 * Maps one requested archive of the ultrasonic gas meter onto the solver-status bits, record limit
 * and Modbus registers that describe it. The constructor lets the base class run first with the
 * same modbus and archive type. A switch then fills the overflow, CRC and cyclic masks, the record
 * maximum from GasUltraSonicHistoryParam and the current-index register looked up by code.
 * SetRegisterByCode resolves, through the same IModbus lookup, the registers that do not depend on
 * the archive type.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    /// <summary>
    /// Ultrasonic gas meter: supports Minute to Custom plus Consist, but not TwoHour or Shift.
    /// </summary>
    class GasUltraSonicContextArchives : BaseContextArchives
    {
        #region Public
        /// <summary>
        /// The base constructor runs before the switch, so _modbus can already be used to look up
        /// the index register; an unsupported type throws only after that base work is done.
        /// </summary>
        public GasUltraSonicContextArchives(IModbus modbus, ArchiveType archiveType)
            : base(modbus, archiveType)
        {
            // Only the MaxRecordsOf values of this object are read, and a new instance is created
            // on each construction.
            GasUltraSonicHistoryParam gasHistoryParam = new GasUltraSonicHistoryParam();
            // The cyclic mask equals the ArchiveType value for each case, e.g. Consist = 128 =
            // 0x080.
            switch (archiveType)
            {
                case ArchiveType.Minute:
                    // The CRC bit of each case sits ten positions above its overflow bit: overflow
                    // bit 13 (0x2000) pairs with CRC bit 23 (0x00800000), and Custom's bit 17
                    // pairs with bit 27.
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
                case ArchiveType.Consist:

                    // Consist shares the Custom overflow and CRC bits.
                    BitOverflow = 0x20000; //Bit17
                    BitCrcError = 0x08000000;
                    // 0x080 is bit 7, so bits 5 and 6 (0x020 and 0x040), which the other contexts
                    // give to TwoHour and Shift, never appear as a cyclic mask for this device.
                    BitCyclic = 0x080;
                    CountRecordMaximum = gasHistoryParam.MaxRecordsOfConsistArchive;
                    // Consist has no index register of its own and reads the hour archive's
                    // current index.
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexHour);
                    break;
                // TwoHour and Shift fall through to here and throw for this device.
                default:
                    // The exception carries the parameter name and the rejected value, and because
                    // it is thrown from the constructor no instance of this context is returned to
                    // the caller.
                    throw new ArgumentOutOfRangeException("archiveType", archiveType, null);
            }
        }

        #endregion Public

        #region Protect

        /// <summary>
        /// Same register set as the pitot context, including the plain StopToRead register.
        /// </summary>
        protected override void SetRegisterByCode()
        {
            // None of these lookups depend on the archive type, so the same register set serves
            // every archive this context accepts.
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
