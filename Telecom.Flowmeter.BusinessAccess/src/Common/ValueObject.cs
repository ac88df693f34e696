/*
 * Gives derived models value equality. Equals, GetHashCode and both operators work on the ordered
 * sequence that GetEqualityComponents returns, so component order matters and must be the same for
 * equality and hashing.
 */
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Common
{
    /// <summary>
    /// Объект-значение: равенство по компонентам, которые возвращает GetEqualityComponents.
    /// </summary>
    public abstract class ValueObject<T> : BaseModel where T : ValueObject<T>
    {
        protected abstract IEnumerable<object> GetEqualityComponents();

        public override bool Equals(object obj)
        {
            var other = obj as T;
            // A null, an object that is not a T, or a different runtime subclass is never equal.
            if (ReferenceEquals(other, null) || other.GetType() != GetType())
                return false;
            return GetEqualityComponents().SequenceEqual(other.GetEqualityComponents());
        }

        public override int GetHashCode()
        {
            // Starts at 1, then for each component takes current*23 plus its hash, with 0 for
            // null. Components (hash 5, null) give 1*23+5=28, then 28*23+0=644.
            return GetEqualityComponents()
                .Aggregate(1, (current, obj) => current * 23 + (obj?.GetHashCode() ?? 0));
        }

        public static bool operator ==(ValueObject<T> a, ValueObject<T> b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.Equals(b);
        }

        public static bool operator !=(ValueObject<T> a, ValueObject<T> b)
        {
            return !(a == b);
        }
    }
}
