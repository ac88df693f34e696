using System;
using Telecom.Flowmeter.Metrology;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    public class MetrologyTests
    {
        [Fact]
        public void SoundSpeedForWater_InterpolatesBetweenWholeDegrees()
        {
            // 20 °C -> 1482.36, 21 °C -> 1485.39: halfway is 1483.875.
            Assert.Equal(1483.875, Calculate.SoundSpeedForWater(20.5), 6);
            Assert.Equal(1402.39, Calculate.SoundSpeedForWater(0));
            Assert.Equal(1543.09, Calculate.SoundSpeedForWater(100));
        }

        [Fact]
        public void SoundSpeedForGas_DryAirAtZeroDegreesIsTheReferenceSpeed()
        {
            // With t = 0 and h = 0 the formula reduces to A0 + A6·p + A13·p² + A9·xc + A14·xc²,
            // and xc is the root that makes this 331.45 for any pressure.
            Assert.Equal(331.45, Calculate.SoundSpeedForGas(0, 1.01325, 0), 6);
            Assert.Equal(331.45, Calculate.SoundSpeedForGas(0, 5, 0), 6);
            // Humid warm air is faster than the reference.
            Assert.InRange(Calculate.SoundSpeedForGas(20, 1.01325, 50), 343.0, 345.0);
        }

        [Fact]
        public void SoundSpeed_RefusesTemperaturesOutOfRange()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => Calculate.SoundSpeedForWater(-0.1));
            Assert.Throws<ArgumentOutOfRangeException>(() => Calculate.SoundSpeedForWater(100.1));
            Assert.Throws<ArgumentOutOfRangeException>(() => Calculate.SoundSpeedForGas(50.1, 1, 0));
        }
    }
}
