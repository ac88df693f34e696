/*
 * Computes the speed of sound in water from temperature alone through the Metrology library; it
 * lists no gas components and uses the identifier 102.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Metrology;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal class WaterSpeedTestMethod : AbstractMethod
    {
        public WaterSpeedTestMethod()
            : base("SoSW")
        { }

        protected override void Init()
        {
            // Only the temperature wrapper is replaced, since it is the only input Calculate
            // reads.
            TemperatureConstW = new WrapperNumber<float>(20, 0, 50);
        }

        public override float Calculate()
        {
            return (float)Telecom.Flowmeter.Metrology.Calculate.SoundSpeedForWater(TemperatureConstW.Value);
        }

        protected override IEnumerable<ComponentModel> GetComponents()
        {
            return null;
        }

        protected override ushort GetId() => 102;
        


    }
}
