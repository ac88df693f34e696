/*
 * Narrows register queries by an optional system flag and an optional path number; each condition
 * is skipped when its property is null.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.BusinessAccess.Filters
{
    public class RegisterFilter : BaseFilter<RegisterEntity>
    {
        public bool? IsSystem { get; set; }
        public int? NumberPath { get; set; }

        protected override IQueryable<RegisterEntity> ExecuteFilter(IQueryable<RegisterEntity> data)
        {
            var result = data;
            if (IsSystem.HasValue)
            {
                result = result.Where(_ => _.IsSystem == IsSystem);
            }

            if (NumberPath.HasValue)
            {

                // This loads the rows into memory, so the check below runs in C#. A row is kept
                // when its prefix is null, starts with "Mp", or has a number from its fourth
                // character on that is at most NumberPath. For example, "Abc5" is kept when
                // NumberPath is 5 and dropped when it is 4. int.Parse throws if those characters
                // are not digits.
                result = result.ToList().Where(a=>
                    a.RegisterCodePrefix == null ||
                    a.RegisterCodePrefix.StartsWith("Mp") ||
                    int.Parse(a.RegisterCodePrefix.Substring(3)) <= NumberPath.Value).AsQueryable();
            }

            return base.ExecuteFilter(result);
        }
    }
}
