/*
 * Abstract base for per-device archive settings. The constructor stores the Modbus link and
 * archive type, then calls SetRegisterByCode so a subclass fills the registers shared by every
 * archive type. The subclass constructor body runs after that and sets the bit masks, record limit
 * and current-index register for the chosen archive type.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    abstract class BaseContextArchives : IContextArchives
    {
        #region Protect members
        protected readonly IModbus _modbus;
        protected readonly ArchiveType _archiveType;
        #endregion

        #region Properties
        /// <summary>
        /// The bit masks and record limit stay zero until a subclass constructor assigns them for
        /// its archive type.
        /// </summary>
        public ulong BitOverflow { get; set; }
        public ulong BitCrcError { get; set; }
        public ushort BitCyclic { get; set; }
        public int CountRecordMaximum { get; set; }
        public RegisterModel RegisterArchiveCurrentIndex { get; set; }
        public RegisterModel RegisterArchiveLock { get; set; }
        public RegisterModel RegisterArchiveType { get; set; }
        public RegisterModel RegisterArchiveConfig { get; set; }
        public RegisterModel RegisterSolverStatus { get; set; }
        public RegisterModel RegisterArchiveIndexToRead { get; set; }
        public RegisterModel RegisterStartToRead { get; set; }
        public RegisterModel RegisterStopToRead { get; set; }
        public RegisterModel RegisterInterval { get; set; }
        #endregion

        #region Constructors
        public BaseContextArchives(IModbus modbus, ArchiveType archiveType)
        {
            _modbus = modbus;
            _archiveType = archiveType;
            // This virtual call runs the override before the subclass constructor body, so the
            // override may use only _modbus and _archiveType, which are assigned just above.
            SetRegisterByCode();
            if (_modbus.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.LiquidUltraSonic)
                new LiquidUltraSonicHistoryParam();
            else
                new GasUltraSonicHistoryParam();
        }
        #endregion

        #region Protect methods
        protected abstract void SetRegisterByCode();
        #endregion
    }
}
