using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Design.Models.Scheme
{
    /// <summary>
    /// The chart area of a mnemonic scheme: the measurement performance and the parameters shown
    /// next to it.
    /// </summary>
    public class SchemeChart : BindableBase
    {
        private ChartPerformanceParameter _Performance;
        private ObservableCollection<SchemeParameter<double?>> _SchemeParameters;

        public ChartPerformanceParameter Performance
        {
            get => _Performance;
            set => SetProperty(ref _Performance, value);
        }

        public ObservableCollection<SchemeParameter<double?>> SchemeParameters
        {
            get => _SchemeParameters;
            set => SetProperty(ref _SchemeParameters, value);
        }
    }

    /// <summary>
    /// The device's performance register value, refreshed through SetValue on each poll.
    /// </summary>
    public class ChartPerformanceParameter : BindableBase
    {
        private double? _Value;

        public ChartPerformanceParameter(double? value)
        {
            _Value = value;
        }

        public double? Value
        {
            get => _Value;
            private set => SetProperty(ref _Value, value);
        }

        public void SetValue(double? value) => Value = value;
    }
}
