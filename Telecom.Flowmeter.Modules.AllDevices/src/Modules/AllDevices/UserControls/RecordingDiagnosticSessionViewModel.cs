using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Telecom.Flowmeter.Modules.AllDevices.Properties;
using Telecom.Flowmeter.Services.DiagnosticSession;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Telecom.Flowmeter.Modules.AllDevices.UserControls
{
    /// <summary>
    /// The diagnostic session part of the device list: follows the device selected in the list,
    /// lists its diagnostic sessions, records one while the device is connected live, imports,
    /// exports and opens them for playback, and tells the list when a session was imported, so
    /// the list reloads.
    /// </summary>
    public class RecordingDiagnosticSessionViewModel : BindableBase
    {
        private DeviceWithStatusModel _Device;
        private List<DiagnosticSessionModel> _DiagnosticSessions;
        private DiagnosticSessionModel _SelectedDiagnosticSession;

        public RecordingDiagnosticSessionViewModel(IUnityContainer container)
        {
            Container = container;
            DiagnosticSessionService = container.Resolve<IDiagnosticSessionService>();
            ModbusService = container.Resolve<IModbus>();
            NotificationService = container.Resolve<INotificationService>();
            BusyIndicatorService = container.Resolve<IBusyIndicatorService>();
            DiagnosticSessionService.Changed += DiagnosticSessionService_Changed;
            RecordCommand = new DelegateCommand(RecordExecute,
                () => Device?.IsConnected == true && ModbusService.ConnectionType == ConnectionTypeEnum.OnLine);
            ImportCommand = new DelegateCommand(ImportExecute);
            ExportCommand = new DelegateCommand(ExportExecute);
            OpenCommand = new DelegateCommand(OpenExecute);
        }

        protected IUnityContainer Container { get; }

        private IDiagnosticSessionService DiagnosticSessionService { get; }

        private IModbus ModbusService { get; }

        private INotificationService NotificationService { get; }

        private IBusyIndicatorService BusyIndicatorService { get; }

        public event EventHandler SessionImported;

        public DelegateCommand RecordCommand { get; }

        public DelegateCommand ImportCommand { get; }

        public DelegateCommand ExportCommand { get; }

        public DelegateCommand OpenCommand { get; }

        public DeviceWithStatusModel Device
        {
            get => _Device;
            private set => SetProperty(ref _Device, value);
        }

        public List<DiagnosticSessionModel> DiagnosticSessions
        {
            get => _DiagnosticSessions;
            private set => SetProperty(ref _DiagnosticSessions, value);
        }

        public DiagnosticSessionModel SelectedDiagnosticSession
        {
            get => _SelectedDiagnosticSession;
            set => SetProperty(ref _SelectedDiagnosticSession, value);
        }

        /// <summary>
        /// The list calls this on every selection and after every connection change, so the
        /// sessions are read again and recording is offered only while the device is connected live.
        /// </summary>
        public void SetDevice(DeviceWithStatusModel device)
        {
            Device = device;
            DiagnosticSessions = device == null ? null : Container.Resolve<ISqliteAccessService>().DiagnosticSessions.GetAllByDeviceId(device.BaseDevice.Id);
            RecordCommand.RaiseCanExecuteChanged();
        }

        protected void OnSessionImported()
        {
            SessionImported?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The dialog gives name, description and duration; the indicator shows the recorded time
        /// and its cancel stops the recording.
        /// </summary>
        private void RecordExecute()
        {
            Container.Resolve<IDialogService>().ShowDialog("RecordTimeDiagnosticSessionView", null, dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                    return;
                var duration = dialogResult.Parameters.GetValue<TimeSpan>("duration");
                var begin = DateTime.Now.Ticks;
                var busyIndicator = BusyIndicatorService.Show(new BusyIndicatorProgress(begin, begin + duration.Ticks)
                {
                    Title = Resources.DiagnosticSessionRecording,
                    ShowProgress = true,
                    CancelCallback = DiagnosticSessionService.StopRecording
                });
                try
                {
                    DiagnosticSessionService.StartRecording(dialogResult.Parameters.GetValue<string>("name"),
                        dialogResult.Parameters.GetValue<string>("description"), duration, ticks => busyIndicator.Value = ticks);
                }
                catch (Exception ex)
                {
                    BusyIndicatorService.Hide();
                    NotificationService.ShowError(ex, true);
                }
            });
        }

        /// <summary>
        /// Progress is raised when a recording starts; any other result ends it, and the ended
        /// session is listed.
        /// </summary>
        private void DiagnosticSessionService_Changed(object sender, DiagnosticSessionResultEnum result)
        {
            if (result == DiagnosticSessionResultEnum.Progress)
                return;
            BusyIndicatorService.Hide();
            SetDevice(Device);
        }

        private void ImportExecute()
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            try
            {
                DiagnosticSessionService.ImportSession(Container.Resolve<ISettingsService>().CreateSession(), dialog);
                OnSessionImported();
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex, true);
            }
        }

        private void ExportExecute()
        {
            var dialog = new SaveFileDialog();
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            try
            {
                using (var output = dialog.OpenFile())
                {
                    DiagnosticSessionService.ExportSession(output, SelectedDiagnosticSession);
                }
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// Opening ends a live connection and waits for it, which must not block the UI thread;
        /// the program then connects off line to the session.
        /// </summary>
        private void OpenExecute()
        {
            Task.Run(() =>
            {
                try
                {
                    ModbusService.Broadcasting.OpenSession(DiagnosticSessionService.Open(SelectedDiagnosticSession));
                }
                catch (Exception ex)
                {
                    NotificationService.ShowError(ex, true);
                }
            });
        }
    }
}
