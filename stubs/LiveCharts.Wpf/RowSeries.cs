// Stand-in for LiveCharts.Wpf (not served): a row series; CartesianChart draws each of its values
// as a horizontal bar from zero, the first value in the bottom row.
namespace LiveCharts.Wpf
{
    public class RowSeries : LineSeries
    {
    }
}
