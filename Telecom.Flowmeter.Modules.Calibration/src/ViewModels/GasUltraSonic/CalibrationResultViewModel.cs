/*
 * Holds the state for a calibration result panel: a bindable list of path-crossing models, a
 * visibility flag, and an accept command that runs the action the caller passes in. Dispose hides
 * the panel and empties and drops the list.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;
using Telecom.Flowmeter.Services.Modbus;
using Unity;


namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.GasUltraSonic
{
    internal class CalibrationResultViewModel : BindableBase, IDisposable
    {
        private ObservableCollection<PathCrossingModel> _Results;
        private Visibility _IsVisible = Visibility.Collapsed;

        private readonly IModbus _modbusService;

        public DelegateCommand AcceptCommand { get; private set; }

        /// <summary>
        /// The accept action comes from the creator, so what accepting does is decided outside this
        /// class.
        /// </summary>
        public CalibrationResultViewModel(IUnityContainer container, Action acceptExecute)
        {
            _modbusService = container.Resolve<IModbus>();

            AcceptCommand = new DelegateCommand(acceptExecute);
            Results = new ObservableCollection<PathCrossingModel>();
        }

        public Visibility IsVisible
        {
            get => _IsVisible;
            set => SetProperty(ref _IsVisible, value);
        }

        public ObservableCollection<PathCrossingModel> Results
        {
            get => _Results;
            set => SetProperty(ref _Results, value);
        }

        /// <summary>
        /// After Dispose, Results is null, so any later use of Results must check for null first.
        /// </summary>
        public void Dispose()
        {
            IsVisible = Visibility.Collapsed;
            Results.Clear();
            Results = null;
        }
    }
}
