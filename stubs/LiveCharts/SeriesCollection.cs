// Stand-in for LiveCharts (not served): the series of a chart, with an optional mapper that turns
// custom value objects into chart coordinates.
using System.Collections.ObjectModel;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public SeriesCollection()
        {
        }

        /// <param name="configuration">A mapper such as Mappers.Xy&lt;T&gt;().X(...).Y(...).</param>
        public SeriesCollection(object configuration)
        {
            Configuration = configuration;
        }

        internal object Configuration { get; }
    }
}
