/*
 * Read-only view of the session activity value and the per-archive and per-log record limits.
 * BaseHistoryParameters implements it; its consist archive limit is not exposed here.
 */
namespace Telecom.Flowmeter.Services.HistoryData
{
    public interface IHistoryParameters
    {
        int TimeSessionActivity { get; }

        int MaxRecordsOfChangeLog { get; }

        int MaxRecordsOfMonthArchive { get; }

        int MaxRecordsOfTwoHourArchive { get; }
        
        int MaxRecordsOfShiftArchive { get; }

        int MaxRecordsOfEventLog { get; }
        
        int MaxRecordsOfMinuteArchive { get; }
        int MaxRecordsOfHourArchive { get; }
        int MaxRecordsOfDayArchive { get; }
        int MaxRecordsOfCustomArchive { get; }
    }
}
