/*
 * Runs one recording task: a long-running thread polls FragmentSourceData at the task's interval
 * until EndTime, and every change of state is written to the stored task and reported through the
 * taskChanged callback. Subclasses decide when polling starts by calling ReceiveData. The public
 * Stop, Cancel and Abort methods, and the protected Overdue and Complete ones, all cancel the
 * shared CancelToken, which ends the polling loop. The state methods follow the same order: set
 * the status and result on TaskModel, update the database, then raise the callback, so listeners
 * are notified only after the state is stored. Buffered frames are flushed through Finish when
 * polling reaches EndTime, on abort and on stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Managers;
using Telecom.Flowmeter.Services.DeviceDataWriting.Properties;
using Telecom.Flowmeter.Services.DeviceDataWriting.SourcesData;
using Telecom.Flowmeter.Services.DeviceDataWriting.SourceTypes;
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService
{
    internal abstract class BaseStreamWriter : IStreamTask
    {
        #region Private Fields

        private DeviceDataWritingStatusEnum _StatusOperation;
        /// <summary>
        /// Poll period, taken from TaskModel.Interval in milliseconds.
        /// </summary>
        private readonly TimeSpan INTERVAL;
        private FragmentSourceData _sourceData;
        #endregion

        #region Properties
        protected IModbus ModbusService { get; private set; }
        protected DeviceDataWritingTaskModel TaskModel { get; private set; }
        protected ISqliteAccessService SqliteAccessService { get; private set; }
        protected ILogger Logger { get; private set; }
        private Action<IStreamTask, DeviceDataWritingStatusEnum> TaskChanged { get; set; }
        protected CancellationTokenSource CancelToken { get; private set; }
        public int TaskId => TaskModel.Id;
        /// <summary>
        /// Read from the stored model rather than from _StatusOperation, so it reflects the status
        /// last written to TaskModel.
        /// </summary>
        public DeviceDataWritingStatusEnum StatusOperation => (DeviceDataWritingStatusEnum)TaskModel.StatusId;
        /// <summary>
        /// Null until ReceiveData starts polling; a non-null value marks the writer as started.
        /// </summary>
        protected Task ReceiveDataTask { private get; set; }
        /// <summary>
        /// Дата окончания выполнение задачи
        /// </summary>
        protected DateTime EndTime { get; set; }

        #endregion
        public BaseStreamWriter(IUnityContainer container, DeviceDataWritingTaskModel task, Action<IStreamTask, DeviceDataWritingStatusEnum> taskChanged)
        {
            TaskChanged = taskChanged;
            CancelToken = new CancellationTokenSource();
            Logger = container.Resolve<ILogger>();
            SqliteAccessService = container.Resolve<ISqliteAccessService>();
            ModbusService = container.Resolve<IModbus>();
            TaskModel = task;

            INTERVAL = TimeSpan.FromMilliseconds(TaskModel.Interval);

            // The source is built here, before any subclass constructor body runs, so it already
            // exists when a subclass starts polling.
            Init();
        }

        private void Init()
        {
            _sourceData = new FragmentSourceData(TaskModel, SqliteAccessService, ModbusService, Logger);
        }

        #region Protected Methods

        protected void ReceiveData()
        {
            // A second call throws, so polling starts at most once per writer.
            if (ReceiveDataTask != null)
            {
                throw new Exception(Resources.TaskAlreadyStarted);
            }

            // InProgress is stored and reported before the polling thread exists.
            StartTask();

            // LongRunning asks for a dedicated thread, since the loop blocks in Thread.Sleep
            // between polls; if the token is already cancelled, the delegate never runs.
            ReceiveDataTask = Task.Factory.StartNew(
                () =>
                {
                    while (!CancelToken.Token.IsCancellationRequested)
                    {
                        var start = DateTime.Now;

                        try
                        {
                            _sourceData.Request();

                            // Sleeps only for what is left of the interval. Example: with Interval
                            // 1000, a poll taking 300 ms gives a 700 ms sleep, and a poll taking
                            // 1200 ms gives no sleep.
                            var timeSpan = INTERVAL - DateTime.Now.Subtract(start);

                            if (timeSpan.TotalMilliseconds > 0)
                            {
                                Thread.Sleep(timeSpan);
                            }

                            // Reaching EndTime ends the loop through FinishTask instead of the
                            // token.
                            if (DateTime.Now >= EndTime)
                            {
                                FinishTask();

                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error in a poll, or one rethrown by FinishTask, is logged and the
                            // loop goes on to the next poll.
                            Logger.Error(ex);
                        }
                    }
                }, CancelToken.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the polling thread and stores the last partial batch before marking the task
        /// Complete.
        /// </summary>
        private void FinishTask()
        {
            try
            {
                _sourceData.Finish();
                _StatusOperation = DeviceDataWritingStatusEnum.Complete;
                TaskModel.ResultId = (int)DeviceDataWritingResultEnum.Complete;
                TaskModel.StatusId = (int)_StatusOperation;

                SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                TaskChanged?.Invoke(this, _StatusOperation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }

        private void StartTask()
        {
            try
            {
                _StatusOperation = DeviceDataWritingStatusEnum.InProgress;
                TaskModel.StatusId = (int)_StatusOperation;

                SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                TaskChanged?.Invoke(this, _StatusOperation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Used when the begin time has already passed: no polling has happened, so nothing is
        /// flushed, and the result is Overdue.
        /// </summary>
        protected virtual void OverdueTask()
        {
            try
            {
                CancelToken?.Cancel();

                _StatusOperation = DeviceDataWritingStatusEnum.Complete;
                TaskModel.ResultId = (int)DeviceDataWritingResultEnum.Overdue;
                TaskModel.StatusId = (int)_StatusOperation;
                SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                TaskChanged?.Invoke(this, _StatusOperation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }
        /// <summary>
        /// The continuation is attached before cancelling so it runs once the polling loop has
        /// ended; ReceiveDataTask must be set before this is called.
        /// </summary>
        protected virtual void CompleteTask()
        {
            try
            {
                ReceiveDataTask.ContinueWith((t) =>
                {
                    _StatusOperation = DeviceDataWritingStatusEnum.Complete;
                    TaskModel.ResultId = (int)DeviceDataWritingResultEnum.Complete;
                    TaskModel.StatusId = (int)_StatusOperation;
                    SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                    TaskChanged?.Invoke(this, _StatusOperation);
                });
                CancelToken?.Cancel();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }

        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Cancels polling without waiting for the loop to end, flushes the buffered frames, and
        /// stores Aborted with the current time as EndTime.
        /// </summary>
        public virtual void AbortedTask()
        {
            try
            {
                CancelToken?.Cancel();
                _sourceData.Finish();

                _StatusOperation = DeviceDataWritingStatusEnum.Aborted;
                TaskModel.ResultId = (int)DeviceDataWritingResultEnum.Aborted;
                TaskModel.StatusId = (int)_StatusOperation;
                TaskModel.EndTime = DateTimeOffset.Now;

                SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                TaskChanged?.Invoke(this, _StatusOperation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the stored task instead of updating it, and reports the status held before the
        /// call, unchanged.
        /// </summary>
        public virtual void CancelTask()
        {
            try
            {
                CancelToken?.Cancel();

                SqliteAccessService.DeviceDataWritingTasks.Delete(TaskModel);
                TaskChanged?.Invoke(this, _StatusOperation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Stores and reports Waiting; polling is not touched.
        /// </summary>
        public virtual void WaitTask()
        {
            try
            {
                _StatusOperation = DeviceDataWritingStatusEnum.Waiting;
                TaskModel.StatusId = (int)_StatusOperation;
                SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                TaskChanged?.Invoke(this, _StatusOperation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }

        public virtual void StopTask()
        {
            try
            {
                // Cancelled first so the loop leaves at its next check; cancelling does not wake
                // Thread.Sleep, so the continuation may run up to one interval later.
                CancelToken?.Cancel();

                // Stopping is recorded as Executed with result Stopped, and only after the polling
                // task has ended; a writer still waiting to poll (no ReceiveDataTask) records it now.
                (ReceiveDataTask ?? Task.CompletedTask).ContinueWith((t) =>
                {
                    // Runs after the polling thread has returned, so this flush does not overlap a
                    // poll; the stored status is Complete with result Stopped.
                    _sourceData.Finish();
                    _StatusOperation = DeviceDataWritingStatusEnum.Complete;
                    TaskModel.ResultId = (int)DeviceDataWritingResultEnum.Stopped;
                    TaskModel.StatusId = (int)_StatusOperation;
                    TaskModel.EndTime = DateTimeOffset.Now;

                    SqliteAccessService.DeviceDataWritingTasks.Update(TaskModel);
                    TaskChanged?.Invoke(this, _StatusOperation);
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
        }

        #endregion Public Methods
    }
}
