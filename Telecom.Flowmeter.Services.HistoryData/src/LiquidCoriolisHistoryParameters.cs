/*
 * Keeps the base defaults except the two-hour archive limit: 2190 instead of 26.
 */
namespace Telecom.Flowmeter.Services.HistoryData
{
    public class LiquidCoriolisHistoryParameters : BaseHistoryParameters
    {
        public override int MaxRecordsOfTwoHourArchive { get; protected set; } = 2190;
    }
}
