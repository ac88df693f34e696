// Stand-in for LiveCharts (not served): mappers that tell the chart where a value object lies.
using System;
using LiveCharts.Defaults;

namespace LiveCharts.Configurations
{
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }

    /// <summary>Turns a value object into chart coordinates.</summary>
    internal interface IPointMapper
    {
        bool TryMap(object value, int index, out double x, out double y);
    }

    public class CartesianMapper<T> : IPointMapper
    {
        private Func<T, double> _x;
        private Func<T, double> _y;

        public CartesianMapper<T> X(Func<T, double> x)
        {
            _x = x;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> y)
        {
            _y = y;
            return this;
        }

        bool IPointMapper.TryMap(object value, int index, out double x, out double y)
        {
            x = y = double.NaN;
            if (!(value is T item))
                return false;

            // A side without a function falls back to the value's index.
            x = _x != null ? _x(item) : index;
            y = _y != null ? _y(item) : index;
            return true;
        }
    }

    /// <summary>The mapping used when the series collection names no mapper.</summary>
    internal static class DefaultMapper
    {
        public static void Map(object mapper, object value, int index, out double x, out double y)
        {
            if (mapper is IPointMapper custom && custom.TryMap(value, index, out x, out y))
                return;

            x = index;
            switch (value)
            {
                case ObservablePoint point:
                    x = point.X;
                    y = point.Y;
                    break;
                case ObservableValue observable:
                    y = observable.Value;
                    break;
                case IConvertible number when !(value is string):
                    y = number.ToDouble(null);
                    break;
                default:
                    y = double.NaN;
                    break;
            }
        }
    }
}
