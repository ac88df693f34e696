namespace Telecom.Flowmeter.Design.BusyIndicators
{
    /// <summary>
    /// Indicator without progress: a title and, optionally, a cancel button.
    /// </summary>
    public class BusyIndicatorWait : BaseBusyIndicator
    {
    }
}
