namespace Telecom.Flowmeter.Design.BusyIndicators
{
    /// <summary>
    /// Shows one busy indicator over the shell at a time; callers keep the returned instance to
    /// update its progress.
    /// </summary>
    public interface IBusyIndicatorService
    {
        /// <summary>
        /// Shows the indicator in place of any shown before and returns the same instance.
        /// </summary>
        T Show<T>(T busyIndicator) where T : IBusyIndicator;

        /// <summary>
        /// Takes away whatever indicator is shown.
        /// </summary>
        void Hide();
    }
}
