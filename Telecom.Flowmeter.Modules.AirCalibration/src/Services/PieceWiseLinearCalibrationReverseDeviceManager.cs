/*
 * Declares the reverse piecewise-linear calibration table for the base device manager: one
 * point-count register plus fifteen X and fifteen Y sample registers, each bound to a property of
 * the nested Dto. The Dto keeps the samples in two fixed arrays of fifteen, so the thirty named
 * properties used for register binding and the 1-based point accessors read and write the same
 * storage. All registration happens in one try block in the constructor; on any failure the map is
 * cleared and the error logged.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.AirCalibration.Services
{
    internal sealed class PieceWiseLinearCalibrationReverseDeviceManager : BaseDeviceManager<PieceWiseLinearCalibrationReverseDeviceManager.Dto>
    {
        /// <summary>
        /// Registers the count first, then all X samples, then all Y samples, each pairing a Revers
        /// register code with the matching Dto property.
        /// </summary>
        public PieceWiseLinearCalibrationReverseDeviceManager(IModbus modbusService, NLog.ILogger logger) : base(modbusService, logger)
        {
            try
            {
                // The count binds to a ushort property, while every sample register below binds to
                // a double.
                AddRegister(RegisterCodeEnum.Calibration_CountPoints_Revers, model => model.CountCalibrationPoints);

                // Each X lambda goes through a property backed by _instanceSample, so X01 lands in
                // index 0 and X15 in index 14.
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X01_Revers, model => model.InstanceSample_X01);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X02_Revers, model => model.InstanceSample_X02);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X03_Revers, model => model.InstanceSample_X03);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X04_Revers, model => model.InstanceSample_X04);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X05_Revers, model => model.InstanceSample_X05);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X06_Revers, model => model.InstanceSample_X06);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X07_Revers, model => model.InstanceSample_X07);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X08_Revers, model => model.InstanceSample_X08);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X09_Revers, model => model.InstanceSample_X09);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X10_Revers, model => model.InstanceSample_X10);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X11_Revers, model => model.InstanceSample_X11);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X12_Revers, model => model.InstanceSample_X12);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X13_Revers, model => model.InstanceSample_X13);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X14_Revers, model => model.InstanceSample_X14);
                AddRegister(RegisterCodeEnum.Calibration_InstanceSample_X15_Revers, model => model.InstanceSample_X15);

                // Each Y lambda goes through a property backed by _measureSample, indexed the same
                // way as the X samples, so X01 and Y01 share index 0 and form one point.
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y01_Revers, model => model.MeasureSample_Y01);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y02_Revers, model => model.MeasureSample_Y02);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y03_Revers, model => model.MeasureSample_Y03);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y04_Revers, model => model.MeasureSample_Y04);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y05_Revers, model => model.MeasureSample_Y05);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y06_Revers, model => model.MeasureSample_Y06);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y07_Revers, model => model.MeasureSample_Y07);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y08_Revers, model => model.MeasureSample_Y08);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y09_Revers, model => model.MeasureSample_Y09);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y10_Revers, model => model.MeasureSample_Y10);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y11_Revers, model => model.MeasureSample_Y11);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y12_Revers, model => model.MeasureSample_Y12);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y13_Revers, model => model.MeasureSample_Y13);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y14_Revers, model => model.MeasureSample_Y14);
                AddRegister(RegisterCodeEnum.Calibration_MeasureSample_Y15_Revers, model => model.MeasureSample_Y15);

                // Reached only when all thirty-one AddRegister calls above have returned without
                // throwing.
                IsInitiated = true;

            }
            catch (Exception e)
            {
                // A failure part-way leaves some registers already added; clearing drops that
                // partial map, and the exception is logged and swallowed, so the caller gets an
                // object whose IsInitiated was not set by this constructor.
                ClearRegistersMap();
                _logger.Error(e);
            }
        }

        /// <summary>
        /// Holds a point count and fifteen (X, Y) pairs; the count is a separate value and nothing
        /// here ties it to how many pairs hold data.
        /// </summary>
        internal sealed class Dto
        {
            /// <summary>
            /// Stored independently of the sample arrays; setting it neither resizes nor clears any
            /// pair.
            /// </summary>
            public ushort CountCalibrationPoints { get; set; }

            /// <summary>
            /// Named properties are 1-based while storage is 0-based: X01 is slot 0, X15 is slot
            /// 14, and each getter and setter touches exactly one slot.
            /// </summary>
            public double InstanceSample_X01 { get { return _instanceSample[0]; } set { _instanceSample[0] = value; } }
            public double InstanceSample_X02 { get { return _instanceSample[1]; } set { _instanceSample[1] = value; } }
            public double InstanceSample_X03 { get { return _instanceSample[2]; } set { _instanceSample[2] = value; } }
            public double InstanceSample_X04 { get { return _instanceSample[3]; } set { _instanceSample[3] = value; } }
            public double InstanceSample_X05 { get { return _instanceSample[4]; } set { _instanceSample[4] = value; } }
            public double InstanceSample_X06 { get { return _instanceSample[5]; } set { _instanceSample[5] = value; } }
            public double InstanceSample_X07 { get { return _instanceSample[6]; } set { _instanceSample[6] = value; } }
            public double InstanceSample_X08 { get { return _instanceSample[7]; } set { _instanceSample[7] = value; } }
            public double InstanceSample_X09 { get { return _instanceSample[8]; } set { _instanceSample[8] = value; } }
            public double InstanceSample_X10 { get { return _instanceSample[9]; } set { _instanceSample[9] = value; } }
            public double InstanceSample_X11 { get { return _instanceSample[10]; } set { _instanceSample[10] = value; } }
            public double InstanceSample_X12 { get { return _instanceSample[11]; } set { _instanceSample[11] = value; } }
            public double InstanceSample_X13 { get { return _instanceSample[12]; } set { _instanceSample[12] = value; } }
            public double InstanceSample_X14 { get { return _instanceSample[13]; } set { _instanceSample[13] = value; } }
            public double InstanceSample_X15 { get { return _instanceSample[14]; } set { _instanceSample[14] = value; } }

            /// <summary>
            /// Same layout as the X properties, over _measureSample: Y01 is slot 0, Y15 is slot 14.
            /// </summary>
            public double MeasureSample_Y01 { get { return _measureSample[0]; } set { _measureSample[0] = value; } }
            public double MeasureSample_Y02 { get { return _measureSample[1]; } set { _measureSample[1] = value; } }
            public double MeasureSample_Y03 { get { return _measureSample[2]; } set { _measureSample[2] = value; } }
            public double MeasureSample_Y04 { get { return _measureSample[3]; } set { _measureSample[3] = value; } }
            public double MeasureSample_Y05 { get { return _measureSample[4]; } set { _measureSample[4] = value; } }
            public double MeasureSample_Y06 { get { return _measureSample[5]; } set { _measureSample[5] = value; } }
            public double MeasureSample_Y07 { get { return _measureSample[6]; } set { _measureSample[6] = value; } }
            public double MeasureSample_Y08 { get { return _measureSample[7]; } set { _measureSample[7] = value; } }
            public double MeasureSample_Y09 { get { return _measureSample[8]; } set { _measureSample[8] = value; } }
            public double MeasureSample_Y10 { get { return _measureSample[9]; } set { _measureSample[9] = value; } }
            public double MeasureSample_Y11 { get { return _measureSample[10]; } set { _measureSample[10] = value; } }
            public double MeasureSample_Y12 { get { return _measureSample[11]; } set { _measureSample[11] = value; } }
            public double MeasureSample_Y13 { get { return _measureSample[12]; } set { _measureSample[12] = value; } }
            public double MeasureSample_Y14 { get { return _measureSample[13]; } set { _measureSample[13] = value; } }
            public double MeasureSample_Y15 { get { return _measureSample[14]; } set { _measureSample[14] = value; } }

            /// <summary>
            /// Both arrays are created with the Dto, so every slot starts at 0.0 and an unset point
            /// reads as zero; readonly keeps the array reference fixed while its elements stay
            /// writable.
            /// </summary>
            private readonly double[] _instanceSample = new double[15];
            private readonly double[] _measureSample = new double[15];

            /// <summary>
            /// Writes both halves of one point together; pointNumber is 1-based, so
            /// SetPointValue(3, x, y) writes slot 2, the same slot InstanceSample_X03 and
            /// MeasureSample_Y03 expose.
            /// </summary>
            public void SetPointValue(int pointNumber, double instanceSampleX, double measureSampleY)
            {
                // Validation runs before either write, so an out-of-range point changes neither
                // array.
                AssertRangeExceeded(pointNumber);

                _instanceSample[pointNumber - 1] = instanceSampleX;
                _measureSample[pointNumber - 1] = measureSampleY;
            }

            /// <summary>
            /// Returns the X of a 1-based point, e.g. GetInstanceValue(15) reads slot 14, the same
            /// value as InstanceSample_X15.
            /// </summary>
            public double GetInstanceValue(int pointNumber)
            {
                AssertRangeExceeded(pointNumber);

                return _instanceSample[pointNumber - 1];
            }

            /// <summary>
            /// Y counterpart of GetInstanceValue, with the same 1-based range check and slot
            /// mapping onto _measureSample.
            /// </summary>
            public double GetMeasureValue(int pointNumber)
            {
                AssertRangeExceeded(pointNumber);
                return _measureSample[pointNumber - 1];
            }

            /// <summary>
            /// Accepts only 1 through 15, so 0 or 16 throw; nameof(pointNumber) is passed as the
            /// ArgumentException message, so the exception text is the word pointNumber and its
            /// ParamName is left unset.
            /// </summary>
            private void AssertRangeExceeded(int pointNumber)
            {
                if (pointNumber < 1 || pointNumber > 15)
                    throw new ArgumentException(nameof(pointNumber));
            }
        }
    }
}
