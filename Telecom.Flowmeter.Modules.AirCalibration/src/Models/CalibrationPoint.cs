/*
 * Holds one calibration point, made of a reference X value, a measured Y value and a deviation
 * derived from them, and supports the begin/cancel/end edit cycle of IEditableObject. The
 * deviation is computed in the constructor and again whenever an edit ends or is cancelled. It is
 * not recomputed when X or Y are set directly, so between those moments it can be out of date.
 * Every property setter raises change notifications through SetProperty.
 */
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.AirCalibration.Models
{
    internal class CalibrationPoint : BindableBase, System.ComponentModel.IEditableObject
    {
        #region Private Fields

        /// <summary>
        /// Shallow copy taken at BeginEdit; CancelEdit reads X and Y back from it.
        /// </summary>
        private CalibrationPoint _backup;
        /// <summary>
        /// Состояние контроллера (в режиме редактирования или стабильное состояние)
        /// </summary>
        private bool _isEdit;

        private int _Number;

        private double _InstanceSampleX;
        private double _MeasureSampleY;

        private double _CalculatedDeviation;

        private DeviceGroupEnum _DeviceGroup; 
        #endregion


        #region Public Constructors

        /// <summary>
        /// Leaves the device group at the default enum value, and that value decides how
        /// PercentCalc treats the point.
        /// </summary>
        public CalibrationPoint() { }

        public CalibrationPoint(double instanceSampleX, double measureSampleY, DeviceGroupEnum DeviceGroupName)
        {
            _DeviceGroup = DeviceGroupName;
            InstanceSampleX = instanceSampleX;
            MeasureSampleY = measureSampleY;
            CalculatedDeviation = PercentCalc(InstanceSampleX, MeasureSampleY,_DeviceGroup);
        }
        #endregion

        #region Public Properties
        public int Number
        {
            get => _Number;
            set => SetProperty(ref _Number, value);
        }

        public double InstanceSampleX
        {
            get => _InstanceSampleX;
            set => SetProperty(ref _InstanceSampleX, value);
        }

        public double MeasureSampleY
        {
            get => _MeasureSampleY;
            set => SetProperty(ref _MeasureSampleY, value);
        }

        public double CalculatedDeviation
        {
            get => _CalculatedDeviation;
            private set => SetProperty(ref _CalculatedDeviation, value);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For GasUltraSonic, returns the percentage deviation of Y from X: X = 50, Y = 51 gives
        /// (51 - 50) / 50 * 100 = 2. X = 0 gives NaN instead of a division result. Any other group
        /// returns Y unchanged.
        /// </summary>
        private static double PercentCalc(double instanceSampleX, double measureSampleY, DeviceGroupEnum DeviceGroup)
        {
            if(DeviceGroup == DeviceGroupEnum.GasUltraSonic)
            {
                if (instanceSampleX != 0)
                {
                    return (measureSampleY - instanceSampleX) / instanceSampleX * 100;
                }
                else
                {
                    return double.NaN;
                }
            }
            else
            {
                return measureSampleY;
            }
        }

        public void BeginEdit()
        {
            // A second BeginEdit keeps the first snapshot, so cancelling returns to the state from
            // before editing began.
            if (_isEdit)
            {
                return;
            }

            _backup = this.MemberwiseClone() as CalibrationPoint;
            _isEdit = true;
        }

        public void CancelEdit()
        {
            if (!_isEdit)
            {
                return;
            }

            // Only X and Y are restored, and they go through the setters so bound views are
            // notified. Number is not taken from the backup.
            InstanceSampleX = _backup.InstanceSampleX;
            MeasureSampleY = _backup.MeasureSampleY;

            CalculatedDeviation = PercentCalc(InstanceSampleX, MeasureSampleY,_DeviceGroup);

            _isEdit = false;
            _backup = null;
        }

        public void EndEdit()
        {
            if (!_isEdit)
            {
                return;
            }

            CalculatedDeviation = PercentCalc(InstanceSampleX, MeasureSampleY,_DeviceGroup);

            _isEdit = false;
            _backup = null;
        }
        #endregion
    }
}
