/*
 * Defines default record limits for each history archive and log, plus a session activity value.
 * The properties are virtual with protected setters, so a derived parameter set can override
 * single values and inherit the rest.
 */
namespace Telecom.Flowmeter.Services.HistoryData
{
    public class BaseHistoryParameters : IHistoryParameters
    {
        public virtual int TimeSessionActivity { get; protected set; } = 10;

        public virtual int MaxRecordsOfMonthArchive { get; protected set; } = 24;

        public virtual int MaxRecordsOfTwoHourArchive { get; protected set; } = 26;

        public virtual int MaxRecordsOfShiftArchive { get; protected set; } = 27;

        public virtual int MaxRecordsOfChangeLog { get; protected set; } = 1024;

        public virtual int MaxRecordsOfEventLog { get; protected set; } = 4096;

        public virtual int MaxRecordsOfMinuteArchive { get; protected set; } = 1440;
        public virtual int MaxRecordsOfHourArchive { get; protected set; } = 960;
        public virtual int MaxRecordsOfDayArchive { get; protected set; } = 40;
        public virtual int MaxRecordsOfCustomArchive { get; protected set; } = 540;

        /// <summary>
        /// IHistoryParameters does not declare this limit, so it is reachable only through this
        /// class and its subclasses.
        /// </summary>
        public virtual int MaxRecordsOfConsistArchive { get; protected set; } = 100;
    }
}
