using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telecom.Flowmeter.Common.Extensions
{
    public static class ObservableCollectionExtension
    {
        /// <summary>
        /// Adds the items one by one, in order (archives (Modules.Archives) fill their record lists with it).
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
