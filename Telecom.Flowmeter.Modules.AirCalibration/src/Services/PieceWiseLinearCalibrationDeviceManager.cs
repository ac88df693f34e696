/*
 * Describes the device registers used by a piece-wise linear calibration: up to fifteen points,
 * each with an X sample and a Y sample, plus a point count. The constructor binds each Dto
 * property to its register code through AddRegister from BaseDeviceManager. The Dto keeps the
 * points in two fixed arrays and exposes them in two ways: as named properties, which the register
 * expressions select, and as 1-based accessor methods for code that works point by point.
 * Registration either completes and sets IsInitiated, or clears the map and logs the error.
 */
using NLog;
using System;
using System.Linq.Expressions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Extensions;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.AirCalibration.Services
{
    /// <summary>
    /// Менеджер управления датчика для калибровки кусочно-линейной функции
    /// </summary>
    internal sealed class PieceWiseLinearCalibrationDeviceManager : BaseDeviceManager<PieceWiseLinearCalibrationDeviceManager.Dto>
    {
        #region Private Nested Types

        /// <summary>
        /// Data holder for one full calibration table. The named properties and the numbered
        /// accessors read and write the same two arrays, so a value set through SetPointValue(4,
        /// ...) is what InstanceSample_X04 and MeasureSample_Y04 return.
        /// </summary>
        internal sealed class Dto
        {
            /// <summary>
            /// Both arrays have exactly 15 slots, and index i holds point i + 1. The array
            /// references are readonly, so only the elements ever change, never the arrays
            /// themselves.
            /// </summary>
            private readonly double[] _instanceSample = new double[15];
            private readonly double[] _measureSample = new double[15];

            /// <summary>
            /// Number of points in use, kept as a separate register value. None of the accessors
            /// below consult it, so slots beyond the count can still be read and written.
            /// </summary>
            public ushort CountCalibrationPoints { get; set; }

            /// <summary>
            /// Each InstanceSample_Xnn property maps the two-digit point number nn to array index
            /// nn - 1, so X01 is index 0 and X15 is index 14. These are the members the register
            /// expressions in the constructor select.
            /// </summary>
            public double InstanceSample_X01
            {
                get => _instanceSample[0];
                set => _instanceSample[0] = value;
            }

            public double InstanceSample_X02
            {
                get => _instanceSample[1];
                set => _instanceSample[1] = value;
            }

            public double InstanceSample_X03
            {
                get => _instanceSample[2];
                set => _instanceSample[2] = value;
            }

            public double InstanceSample_X04
            {
                get => _instanceSample[3];
                set => _instanceSample[3] = value;
            }

            public double InstanceSample_X05
            {
                get => _instanceSample[4];
                set => _instanceSample[4] = value;
            }

            public double InstanceSample_X06
            {
                get => _instanceSample[5];
                set => _instanceSample[5] = value;
            }

            public double InstanceSample_X07
            {
                get => _instanceSample[6];
                set => _instanceSample[6] = value;
            }

            public double InstanceSample_X08
            {
                get => _instanceSample[7];
                set => _instanceSample[7] = value;
            }

            public double InstanceSample_X09
            {
                get => _instanceSample[8];
                set => _instanceSample[8] = value;
            }

            public double InstanceSample_X10
            {
                get => _instanceSample[9];
                set => _instanceSample[9] = value;
            }

            public double InstanceSample_X11
            {
                get => _instanceSample[10];
                set => _instanceSample[10] = value;
            }

            public double InstanceSample_X12
            {
                get => _instanceSample[11];
                set => _instanceSample[11] = value;
            }

            public double InstanceSample_X13
            {
                get => _instanceSample[12];
                set => _instanceSample[12] = value;
            }

            public double InstanceSample_X14
            {
                get => _instanceSample[13];
                set => _instanceSample[13] = value;
            }

            public double InstanceSample_X15
            {
                get => _instanceSample[14];
                set => _instanceSample[14] = value;
            }

            /// <summary>
            /// MeasureSample_Ynn properties use the same nn - 1 mapping onto the measured-sample
            /// array, so Y01 pairs with X01 and so on.
            /// </summary>
            public double MeasureSample_Y01
            {
                get => _measureSample[0];
                set => _measureSample[0] = value;
            }

            public double MeasureSample_Y02
            {
                get => _measureSample[1];
                set => _measureSample[1] = value;
            }

            public double MeasureSample_Y03
            {
                get => _measureSample[2];
                set => _measureSample[2] = value;
            }

            public double MeasureSample_Y04
            {
                get => _measureSample[3];
                set => _measureSample[3] = value;
            }

            public double MeasureSample_Y05
            {
                get => _measureSample[4];
                set => _measureSample[4] = value;
            }

            public double MeasureSample_Y06
            {
                get => _measureSample[5];
                set => _measureSample[5] = value;
            }

            public double MeasureSample_Y07
            {
                get => _measureSample[6];
                set => _measureSample[6] = value;
            }

            public double MeasureSample_Y08
            {
                get => _measureSample[7];
                set => _measureSample[7] = value;
            }

            public double MeasureSample_Y09
            {
                get => _measureSample[8];
                set => _measureSample[8] = value;
            }

            public double MeasureSample_Y10
            {
                get => _measureSample[9];
                set => _measureSample[9] = value;
            }

            public double MeasureSample_Y11
            {
                get => _measureSample[10];
                set => _measureSample[10] = value;
            }

            public double MeasureSample_Y12
            {
                get => _measureSample[11];
                set => _measureSample[11] = value;
            }

            public double MeasureSample_Y13
            {
                get => _measureSample[12];
                set => _measureSample[12] = value;
            }

            public double MeasureSample_Y14
            {
                get => _measureSample[13];
                set => _measureSample[13] = value;
            }

            public double MeasureSample_Y15
            {
                get => _measureSample[14];
                set => _measureSample[14] = value;
            }

            /// <summary>
            /// Writes both halves of one point at once. pointNumber is 1-based, so pointNumber 1
            /// fills slot 0 of each array. An out-of-range number throws before either array is
            /// touched, leaving the table unchanged.
            /// </summary>
            public void SetPointValue(int pointNumber, double instanceSampleX, double measureSampleY)
            {
                AssertRangeExceeded(pointNumber);
                _instanceSample[pointNumber - 1] = instanceSampleX;
                _measureSample[pointNumber - 1] = measureSampleY;
            }

            /// <summary>
            /// Returns the X value for a 1-based point number; for example, 15 reads index 14, the
            /// same slot as InstanceSample_X15.
            /// </summary>
            public double GetInstanceValue(int pointNumber)
            {
                AssertRangeExceeded(pointNumber);
                return _instanceSample[pointNumber - 1];
            }

            /// <summary>
            /// Returns the Y value for a 1-based point number, with the same range check as
            /// GetInstanceValue.
            /// </summary>
            public double GetMeasureValue(int pointNumber)
            {
                AssertRangeExceeded(pointNumber);
                return _measureSample[pointNumber - 1];
            }

            /// <summary>
            /// Guards every numbered accessor: valid point numbers are 1 to 15 inclusive, matching
            /// the array length. Without this check, 0 or 16 would surface as an
            /// IndexOutOfRangeException from the array instead.
            /// </summary>
            private void AssertRangeExceeded(int pointNumber)
            {
                if (pointNumber < 1 || pointNumber > 15)
                {
                    // The exception message is only the parameter name; the offending value is not
                    // included.
                    throw new ArgumentException(nameof(pointNumber));
                }
            }
        }

        #endregion Private Nested Types
        #region Constructors

        /// <summary>
        /// Registers 31 bindings: fifteen X samples and fifteen Y samples as double, then the point
        /// count as ushort. Each AddRegister call uses the same generic type as the property its
        /// expression selects.
        /// </summary>
        public PieceWiseLinearCalibrationDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            // An exception from any registration stops the rest of the sequence and jumps to the
            // catch below.
            try
            {
                // X sample registers for points 1 through 15, each bound to the Dto property with
                // the same number. The expression picks the property and the register code picks
                // the device register.
                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X01,
                    model => model.InstanceSample_X01);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X02,
                    model => model.InstanceSample_X02);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X03,
                    model => model.InstanceSample_X03);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X04,
                    model => model.InstanceSample_X04);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X05,
                    model => model.InstanceSample_X05);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X06,
                    model => model.InstanceSample_X06);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X07,
                    model => model.InstanceSample_X07);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X08,
                    model => model.InstanceSample_X08);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X09,
                    model => model.InstanceSample_X09);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X10,
                       model => model.InstanceSample_X10);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X11,
                model => model.InstanceSample_X11);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X12,
                model => model.InstanceSample_X12);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X13,
                model => model.InstanceSample_X13);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X14,
                model => model.InstanceSample_X14);

                AddRegister<double>(RegisterCodeEnum.Calibration_InstanceSample_X15,
                model => model.InstanceSample_X15);

                // Y sample registers follow in the same point order, each pairing its code with
                // the MeasureSample property of the same number.
                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y01,
                        model => model.MeasureSample_Y01);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y02,
                    model => model.MeasureSample_Y02);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y03,
                    model => model.MeasureSample_Y03);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y04,
                    model => model.MeasureSample_Y04);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y05,
                    model => model.MeasureSample_Y05);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y06,
                    model => model.MeasureSample_Y06);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y07,
                    model => model.MeasureSample_Y07);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y08,
                    model => model.MeasureSample_Y08);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y09,
                    model => model.MeasureSample_Y09);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y10,
                       model => model.MeasureSample_Y10);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y11,
                model => model.MeasureSample_Y11);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y12,
                model => model.MeasureSample_Y12);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y13,
                model => model.MeasureSample_Y13);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y14,
                model => model.MeasureSample_Y14);

                AddRegister<double>(RegisterCodeEnum.Calibration_MeasureSample_Y15,
                model => model.MeasureSample_Y15);

                // The point count is registered last, as a 16-bit unsigned value to match the
                // ushort property.
                AddRegister<ushort>(RegisterCodeEnum.Calibration_CountPoints,
                        model => model.CountCalibrationPoints);

                // Reached only when all 31 registrations have succeeded. If any one throws, this
                // assignment is skipped.
                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // Drops the registrations added before the failure so no partial map remains. The
                // exception is then logged instead of rethrown, so a registration error does not
                // propagate out of the constructor.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }
        #endregion
    }
}
