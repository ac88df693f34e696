/*
 * Input record for a second gas-property calculation that has no humidity inputs. It holds
 * pressure, temperature and eighteen component mole fractions, including Ar, CO, C2H4 and NH3,
 * which the other input records lack. SetValue fills fields by property name and applies the same
 * pressure and temperature conversions. MR_118_Out_Data_struct lays out the matching outputs.
 */
using System.Runtime.InteropServices;
namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure.Structure
{
    /// <summary>
    /// Field order is memory order, and every field is 4 bytes, so Pack = 4 adds no padding. The
    /// order differs from the other input records, so their layouts cannot stand in for one
    /// another.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct MR_118_In_Data_struct
    {
        public float p;                           // Pressure, bar
        public float T;                           // Temperature, K
        public float x_CH4;                       // 0 <=> 0.9947
        public float x_C2H6;                      // 0 <=> 0.001
        public float x_C3H8;                      // 0 <=> 0.0006
        public float x_n_C4H10;                   // 0 <=> 0.0006
        public float x_i_C4H10;                   // 0 <=> 0.0004
        public float x_N2;                        // 0 <=> 0.0028 
        public float x_CO2;                       // 0 <=> 0.0052
        public float x_n_C5H12;                   // 0 <= 0.0002
        public float x_i_C5H12;                   // 0 <= 0.00009
        public float x_C6H14;                     // 0 <= 0.0002
        public float x_H2;                        // 0 <= 0.0026
        public float x_O2;                        // 0 <= 0.002
        public float x_Ar;                        // 0 <= 0.002
        public float x_CO;                        // 0 <= 0.002
        public float x_C2H4;                      // 0 <= 0.0026
        public float x_NH3;                       // 0 <= 0.005
        public float x_He;                        // 0
        public float x_H2S;                       // 0
        /// <summary>
        /// This struct does not declare ISetValue, so callers invoke SetValue on it directly. Each
        /// of its 20 fields has one case. Names such as Humidity or FractionC7H16 match nothing and
        /// leave both the struct and the delegate untouched.
        /// </summary>
        public void SetValue(string propertyName, System.Func<float> valueF)
        {
            switch (propertyName)
            {
                case "FractionCH4":
                    x_CH4 = valueF();
                    break;
                case "FractionC2H6":
                    x_C2H6 = valueF();
                    break;
                case "FractionC3H8":
                    x_C3H8 = valueF();
                    break;
                case "FractionCO":
                    x_CO = valueF();
                    break;
                case "FractionCO2":
                    x_CO2 = valueF();
                    break;
                case "FractionC6H14":
                    x_C6H14 = valueF();
                    break;
                case "FractionH2":
                    x_H2 = valueF();
                    break;
                case "FractionH2S":
                    x_H2S = valueF();
                    break;
                case "FractionHe":
                    x_He = valueF();
                    break;
                case "FractionC4H10i":
                    x_i_C4H10 = valueF();
                    break;
                case "FractionC5H12i":
                    x_i_C5H12 = valueF();
                    break;
                case "FractionN2":
                    x_N2 = valueF();
                    break;
                case "FractionNH3":
                    x_NH3 = valueF();
                    break;
                case "FractionC4H10n":
                    x_n_C4H10 = valueF();
                    break;
                case "FractionC5H12n":
                    x_n_C5H12 = valueF();
                    break;
                case "FractionO2":
                    x_O2 = valueF();
                    break;
                case "FractionC2H4":
                    x_C2H4 = valueF();
                    break;
                case "FractionAr":
                    x_Ar = valueF();
                    break;
                case "Pressure":
                    // The incoming value is divided by 10, so 50 is stored as 5.
                    p = valueF() / 10;
                    break;
                case "Temperature":
                    // Converts Celsius to kelvin: -10 becomes 263.15.
                    T = valueF() + 273.15f;
                    break;
            }
        }
    }
}
