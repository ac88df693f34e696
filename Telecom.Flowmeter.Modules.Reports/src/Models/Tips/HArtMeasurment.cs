namespace Telecom.Flowmeter.Modules.Reports.Models.Tips
{
    /// <summary>
    /// Measurement codes packed one per byte in the HartConfig register (PV, SV, TV, QV). Values
    /// start at 1, so 0 from a failed read matches none.
    /// </summary>
    public enum HArtMeasurment : uint
    {
        FlowRateOutputChannel = 1,
        FlowRateStandardVelocity = 2,
        FlowVelocity = 3,
        SoundVelocity = 4,
        MolarMass = 5,
        MassFlowRate = 6,
        DensityChannel = 7,
        DensityStandardCondition = 8,
        Temperature = 9,
        Pressure = 10,
        Switch_DI_0_synchr = 11,
    }
}
