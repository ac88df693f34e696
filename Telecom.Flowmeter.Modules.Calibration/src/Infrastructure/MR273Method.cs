/*
 * Collects fourteen gas component fractions together with pressure, temperature and the humidity
 * inputs, including the selected humidity type. It hands them to the native MR273_Calculate
 * routine of the library that matches the process bitness and returns the u field of the result.
 * The component list equals MR113Method's without He and H2, and GetId returns 5.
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
    internal class MR273Method : AbstractMethod
    {
        /// <summary>
        /// Without an EntryPoint the export name is taken from the method name; the 64-bit
        /// declaration below names the same export explicitly.
        /// </summary>
        [DllImport("VoScalc_v2_x32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern MR_273_Out_Data_struct MR273_Calculate(MR_273_In_Data_struct inData);

        [DllImport("VoScalc_v2_x64.dll", EntryPoint = "MR273_Calculate", CallingConvention = CallingConvention.Cdecl)]
        public static extern MR_273_Out_Data_struct MR273_Calculate_x64(MR_273_In_Data_struct inData);


        public MR273Method()
            : base("Gost6")
        { }

        public override float Calculate()
        {
            var inData = new MR_273_In_Data_struct();

            // Each fraction is set under its component's Res key, so the unordered parallel pass
            // still routes every value to its own input.
            Parallel.ForEach(ComponentItems, @_ => inData.SetValue(@_.Res, () => @_.Fraction));
            
            inData.SetValue("Pressure", () => PressureConstW.Value);
            inData.SetValue("HumidityP", () => HumidityPW.Value);
            inData.SetValue("Temperature", () => TemperatureConstW.Value);
            inData.SetValue("HumidityT", () => HumidityTW.Value);
            inData.SetValue("Humidity", () => HumidityW.Value);
            // HumidityTypeSelected is passed alongside the three humidity values, so the native
            // routine receives both the humidity readings and which kind they are.
            inData.SetValue("HumidityType", () => HumidityTypeSelected);
            // Picks the declaration whose library bitness matches the process, since a process
            // cannot load a library of the other bitness.
            return Environment.Is64BitProcess
                ? MR273_Calculate_x64(inData).u
                : MR273_Calculate(inData).u;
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
                new ComponentModel("FractionCO2", "CO2", FractionChanged),
                new ComponentModel("FractionH2S", "H2S", FractionChanged)
            };
        }

        protected override ushort GetId() => 5;


    }

}
