/*
 * Keeps one live writer per recording task while a Modbus device is connected, and passes the
 * writers' status changes on to listeners. StreamFactory builds a new writer whenever a task is
 * added to the stored task collection, but only after the device has come online. Disconnecting,
 * or closing the main window, aborts the writers. StreamTasks is null while disconnected and a
 * list while connected; writers remove themselves from it from their own threads through
 * Action_TaskChanged, so changes to it go under _streamTasksLock. Stop and cancel requests find
 * the writer by task id, while Excel export reads the stored task data instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.DeviceDataWriting.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Unity;
using Model = Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.DeviceDataWriting
{
    public class DeviceDataWritingService : CommonService, IDeviceDataWritingService
    {
        #region Properties
        private IModbus ModbusService { get; set; }
        private List<IStreamTask> StreamTasks { get; set; }
        private StreamFactory Factory { get; set; }
        /// <summary>
        /// Guards StreamTasks, which writers change from their own threads.
        /// </summary>
        private readonly object _streamTasksLock = new object();
        #endregion

        #region Public Events

        public event EventHandler<bool> IsRecording;
        /// <summary>
        /// Static, so the TaskChanged accessors on every instance add to and remove from one shared
        /// delegate; a subscriber on any instance receives the notifications raised by all
        /// instances.
        /// </summary>
        public static event TaskEventHandler _TaskChanged;
        public event TaskEventHandler TaskChanged
        {
            add { _TaskChanged += value; }
            remove { _TaskChanged -= value; }
        }

        #endregion Public Events

        public DeviceDataWritingService(IUnityContainer container, IModbus modbusService) : base(container)
        {
            ModbusService = modbusService;

            // Init attaches the event handlers, so the service reacts to connections and new tasks
            // as soon as it is constructed.
            Init();
        }

        #region Private Methods

        private void Init()
        {
            Factory = new StreamFactory(Container, Logger);

            // Runs before the CollectionChanged handler is attached, so any changes it raises
            // create no writers here.
            SqliteAccessService.DeviceDataWritingTasks.AbortTasks();
            SqliteAccessService.DeviceDataWritingTasks.CollectionChanged += Tasks_CollectionChanged;

            ModbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            WatchMainWindow(true);
        }

        /// <summary>
        /// Attaches or detaches the closing handler of the shell's main window. Where no WPF
        /// application runs (no shell, or no PresentationFramework), there is no window to watch.
        /// </summary>
        private void WatchMainWindow(bool attach)
        {
            try
            {
                AttachMainWindow(attach);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex);
            }
        }

        /// <summary>
        /// NoInlining keeps this method apart, so a failure to load the WPF types it uses surfaces
        /// when it is compiled on its first call, inside the try in WatchMainWindow, rather than in
        /// the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AttachMainWindow(bool attach)
        {
            // Application.Current is null when no WPF application runs; the resulting exception is
            // caught and logged by WatchMainWindow.
            if (attach)
                Application.Current.MainWindow.Closing += MainWindow_Closing;
            else
                Application.Current.MainWindow.Closing -= MainWindow_Closing;
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (StreamTasks == null)
            {
                return;
            }

            // The user is asked only when a writer is actively polling; any answer but Yes keeps
            // the window open and aborts nothing.
            if (StreamTasks.Any(t => t.StatusOperation == DeviceDataWritingStatusEnum.InProgress))
            {
                if (MessageBox.Show(Resources.ExitProgramm,
                        Resources.WriteRegisters, MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    e.Cancel = true;

                    return;
                }
            }

            // Walked backwards because each abort raises a status change that removes that writer
            // from this list through Action_TaskChanged, and the indices below the current one
            // stay valid.
            for (var t = StreamTasks.Count - 1; t >= 0; t--)
            {
                StreamTasks[t].AbortedTask();
            }
        }

        /// <summary>
        /// Forwards each writer's status change to the static event, then drops the writer once the
        /// status is terminal (anything other than Created, InProgress or Waiting); when the last
        /// writer goes, listeners are told recording has stopped.
        /// </summary>
        private void Action_TaskChanged(IStreamTask streamTask, DeviceDataWritingStatusEnum e)
        {
            _TaskChanged?.Invoke(streamTask, e);

            if (e == DeviceDataWritingStatusEnum.Created ||
                e == DeviceDataWritingStatusEnum.InProgress ||
                e == DeviceDataWritingStatusEnum.Waiting)
            {
                return;
            }
            lock (_streamTasksLock)
            {
                // After a disconnect the list is null and its writers were already dropped.
                StreamTasks?.Remove(streamTask);

                if (StreamTasks?.Count == 0)
                {
                    IsRecording?.Invoke(this, false);
                }
            }
        }

        private void Tasks_CollectionChanged(DeviceDataWritingTaskModel sender, EventTypeEnum e)
        {
            // Only additions create writers, and only while a device is connected (the list is
            // not null); a task stored without one gets no writer.
            if (e == EventTypeEnum.Add && StreamTasks != null)
            {
                // Create starts the writer's work in its constructor and throws for status and
                // launch-type pairs it does not support; the exception leaves this handler before
                // the list changes.
                var streamTask = Factory.Create(sender, Action_TaskChanged);
                lock (_streamTasksLock)
                {
                    StreamTasks?.Add(streamTask);
                }
                // Raised on every added writer, even when recording was already reported.
                IsRecording?.Invoke(this, true);
            }
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            switch (e.ConnectionType)
            {
                case ConnectionTypeEnum.OnLine:
                    // Coming online starts with an empty list; writers for tasks added before this
                    // point are not created here.
                    StreamTasks = new List<IStreamTask>();

                    break;
                case ConnectionTypeEnum.Disconnection:
                    if (StreamTasks == null)
                    {
                        return;
                    }

                    // Each abort raises a change that removes that writer from this list, so a copy
                    // is walked and the list is emptied afterwards; setting it to null marks the
                    // disconnected state that other handlers check.
                    IStreamTask[] streamTasks;
                    lock (_streamTasksLock)
                    {
                        streamTasks = StreamTasks.ToArray();
                    }
                    foreach (var task in streamTasks)
                    {
                        task.AbortedTask();
                    }

                    lock (_streamTasksLock)
                    {
                        StreamTasks.Clear();
                        StreamTasks = null;
                    }

                    break;
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// An unknown id is ignored; the writer itself deletes the stored task and reports the
        /// change.
        /// </summary>
        public void CancelTask(int taskId)
        {
            var task = StreamTasks.FirstOrDefault(e => e.TaskId == taskId);

            task?.CancelTask();
        }

        /// <summary>
        /// Detaches the three handlers that Init attached.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SqliteAccessService.DeviceDataWritingTasks.CollectionChanged -= Tasks_CollectionChanged;

            ModbusService.ConnectionChanged -= ModbusService_ConnectionChanged;

            WatchMainWindow(false);
        }

        /// <summary>
        /// Each failure is rethrown as a plain Exception carrying a localized message and the
        /// original as inner exception; the specific catches come before the general one, so they
        /// are matched first.
        /// </summary>
        public async System.Threading.Tasks.Task ExportToExcel(int taskId, Action<double> progressChanged, System.Threading.CancellationToken token, Stream outputStream)
        {
            try
            {
                var handling = new BuildExcel(SqliteAccessService, progressChanged, Logger);
                var entry = SqliteAccessService.DeviceDataWritingTasks.Get(taskId);

                // A missing task is signalled with ArgumentNullException so that the catch below
                // maps it to the RegisterEntryNotFound message.
                if (entry == null)
                {
                    throw new ArgumentNullException();
                }

                // The report is written into the caller's stream, with progress reported through
                // progressChanged.
                await handling.GetReportAsync(outputStream, entry, token);
            }
            catch (OutOfMemoryException ex)
            {
                throw new Exception(Resources.OutOfMemory, ex);
            }
            catch (NotSupportedException ex)
            {
                throw new Exception(Resources.IncorrectData, ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new Exception(Resources.NotFoundFile, ex);
            }
            catch (ArgumentNullException ex)
            {
                throw new Exception(Resources.RegisterEntryNotFound, ex);
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.ErrorExportingFile, ex);
            }
        }

        /// <summary>
        /// Unknown ids are ignored; the writer stores the stop only once its polling has ended.
        /// </summary>
        public void StopTask(int taskId)
        {
            var task = StreamTasks.FirstOrDefault(e => e.TaskId == taskId);

            task?.StopTask();
        }

        #endregion Public Methods

    }
}
