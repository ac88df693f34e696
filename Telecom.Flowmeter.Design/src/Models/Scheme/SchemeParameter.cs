using Prism.Mvvm;
using Telecom.Flowmeter.Design.Enums;

namespace Telecom.Flowmeter.Design.Models.Scheme
{
    /// <summary>
    /// A named value with its units on a mnemonic scheme; the view model refreshes Value on each
    /// device poll.
    /// </summary>
    public class SchemeParameter<T> : BindableBase
    {
        private string _Name;
        private T _Value;
        private string _Units;
        private ChartModeEnum _ChartMode;

        public string Name
        {
            get => _Name;
            set => SetProperty(ref _Name, value);
        }

        public T Value
        {
            get => _Value;
            set => SetProperty(ref _Value, value);
        }

        public string Units
        {
            get => _Units;
            set => SetProperty(ref _Units, value);
        }

        public ChartModeEnum ChartMode
        {
            get => _ChartMode;
            set => SetProperty(ref _ChartMode, value);
        }
    }
}
