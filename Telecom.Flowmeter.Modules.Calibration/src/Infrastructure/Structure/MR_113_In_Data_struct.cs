/*
 * Input record for a gas-property calculation: pressure, temperature, sixteen component mole
 * fractions and four humidity settings. SetValue fills the record field by field, keyed by
 * property name. It converts pressure and temperature on entry and stores every other value
 * unchanged. MR_113_Out_Data_struct lays out the matching output values.
 */
using Telecom.Flowmeter.Modules.Calibration.Extension;
using System.Runtime.InteropServices;
namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure.Structure
{
    /// <summary>
    /// Sequential layout with Pack = 4 makes field order the memory order. Every field is 4 bytes,
    /// so no padding is added, and reordering or inserting a field shifts every field after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct MR_113_In_Data_struct : ISetValue
    {
        public float p;                               // Pressure, bar
        public float T;                               // Temperature, K
        public float x_CH4;                           // 0.7774 <=> 0.9921
        public float x_C2H6;                          // 0.0078 <=> 0.0759
        public float x_C3H8;                          // 0 <=> 0.0114
        public float x_i_C4H10;                       // 0 <=> 0.0026
        public float x_n_C4H10;                       // 0 <=> 0.0035
        public float x_i_C5H12;                       // 0 <=> 0.0012
        public float x_n_C5H12;                       // 0 <=> 0.0013
        public float x_C6H14;                         // 0 <=> 0.0011
        public float x_C7H16;                         // 0 <=> 0.0001
        public float x_C8H18;                         // 0 <=> 0.0001
        public float x_O2;                            // 0 <=> 0.0028
        public float x_N2;                            // 0 <=> 0.0213
        public float x_He;                            // 0 
        public float x_H2;                            // 0 <=> 0.0005
        public float x_CO2;                           // 0 <=> 0.0028
        public float x_H2S;                           // 0
        public float wet;                             // Расчетное значение влажности. Как зависит от выбранного типа увлажнения.
        public int wet_type;                          // Тип увлажнения: 0 - absolute, 1 - relative, 2 - molar; 
        public float p_wet;                           // Давление для ввода значения влажности по типу 0 - absolute, 1 - relative, Па; 
        public float T_wet;                           // Температура для ввода значения влажности по типу 0 - absolute, 1 - relative, К; 
        /// <summary>
        /// Each of the 22 fields has exactly one case. valueF runs only when a name matches, so
        /// unknown names neither change the struct nor invoke the delegate. Because this is a
        /// struct, a call made through an ISetValue reference mutates a boxed copy, not the
        /// original variable.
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
                case "FractionC6H14":
                    x_C6H14 = valueF();
                    break;
                case "FractionC7H16":
                    x_C7H16 = valueF();
                    break;
                case "FractionC8H18":
                    x_C8H18 = valueF();
                    break;
                case "FractionCO2":
                    x_CO2 = valueF();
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
                case "FractionC4H10n":
                    x_n_C4H10 = valueF();
                    break;
                case "FractionC5H12n":
                    x_n_C5H12 = valueF();
                    break;
                case "FractionO2":
                    x_O2 = valueF();
                    break;
                case "Pressure":
                    // The incoming value is divided by 10 before storage, so 50 is stored as 5.
                    p = valueF() / 10;
                    break;
                case "Temperature":
                    // Converts Celsius to kelvin to match the K unit of T: 20 becomes 293.15.
                    T = valueF() + 273.15f;
                    break;
                case "HumidityP":
                    // p_wet and T_wet are stored as given, without the /10 or +273.15 applied to
                    // Pressure and Temperature.
                    p_wet = valueF();
                    break;
                case "HumidityT":
                    T_wet = valueF();
                    break;
                case "HumidityType":
                    // The cast truncates toward zero: 1.0 gives 1 (relative) and 2.7 gives 2.
                    // HumidityTypeEnum values passed as floats come back exactly.
                    wet_type = (int)valueF();
                    break;
                case "Humidity":
                    // Stored unchanged. How it is read depends on wet_type, which the HumidityType
                    // case sets.
                    wet = valueF();
                    break;
            }
        }
    }
}
