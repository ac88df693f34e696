/*
 * Computes the speed of sound in air from temperature, pressure and humidity through the Metrology
 * library, with no gas components and the identifier 101.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Metrology;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal class SoundSpeedAirMethod : AbstractMethod
    {
        public SoundSpeedAirMethod()
            : base("SoSA")
        { }

        /// <summary>
        /// Replaces the base wrappers for the three inputs Calculate reads with wrappers built from
        /// this method's own numbers.
        /// </summary>
        protected override void Init()
        {
            HumidityW = new WrapperNumber<float>(30, 0, 100);
            TemperatureConstW = new WrapperNumber<float>(20, 0, 50);
            PressureConstW = new WrapperNumber<float>(1.01325f, 0, 16);
        }

        public override float Calculate()
        {
            return (float)Telecom.Flowmeter.Metrology.Calculate.SoundSpeedForGas(TemperatureConstW.Value, PressureConstW.Value, HumidityW.Value);
        }

        protected override IEnumerable<ComponentModel> GetComponents()
        {
            // There is no component list for this method; the value is null, not empty.
            return null;
        }

        protected override ushort GetId() => 101;
        


    }
}
