namespace Telecom.Flowmeter.Design.BusyIndicators
{
    /// <summary>
    /// Indicator with a progress bar from Minimum to Maximum. Callers pass counts, percents or
    /// clock ticks, so the bounds and the value are doubles.
    /// </summary>
    public class BusyIndicatorProgress : BaseBusyIndicator
    {
        private double _Minimum;
        private double _Maximum;
        private double _Value;
        private bool _ShowProgress;

        public BusyIndicatorProgress(double minimum, double maximum)
        {
            _Minimum = minimum;
            _Maximum = maximum;
            _Value = minimum;
        }

        public double Minimum
        {
            get => _Minimum;
            set
            {
                _Minimum = value;
                OnPropertyChanged(nameof(Minimum));
            }
        }

        public double Maximum
        {
            get => _Maximum;
            set
            {
                _Maximum = value;
                OnPropertyChanged(nameof(Maximum));
            }
        }

        public double Value
        {
            get => _Value;
            set
            {
                _Value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// False shows the indicator without its bar.
        /// </summary>
        public bool ShowProgress
        {
            get => _ShowProgress;
            set
            {
                _ShowProgress = value;
                OnPropertyChanged(nameof(ShowProgress));
            }
        }
    }
}
