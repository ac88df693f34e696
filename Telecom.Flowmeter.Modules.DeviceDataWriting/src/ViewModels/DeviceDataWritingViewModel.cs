/*
 * Shows the device-data writing tasks stored for the currently connected device, and lets the user
 * create, repeat, delete, stop, cancel and export them to Excel. The list is rebuilt from the
 * SQLite store on a pool thread, both at construction and whenever the writing service raises
 * TaskChanged. That event is marshalled onto the dispatcher, and Dispose removes the subscription.
 * Row selection is reduced to the ids of deletable tasks, which enables the delete command. Export
 * streams into a user-chosen file while a cancellable progress indicator is shown.
 */
using Microsoft.Win32;
using NLog;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Managers;
using Telecom.Flowmeter.Common.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.DeviceDataWriting.Models;
using Telecom.Flowmeter.Services.DeviceDataWriting;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceDataWriting.ViewModels
{
    internal class DeviceDataWritingViewModel : Common.ViewModels.UnloadableViewModel
    {
        private DateTime _created;
        private IDeviceDataWritingService _deviceDataWritingService;
        private IDialogService _dialogService;
        private ObservableCollection<DeviceDataWritingTaskModel> _DeviceDataWritingTasks;
        /// <summary>
        /// Database ids of selected rows whose CanDeleted is Visible; null before any selection and
        /// after a successful delete.
        /// </summary>
        private int[] _SelectedItems;
        public DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel> AgainCommand { get; private set; }
        public DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel> CancelCommand { get; private set; }
        public DelegateCommand CreateNewTaskCommand { get; private set; }
        public DelegateCommand DeleteTasksCommand { get; private set; }
        public ObservableCollection<DeviceDataWritingTaskModel> DeviceDataWritingTasks
        {
            get => _DeviceDataWritingTasks;
            set => SetProperty(ref _DeviceDataWritingTasks, value);
        }
        public DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel> ExportToExcelCommand { get; private set; }
        public DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel> StopCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand<IList<object>> SelectionChangedCommand { get; private set; }
        /// <summary>
        /// The setter re-evaluates DeleteTasksCommand so the delete button follows the selection;
        /// it raises no property-change notification of its own.
        /// </summary>
        private int[] SelectedItems
        {
            get => _SelectedItems;
            set
            {
                _SelectedItems = value;
                DeleteTasksCommand.RaiseCanExecuteChanged();
            }
        }

        public DeviceDataWritingViewModel(IUnityContainer container, IDeviceDataWritingService deviceDataWritingService, IDialogService dialogService) : base(container, Properties.Resources.WriteRegisters)
        {
            _dialogService = dialogService;
            _deviceDataWritingService = deviceDataWritingService;
            _deviceDataWritingService.TaskChanged += WritingRegistersService_TaskChanged;

            CreateNewTaskCommand = new DelegateCommand(CreateNewTaskExecute);
            UpdateCommand = new DelegateCommand(UpdateExecute);

            // Example: three rows selected, two of them deletable with ids 4 and 9, gives
            // SelectedItems = [4, 9] and enables Delete; every item is cast to
            // DeviceDataWritingTaskModel, so any other item type throws.
            SelectionChangedCommand = new DelegateCommand<IList<object>>(e =>
            {
                SelectedItems = e.Where(m => ((DeviceDataWritingTaskModel)m).CanDeleted == Visibility.Visible).Select(m => ((DeviceDataWritingTaskModel)m).BaseModel.Id).ToArray();
            });

            // Enabled only when at least one deletable row is selected; a null or empty selection
            // disables it.
            DeleteTasksCommand = new DelegateCommand(DeleteTasksExecute, () => SelectedItems != null && SelectedItems.Count() > 0);
            CancelCommand = new DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel>(CancelExecute);
            StopCommand = new DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel>(StopExecute);
            ExportToExcelCommand = new DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel>(ExportToExcelExecute);
            AgainCommand = new DelegateCommand<BusinessAccess.Models.DeviceDataWritingTaskModel>(AgainExecute);

            // Fire-and-forget: the constructor returns before the list is loaded, so
            // DeviceDataWritingTasks is null until the load finishes.
            RefreshDeviceDataWritingTasks();
            _created = DateTime.Now;
        }

        /// <summary>
        /// Replaces the whole collection rather than editing it, so the property setter notifies
        /// the view once; tasks are filtered by the id of ModbusService.ConnectedDevice.Device.
        /// </summary>
        private async void RefreshDeviceDataWritingTasks()
        {
            try
            {
                IsBusy = true;
                await Task.Run(() =>
                {
                    DeviceDataWritingTasks = new ObservableCollection<DeviceDataWritingTaskModel>(SqliteAccessService.DeviceDataWritingTasks.GetAll(ModbusService.ConnectedDevice.Device.Id).Select(e => new DeviceDataWritingTaskModel(e)));
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the same dialog used for creation, prefilled with an existing task; on OK, the
        /// task the dialog returns is stored through Add, and this callback itself does not reload
        /// the list.
        /// </summary>
        private void AgainExecute(BusinessAccess.Models.DeviceDataWritingTaskModel model)
        {
            var paramaters = new DialogParameters();
            paramaters.Add("deviceDataWritingTask", model);

            _dialogService.ShowDialog("CreateNewTaskView", paramaters, async dialogResult =>
            {
                // Any result other than OK, such as Cancel or closing the dialog, stores nothing.
                if (dialogResult.Result != ButtonResult.OK)
                    return;

                try
                {
                    IsBusy = true;
                    await Task.Run(() =>
                    {
                        // The key "deviceDataWritingTask" must match the one under which the
                        // dialog returns its result.
                        var task = dialogResult.Parameters.GetValue<BusinessAccess.Models.DeviceDataWritingTaskModel>("deviceDataWritingTask");
                        SqliteAccessService.DeviceDataWritingTasks.Add(task);
                    });
                }
                catch (Exception e)
                {
                    // Storage failures surface as an error notification with the exception
                    // message; IsBusy is still reset in finally.
                    NotificationService.ShowError(e.Message, true);
                }
                finally
                {
                    IsBusy = false;
                }

            });
        }

        private async void DeleteTasksExecute()
        {
            // Confirmation runs before IsBusy is set, so declining does no work at all.
            if (MessageBox.Show(Properties.Resources.DeleteSelectedTasks, Properties.Resources.Deletion, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    IsBusy = true;
                    await Task.Run(() =>
                    {
                        // On success the list is reloaded and the selection cleared, which
                        // disables Delete again through the SelectedItems setter; on failure the
                        // selection is kept.
                        if (SqliteAccessService.DeviceDataWritingTasks.Delete(SelectedItems.ToArray()))
                        {
                            UpdateExecute();
                            SelectedItems = null;
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.DeletingTasksError, Properties.Resources.Deletion, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    });
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Confirms first, then passes only the task id to the service; this method does not reload
        /// the list itself.
        /// </summary>
        private void StopExecute(BusinessAccess.Models.DeviceDataWritingTaskModel model)
        {
            if (MessageBox.Show(Properties.Resources.StopTaskRunning, Properties.Resources.Stop, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _deviceDataWritingService.StopTask(model.Id);
            }
        }


        /// <summary>
        /// Same pattern as StopExecute but calls CancelTask.
        /// </summary>
        private void CancelExecute(BusinessAccess.Models.DeviceDataWritingTaskModel model)
        {
            if (MessageBox.Show(Properties.Resources.CancelTask, Properties.Resources.Cancel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _deviceDataWritingService.CancelTask(model.Id);
            }
        }

        /// <summary>
        /// Asks for a target file, shows a progress indicator ranging from 0 to FrameCount, and
        /// starts the service export; the continuation reports the outcome, closes the stream and
        /// hides the indicator.
        /// </summary>
        private void ExportToExcelExecute(BusinessAccess.Models.DeviceDataWritingTaskModel model)
        {
            try
            {
                Stream stream = null;

                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = "excel files|*.xlsx",
                    FileName = model.Name
                };
                bool? result = saveFileDialog.ShowDialog();
                // The indicator's cancel button triggers this source; the IsCancellationRequested
                // check keeps Cancel from being requested twice.
                CancellationTokenSource cancelToken = new CancellationTokenSource();

                // ShowDialog returns false or null when the user dismisses the dialog; only true
                // continues.
                if (result != null && result == true)
                {
                    // The service's progress callback sets Value directly; for example, FrameCount
                    // 200 and a reported value of 100 show half done.
                    BusyIndicatorProgress busyIndicator = new BusyIndicatorProgress(0, model.FrameCount)
                    {
                        Title = Properties.Resources.SavingReport,
                        CanCancel = true,
                        CancelCallback = () =>
                        {
                            if (!cancelToken.IsCancellationRequested)
                                cancelToken.Cancel();
                        }
                    };
                    BusyIndicatorService.Show(busyIndicator);

                    stream = saveFileDialog.OpenFile();

                    // The export runs asynchronously and this method returns at once; the
                    // continuation runs once the task ends, whether it succeeded, faulted or was
                    // cancelled.
                    _deviceDataWritingService.ExportToExcel(model.Id, value =>
                    {
                        busyIndicator.Value = value;
                    }, cancelToken.Token, stream).ContinueWith(t =>
                    {
                        // After a user cancellation neither success nor error is reported, but the
                        // stream is still closed and the indicator hidden.
                        if (!cancelToken.IsCancellationRequested)
                        {
                            if (t.IsFaulted || !t.IsCompleted)
                            {
                                NotificationService.ShowError(Properties.Resources.ReportCreationError, true);
                            }
                            else
                            {

                                NotificationService.ShowSuccess(string.Format(Properties.Resources.ReportSaved, saveFileDialog.FileName), true);
                            }
                        }

                        stream.Close();
                        stream.Dispose();
                        BusyIndicatorService.Hide();
                    });
                }

            }
            catch (Exception e)
            {
                // This catches only failures raised while setting up the export, such as a target
                // file that cannot be opened after the progress display was shown, so the display
                // is hidden here; errors inside the export task arrive in the continuation instead.
                Logger.Error(e);
                BusyIndicatorService.Hide();
                NotificationService.ShowError(Properties.Resources.ReportCreationError, true);
            }
        }

        /// <summary>
        /// The status argument is ignored, so every change reloads the whole list; Invoke moves the
        /// reload onto the dispatcher thread because the event may be raised elsewhere.
        /// </summary>
        private void WritingRegistersService_TaskChanged(object sender, DeviceDataWritingStatusEnum e)
        {
            DispatcherExtension.Dispatcher.Invoke(() =>
            {
                RefreshDeviceDataWritingTasks();
            });
        }

        /// <summary>
        /// Opens the task dialog with no parameters, so it starts empty; on OK the returned task is
        /// stored, and this callback does not refresh the list itself.
        /// </summary>
        private void CreateNewTaskExecute()
        {
            _dialogService.ShowDialog("CreateNewTaskView", null, async dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                    return;

                try
                {
                    IsBusy = true;
                    await Task.Run(() =>
                    {
                        BusinessAccess.Models.DeviceDataWritingTaskModel task = dialogResult.Parameters.GetValue<BusinessAccess.Models.DeviceDataWritingTaskModel>("deviceDataWritingTask");
                        SqliteAccessService.DeviceDataWritingTasks.Add(task);
                    });
                }
                catch (Exception e)
                {
                    NotificationService.ShowError(e.Message, true);
                }
                finally
                {
                    IsBusy = false;
                }


            });
        }

        /// <summary>
        /// Unsubscribing stops the service from calling back into this view model after disposal,
        /// and releases the service's reference to it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _deviceDataWritingService.TaskChanged -= WritingRegistersService_TaskChanged;
        }

        /// <summary>
        /// Shared by UpdateCommand and the delete path; it only starts the asynchronous reload.
        /// </summary>
        private void UpdateExecute()
        {
            RefreshDeviceDataWritingTasks();
        }
    }
}
