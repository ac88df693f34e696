namespace Telecom.Flowmeter.Modules.Reports.Models.Tips
{
    /// <summary>
    /// Digital output modes. Values start at 1, so 0 from a failed read matches none.
    /// </summary>
    public enum DigitalOutputEnum
    {
        Discretе = 1,
        ImpulseDependent = 2,
        ImpulseIndependent = 3,
    }
}
