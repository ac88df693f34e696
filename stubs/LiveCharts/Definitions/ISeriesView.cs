// Stand-in for LiveCharts (not served): what the chart reads from a series.
namespace LiveCharts.Definitions.Series
{
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }
    }
}
