namespace Telecom.Flowmeter.Modules.Reports.Models.Tips
{
    /// <summary>
    /// Board variants read from the BoardVersion register. Values start at 1, so 0 from a failed
    /// read matches none.
    /// </summary>
    public enum BoardVersionEnum
    {
        OilGas = 1,
        Ultrasonic = 2,
        AdvWater = 3,
        LiquidDistillery = 4,
        GasStation = 5,
    }
}
