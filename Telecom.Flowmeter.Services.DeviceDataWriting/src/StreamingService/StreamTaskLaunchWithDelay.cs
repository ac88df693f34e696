/*
 * Writer that waits until the task's begin time and then polls until its end time, or marks the
 * task overdue if the begin time has already passed.
 */
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;
using Model = Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService
{
    internal class StreamTaskLaunchWithDelay : BaseStreamWriter
    {
        #region Private Fields

        private Task _delayTask;

        #endregion Private Fields

        #region Public Constructors

        public StreamTaskLaunchWithDelay(IUnityContainer container, Model.DeviceDataWritingTaskModel task, Action<IStreamTask, DeviceDataWritingStatusEnum> taskChanged)
            : base(container, task, taskChanged)
        {
            Init();
        }

        #endregion Public Constructors

        #region Private Methods

        private void Init()
        {
            EndTime = TaskModel.EndTime.Value.LocalDateTime;

            // Example: BeginTime 10:05 with the time now 10:00 gives a five-minute wait, while
            // BeginTime 09:55 gives a negative span, and the task is stored as overdue without
            // polling. A zero span waits for nothing.
            var time = TaskModel.BeginTime.Value.Subtract(DateTime.Now);
            if (time.Ticks < 0)
            {
                OverdueTask();
                return;
            }
            WaitTask();

            // Cancelling the token during the wait ends the delay as canceled, so the continuation
            // returns and polling never starts. Task.Delay rejects spans beyond about 24.8 days
            // with ArgumentOutOfRangeException, which propagates out of the constructor.
            _delayTask = Task.Delay(time, CancelToken.Token).ContinueWith((t) =>
            {
                if (t.IsCanceled || t.IsFaulted)
                {
                    return;
                }

                ReceiveData();

                _delayTask = null;
            });
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Calls made after the token has been cancelled, including by OverdueTask, are ignored.
        /// </summary>
        public override void StopTask()
        {
            if (!CancelToken.IsCancellationRequested)
            {
                base.StopTask();
            }
        }

        public override void CancelTask()
        {
            if (!CancelToken.IsCancellationRequested)
            {
                base.CancelTask();
            }
        }

        public override void AbortedTask()
        {
            if (!CancelToken.IsCancellationRequested)
            {
                base.AbortedTask();
            }
        }

        #endregion Public Methods
    }
}
