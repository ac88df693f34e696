namespace Telecom.Flowmeter.Design.Enums
{
    /// <summary>
    /// How a mnemonic-scheme parameter is shown in the scheme's chart area.
    /// </summary>
    public enum ChartModeEnum
    {
        Free,
        MinToMax,
        ShowOnGraph,
        ShowInGrid
    }
}
