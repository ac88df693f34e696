/*
 * Narrows event-message queries to rows whose FirmWareId equals this filter's value, then passes
 * them to the base step.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.BusinessAccess.Filters
{
    public class EventMessageFilter : BaseFilter<EventMessageEntity>
    {
        /// <summary>
        /// Defaults to 0 when never set, so an unset filter matches only rows with FirmWareId 0.
        /// </summary>
        public int FirmWareId { get; set; }

        protected override IQueryable<EventMessageEntity> ExecuteFilter(IQueryable<EventMessageEntity> data)
        {
            return base.ExecuteFilter(data.Where(_ => _.FirmWareId == FirmWareId));
        }
    }
}
