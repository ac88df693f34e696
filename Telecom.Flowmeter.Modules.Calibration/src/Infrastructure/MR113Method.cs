/*
 * Builds an input struct for a native calculation routine from the component fractions and the
 * pressure, temperature and humidity wrappers inherited from AbstractMethod. It then calls the
 * routine in the 32-bit or 64-bit library that matches the running process and returns the u field
 * of the result. GetComponents supplies sixteen components, and GetId gives this method the number
 * 3.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure.Structure;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal class MR113Method : AbstractMethod
    {
        /// <summary>
        /// Without an EntryPoint, the export looked up is the method name itself. The struct is
        /// passed and returned by value under the cdecl convention.
        /// </summary>
        [DllImport("VoScalc_v2_x32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern MR_113_Out_Data_struct MR113_Calculate(MR_113_In_Data_struct inData);

        /// <summary>
        /// This binds the same export in the 64-bit library. The EntryPoint lets the managed name
        /// differ, so both declarations can sit in one class.
        /// </summary>
        [DllImport("VoScalc_v2_x64.dll", EntryPoint = "MR113_Calculate", CallingConvention = CallingConvention.Cdecl)]
        public static extern MR_113_Out_Data_struct MR113_Calculate_x64(MR_113_In_Data_struct inData);

        public MR113Method()
            : base("Gost4")
        { }


        public override float Calculate()
        {
            var inData = new MR_113_In_Data_struct();

            // Each component passes its Res key and a getter for its Fraction. Because every value
            // goes in by name, the order in which Parallel.ForEach visits the components does not
            // decide which input receives it.
            Parallel.ForEach(ComponentItems, @_ => inData.SetValue(@_.Res, () => @_.Fraction));

            inData.SetValue("Pressure", () => PressureConstW.Value);
            inData.SetValue("HumidityP", () => HumidityPW.Value);
            inData.SetValue("Temperature", () => TemperatureConstW.Value);
            inData.SetValue("HumidityT", () => HumidityTW.Value);
            inData.SetValue("Humidity", () => HumidityW.Value);
            inData.SetValue("HumidityType", () => HumidityTypeSelected);

            // A process can only load a native library of its own bitness, so this check picks the
            // matching declaration; calling the other one fails when the library is loaded.
            return Environment.Is64BitProcess
                ? MR113_Calculate_x64(inData).u
                : MR113_Calculate(inData).u;
        }

        protected override IEnumerable<ComponentModel> GetComponents()
        {
            return new[]
            {
                new ComponentModel("FractionCH4", "CH4", FractionChanged),
                new ComponentModel("FractionC2H6", "C2H6", FractionChanged),
                new ComponentModel("FractionC3H8", "C3H8", FractionChanged),
                new ComponentModel("FractionC4H10i", "C4H10i", FractionChanged),
                new ComponentModel("FractionC4H10n", "C4H10n", FractionChanged),
                new ComponentModel("FractionC5H12i", "C5H12i", FractionChanged),
                new ComponentModel("FractionC5H12n", "C5H12n", FractionChanged),
                new ComponentModel("FractionC6H14", "C6H14", FractionChanged),
                new ComponentModel("FractionC7H16", "C7H16", FractionChanged),
                new ComponentModel("FractionC8H18", "C8H18", FractionChanged),
                new ComponentModel("FractionO2", "O2", FractionChanged),
                new ComponentModel("FractionN2", "N2", FractionChanged),
                new ComponentModel("FractionHe", "He", FractionChanged),
                new ComponentModel("FractionH2", "H2", FractionChanged),
                new ComponentModel("FractionCO2", "CO2", FractionChanged),
                new ComponentModel("FractionH2S", "H2S", FractionChanged)

            };
        }

        protected override ushort GetId() => 3;


    }
}
