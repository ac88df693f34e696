/*
 * Supplies archive settings for Coriolis liquid devices in the same way as the gas pitot context,
 * but only Day, Shift, Month, TwoHour and Custom are accepted. Record limits come from
 * LiquidCoriolisHistoryParameters, and registers come from the same Modbus lookup by code.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    class LiquidCoriolisContextArhives : BaseContextArchives
    {
        #region Public

        public LiquidCoriolisContextArhives(IModbus modbus, ArchiveType archiveType)
            : base(modbus, archiveType)
        {
            // Read only for the record limits assigned in each case.
            LiquidCoriolisHistoryParameters objHistoryParam = new LiquidCoriolisHistoryParameters();
            // BitCyclic still equals the numeric ArchiveType value in each case, so Shift = 64
            // gives 0x40.
            switch (archiveType)
            {
                case ArchiveType.Day:
                    BitOverflow = 0x008000; //Bit 15
                    BitCrcError = 0x02000000;
                    BitCyclic = 0x04;
                    CountRecordMaximum = objHistoryParam.MaxRecordsOfDayArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexDay);
                    break;
                // Shift shares Day's overflow bit 15 (0x8000) and CRC bit 25 (0x02000000), so only
                // the cyclic bit 0x40 tells them apart.
                case ArchiveType.Shift:
                    BitOverflow = 0x8000;
                    BitCrcError = 0x02000000;
                    BitCyclic = 0x40;
                    CountRecordMaximum = objHistoryParam.MaxRecordsOfShiftArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ShiftArchiveCurrentIndex);
                    break;
                case ArchiveType.Month:
                    BitOverflow = 0x10000; //Bit16
                    BitCrcError = 0x04000000;
                    BitCyclic = 0x08;
                    CountRecordMaximum = objHistoryParam.MaxRecordsOfMonthArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexMonth);
                    break;
                case ArchiveType.TwoHour:
                    BitOverflow = 0x2000; //Bit 13
                    BitCrcError = 0x00800000;
                    BitCyclic = 0x020;
                    CountRecordMaximum = objHistoryParam.MaxRecordsOfTwoHourArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.TwoHourArchiveCurrentIndex);
                    break;
                // Unlike the gas context, Custom here uses the same overflow bit 13 and CRC bit 23
                // as TwoHour, and only cyclic bit 0x10 separates them.
                case ArchiveType.Custom:
                    BitOverflow = 0x2000; //Bit 13
                    BitCrcError = 0x00800000;
                    BitCyclic = 0x010;
                    CountRecordMaximum = objHistoryParam.MaxRecordsOfCustomArchive;
                    RegisterArchiveCurrentIndex = _modbus.GetRegisterByCode(RegisterCodeEnum.ArchiveCurrentIndexCustom);
                    break;
                // Minute, Hour, Consist and combined flag values have no case here, so asking a
                // Coriolis context for them fails at construction.
                default:
                    throw new ArgumentOutOfRangeException("archiveType", archiveType, null);
            }
        }

        #endregion Public

        #region Protect

        /// <summary>
        /// Runs from the base constructor before the switch. It matches the gas register set except
        /// for the stop-to-read register.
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
            // Coriolis devices use their own stop-to-read register code.
            RegisterStopToRead = _modbus.GetRegisterByCode(RegisterCodeEnum.StopToReadCoriolis);
        }

        #endregion Protect
    }
}
