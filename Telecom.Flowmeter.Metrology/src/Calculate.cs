namespace Telecom.Flowmeter.Metrology
{
    using System;

    /// <summary>
    /// Расчеты скорости звука
    /// </summary>
    public static class Calculate
    {
        #region Поля и константы
        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A0 = 331.5024;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A1 = 0.603055;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A2 = -0.000528;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A3 = 51.471935;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A4 = 0.1495874;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A5 = -0.000782;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A6 = -1.82e-7;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A7 = 3.73e-8;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A8 = -2.93e-10;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A9 = -85.20931;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A10 = -0.228525;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A11 = 5.91e-5;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A12 = -2.835149;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A13 = -2.15e-13;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A14 = 29.179762;

        /// <summary>
        /// Константа для формулы скорости звука в газе
        /// </summary>
        private static readonly double A15 = 0.000486;

        /// <summary>
        /// Скорости звука в воде с шагом 1 градус
        /// </summary>
        private static readonly double[] THERMODYNAMIC_SPEED = new double[]
        {
            1402.39, 1407.37, 1412.23, 1416.99, 1421.63, 1426.17, 1430.60, 1434.92, 1439.14, 1443.26,
            1447.28, 1451.20, 1455.03, 1458.76, 1462.40, 1465.94, 1469.40, 1472.77, 1476.05, 1479.25,
            1482.36, 1485.39, 1488.33, 1491.20, 1493.99, 1496.70, 1499.34, 1501.90, 1504.39, 1506.80,
            1509.14, 1511.42, 1513.62, 1515.76, 1517.82, 1519.83, 1521.76, 1523.64, 1525.45, 1527.19,
            1528.88, 1530.51, 1532.07, 1533.58, 1535.03, 1536.42, 1537.76, 1539.04, 1540.27, 1541.44,
            1542.57, 1543.63, 1544.65, 1545.61, 1546.53, 1547.39, 1548.21, 1548.98, 1549.70, 1550.37,
            1551.00, 1551.58, 1552.11, 1552.60, 1553.04, 1553.44, 1553.80, 1554.11, 1554.39, 1554.61,
            1554.80, 1554.95, 1555.06, 1555.12, 1555.15, 1555.13, 1555.08, 1554.99, 1554.86, 1554.69,
            1554.49, 1554.25, 1553.97, 1553.65, 1553.30, 1552.91, 1552.49, 1552.04, 1551.55, 1551.02,
            1550.46, 1549.87, 1549.24, 1548.59, 1547.89, 1547.17, 1546.42, 1545.63, 1544.81, 1543.97,
            1543.09
        };
        #endregion

        #region Методы

        /// <summary>
        /// Расчет скорости звука в воде
        /// </summary>
        /// <param name="temperature">Температура</param>
        /// <returns>Скорость звука</returns>
        public static double SoundSpeedForWater(double temperature)
        {
            // Bounds are inclusive: both 0 and 100 are accepted. The table holds 101 entries, so
            // indexes 0 through 100 are all valid.
            if (temperature < 0 || temperature > 100)
            {
                throw new ArgumentOutOfRangeException("temperature", "Температура должна быть от 0 до 100 градусов цельсия.");
            }

            // The cast truncates toward zero. Because the input is already known to be
            // non-negative, this matches the floor.
            int intTemp = (int)temperature;

            // Whole-degree inputs must return here. Otherwise ceiling equals floor, and the
            // division below becomes 0/0.
            if (intTemp == temperature)
            {
                return THERMODYNAMIC_SPEED[intTemp];
            }

            int tempCeil = (int)Math.Ceiling(temperature);
            int tempFloor = (int)Math.Floor(temperature);

            // This is linear interpolation between neighbouring one-degree entries. For example,
            // at 20.5 °C the result is 1482.36 + (1485.39 − 1482.36) × 0.5 = 1483.875. The divisor
            // is always 1 at this point.
            return THERMODYNAMIC_SPEED[tempFloor] + (THERMODYNAMIC_SPEED[tempCeil] - THERMODYNAMIC_SPEED[tempFloor])
                / (tempCeil - tempFloor) * (temperature - tempFloor);
        }

        /// <summary>
        /// Расчет скорости звука для газа
        /// </summary>
        /// <param name="temperature">Температура в градусах цельсия</param>
        /// <param name="pressure">Давление в МПа</param>
        /// <param name="humidity">Влажность в процентах</param>
        /// <returns>Скорость звука в м/c</returns>
        public static double SoundSpeedForGas(double temperature, double pressure, double humidity)
        {
            // The gas formula is only accepted for 0–50 °C. The water table covers a wider range.
            if (temperature < 0 || temperature > 50)
            {
                throw new ArgumentOutOfRangeException("temperature", "Температура должна быть от 0 до 50 градусов цельсия.");
            }

            // Pressure is scaled by 1e5 before use. Every p term below, including the A6, A13 and
            // A15 terms and the enhancement factor, expects this scaled value.
            double p = pressure * 1e5;
            double h = humidity / 100.0;
            // The vapour pressure term is evaluated on absolute temperature, which is Celsius plus
            // 273.15.
            double pw0 = Math.Exp(1.2811805e-5 * Math.Pow(temperature + 273.15, 2) - 0.019509874 * (temperature + 273.15) + 34.04926034 - 6353.6311 / (temperature + 273.15));
            // The enhancement factor grows with both pressure and temperature. It multiplies the
            // vapour pressure.
            double f = 1.00062 + 3.14e-8 * p + 5.6E-7 * temperature;
            // Humidity is expected to arrive as a percentage and has already been converted to a
            // fraction. A zero pressure makes this division infinite or NaN, and no exception is
            // thrown.
            double xv = h * f * pw0 / p;
            // xc is chosen so that the main formula gives 331.45 at zero temperature and zero
            // humidity. It solves A14·xc² + A9·xc + (A0 + A6·p + A13·p² − 331.45) = 0.
            double al_D = Math.Sqrt(Math.Pow(A9, 2) + 4 * A14 * (331.45 - A0 - p * A6 - A13 * Math.Pow(p, 2)));
            // Of the two roots, the minus branch is taken.
            double xc = (-1 * A9 - al_D) / (2 * A14);

            // The full expression is quadratic in temperature, in xv, in p and in xc. It also has
            // one xv·p·xc cross term.
            return A0 + A1 * temperature + A2 * Math.Pow(temperature, 2) + (A3 + A4 * temperature + A5 * Math.Pow(temperature, 2)) * xv + (A6 + A7 * temperature + A8 * Math.Pow(temperature, 2)) * p + (A9 + A10 * temperature + A11 * Math.Pow(temperature, 2)) * xc + A12 * Math.Pow(xv, 2) + A13 * Math.Pow(p, 2) + A14 * Math.Pow(xc, 2) + A15 * xv * p * xc;
        }
        #endregion
    }
}
