/*
 * Backs a Prism dialog for setting up path sensors. OnDialogOpened reads the extended-range flag
 * and a path name from the dialog parameters, marks the dialog busy, and runs Init on a worker
 * thread. Init builds extended-range models for the first two paths of the first measuring point,
 * or ordinary models for all of its paths. It then selects the sensor whose path name matches the
 * passed name, or the first sensor if none matches. Accept saves the sensors in order and closes
 * with OK. Closing the dialog disposes the sensors and drops the service references.
 */
#region Usings

using System;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.PathDiagnostics.Models.ExtTempRange;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

#endregion

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    internal class SetupSensorsViewModel : BindableBase, IDialogAware, IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds the "SelectedPath" dialog parameter. It is used only to pick the sensor that is
        /// selected first.
        /// </summary>
        private string SelectedPath;
        private bool _IsExtendedRange;
        private IModbus _modbusService;
        private ISensorSetup _SelectedSensor;
        private ISensorSetup[] _Sensors;
        /// <summary>
        /// Starts true and is set to false only when Init fails. Nothing in this class sets it back
        /// to true.
        /// </summary>
        private bool _CanWrite = true;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _AcceptCommand;
        private INotificationService _notificationService;
        private bool _IsBusy;
        #endregion

        #region Constructors

        public SetupSensorsViewModel(IModbus modbusService, INotificationService notificationService)
        {
            _modbusService = modbusService;
            _notificationService = notificationService;
            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand = new DelegateCommand(AcceptExecute);
        }

        #endregion

        #region Methods

        private void Init()
        {
            try
            {
                if (IsExtendedRange is true)
                {
                    // Extended range covers at most two paths. Take(2) yields fewer sensors if the
                    // measuring point has fewer paths.
                    Sensors = _modbusService.DeviceProperties.MeasuringPoints.First().Paths
                                .Take(2).Select
                                (
                                    e => new ExtendedSensorSetupModel(_modbusService, e)
                                ).ToArray();
                }
                else
                {
                    Sensors = _modbusService.DeviceProperties.MeasuringPoints.First().Paths.Select
                                (
                                    e => new SensorSetupModel(_modbusService, e)
                                ).ToArray();
                }

                // Matching uses the exact path name. A null or unknown name matches nothing, so
                // the first sensor is chosen instead.
                var select = Sensors.FirstOrDefault(e => e.Path.Name == SelectedPath);
                // Sensors.First() throws when the measuring point has no paths. That case ends in
                // the catch below.
                SelectedSensor = select ?? Sensors.First();
                // Init runs on a worker thread, so these property-change notifications are raised
                // from that thread.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;

                // Any failure while loading ends here. IsBusy is cleared so the busy state does
                // not stay on, and CanWrite goes false. The error is shown to the user.
                CanWrite = false;

                _notificationService.ShowError(ex);
            }
        }

        public bool CanWrite { get => _CanWrite; private set => SetProperty(ref _CanWrite, value); }

        private void CancelExecute()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            try
            {
                // Sensors are saved one at a time. The first Save that throws stops the loop:
                // earlier sensors stay saved, later ones are not saved, and the dialog stays open.
                foreach (var item in Sensors)
                {
                    item.Save();
                }

                _notificationService.ShowSuccess(Resources.SavedSuccessfully);

                // The dialog closes with OK only after every Save has returned without an
                // exception.
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
            catch (FormatException ex)
            {
                _notificationService.ShowError(ex);
            }
            catch (Exception)
            {
                _notificationService.ShowError(Resources.DataSavedErrors);
            }
        }
        #endregion

        #region IDialogAware

        public string Title => Resources.SensorSetup;

        public DelegateCommand AcceptCommand { get => _AcceptCommand; private set => _AcceptCommand = value; }
        public DelegateCommand CancelCommand { get => _CancelCommand; private set => _CancelCommand = value; }

        public ISensorSetup SelectedSensor
        {
            get => _SelectedSensor;
            set => SetProperty(ref _SelectedSensor, value);
        }

        public bool IsExtendedRange
        {
            get => _IsExtendedRange;
            set => SetProperty(ref _IsExtendedRange, value);
        }

        public ISensorSetup[] Sensors
        {
            get => _Sensors;
            set => SetProperty(ref _Sensors, value);
        }

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Closing disposes the view model itself, so the instance cannot be reused after its
            // dialog closes.
            Dispose();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // IsExtendedRange must be set before Init starts, because Init reads it to choose the
            // model type.
            this.IsExtendedRange = parameters.GetValue<bool>("IsExtendedRange");
            this.SelectedPath = parameters.GetValue<string>("SelectedPath");
            this.IsBusy = true;

            // Init is not awaited. IsBusy stays true until Init finishes or fails.
            Task.Run(() => Init());
        }

        #endregion

        public void Dispose()
        {
            if (this.Sensors != null)
            {
                // Each sensor model is disposed before the array reference is cleared.
                foreach (var item in this.Sensors)
                {
                    item.Dispose();
                }
            }
            SelectedSensor = null;
            Sensors = null;

            // The services are released here, so this instance cannot load or save again after
            // disposal.
            _notificationService = null;
            _modbusService = null;
        }

        public bool IsBusy { get => _IsBusy; set => SetProperty(ref _IsBusy, value); }

    }
}
