#region using

using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Analog.DeviceSpecific;

#endregion

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications
{
    /// <summary>
    /// Holds offset and gain adjustments together with the values needed to restore the previous
    /// calibration.
    /// </summary>
    internal sealed class CalibrationNotification : BaseNotification
    {
        #region Private members

        private double _OffsetAdjust;
        private double _GainAdjust;

        #endregion

        #region Public members

        public double OffsetAdjust
        {
            get => _OffsetAdjust;
            set => SetProperty(ref _OffsetAdjust, value);
        }

        public double GainAdjust
        {
            get => _GainAdjust;
            set => SetProperty(ref _GainAdjust, value);
        }

        /// <summary>
        /// Indicates the data for rolling back is needed to use.
        /// True - take data for rolling back from the device
        /// False - take data for rolling back from <see cref="CalibrationRollbackValues"/>
        /// </summary>
        public bool RollbackFlag { get; set; }

        /// <summary>
        /// Every instance returns the same shared range constants.
        /// </summary>
        public ConstantsRangeValues RangeValuesConstants => ConstantsRangeValues.Instance;

        /// <summary>
        /// The data for rolling back. Setting before calibration.
        /// </summary>
        public SettingsDeviceManager.Dto CalibrationRollbackValues { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Both adjustments start at 0, and CalibrationRollbackValues stays null until a caller
        /// sets it.
        /// </summary>
        public CalibrationNotification()
        {
        }

        #endregion
    }
}
