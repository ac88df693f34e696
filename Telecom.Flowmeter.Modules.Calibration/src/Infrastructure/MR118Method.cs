/*
 * Fills an input struct with gas component fractions plus pressure and temperature only, then
 * passes it to the native MR118_Calculate routine in the library matching the process bitness. It
 * returns the u field of the output. Unlike the humidity-aware methods beside it, no humidity
 * values are set here. GetComponents lists eighteen components, among them Ar, CO, C2H4 and NH3,
 * and GetId returns 4.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure.Structure;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal class MR118Method : AbstractMethod
    {
        [DllImport("VoScalc_v2_x32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern MR_118_Out_Data_struct MR118_Calculate(MR_118_In_Data_struct inData);

        /// <summary>
        /// This binds the same export name in the 64-bit library. Calculate chooses between the two
        /// declarations at run time through Environment.Is64BitProcess.
        /// </summary>
        [DllImport("VoScalc_v2_x64.dll", EntryPoint = "MR118_Calculate", CallingConvention = CallingConvention.Cdecl)]
        public static extern MR_118_Out_Data_struct MR118_Calculate_x64(MR_118_In_Data_struct inData);

        public MR118Method()
            : base("Gost7")
        { }


        public override float Calculate()
        {
            var inData = new MR_118_In_Data_struct();
            // Every item in ComponentItems hands over its Fraction under its Res key, as a getter
            // rather than a value read here.
            Parallel.ForEach(ComponentItems, @_ => inData.SetValue(@_.Res, () => @_.Fraction));

            inData.SetValue("Pressure", () => PressureConstW.Value);
            inData.SetValue("Temperature", () => TemperatureConstW.Value);

            return Environment.Is64BitProcess
                ? MR118_Calculate_x64(inData).u
                : MR118_Calculate(inData).u;
        }

        /// <summary>
        /// The order differs from the other MR methods, which is harmless because Calculate sets
        /// each fraction by key rather than by position.
        /// </summary>
        protected override IEnumerable<ComponentModel> GetComponents()
        {
            return new[]
            {
                new ComponentModel("FractionCH4", "CH4", FractionChanged),
                new ComponentModel("FractionC2H6", "C2H6", FractionChanged),
                new ComponentModel("FractionC3H8", "C3H8", FractionChanged),
                new ComponentModel("FractionC4H10n", "C4H10n", FractionChanged),
                new ComponentModel("FractionC4H10i", "C4H10i", FractionChanged),
                new ComponentModel("FractionN2", "N2", FractionChanged),
                new ComponentModel("FractionCO2", "CO2", FractionChanged),
                new ComponentModel("FractionC5H12n", "C5H12n", FractionChanged),
                new ComponentModel("FractionC5H12i", "C5H12i", FractionChanged),
                new ComponentModel("FractionC6H14", "C6H14", FractionChanged),
                new ComponentModel("FractionH2", "H2", FractionChanged),
                new ComponentModel("FractionO2", "O2", FractionChanged),
                new ComponentModel("FractionAr", "Ar", FractionChanged),
                new ComponentModel("FractionCO", "CO", FractionChanged),
                new ComponentModel("FractionC2H4", "C2H4", FractionChanged),
                new ComponentModel("FractionNH3", "NH3", FractionChanged),
                new ComponentModel("FractionHe", "He", FractionChanged),
                new ComponentModel("FractionH2S", "H2S", FractionChanged)
            };
        }

        protected override ushort GetId() => 4;


    }
}
