/*
 * Writer that starts polling as soon as it is constructed and stops at the task's end time.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;
using Model = Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService
{
    internal class StreamTaskLaunchNow : BaseStreamWriter
    {
        #region Public Constructors

        public StreamTaskLaunchNow(IUnityContainer container, DeviceDataWritingTaskModel task, Action<IStreamTask, DeviceDataWritingStatusEnum> taskChanged)
            : base(container, task, taskChanged)
        {
            Init();
        }

        #endregion Public Constructors

        #region Private Methods

        private void Init()
        {
            // The task must have an EndTime, or Value throws InvalidOperationException and
            // construction fails.
            EndTime = TaskModel.EndTime.Value.LocalDateTime;

            ReceiveData();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Once the token has been cancelled by an earlier Stop, Cancel or Abort, later calls to
        /// these three overrides are ignored, so the stored state is written only once.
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
