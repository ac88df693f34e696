/*
 * Picks the writer class for a stored task from its status and launch type, and the chosen
 * constructor starts that writer's work at once.
 */
using NLog;
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;
using Model = Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService
{
    internal class StreamFactory
    {
        #region Private Fields

        private IUnityContainer _container;
        private ILogger _logger;

        #endregion Private Fields

        #region Public Constructors

        public StreamFactory(IUnityContainer container, ILogger logger)
        {
            _container = container;
            _logger = logger;
        }

        #endregion Public Constructors

        #region Public Methods

        public IStreamTask Create(Model.DeviceDataWritingTaskModel task, Action<IStreamTask, DeviceDataWritingStatusEnum> taskChanged)
        {
            try
            {
                // Immediate launch is accepted only for a Created task, while delayed launch is
                // also accepted for a Waiting one. Example: Created with LaunchWithDelay gives
                // StreamTaskLaunchWithDelay; Waiting with LaunchNow, or any InProgress task,
                // reaches the NotSupportedException.
                if (task.StatusId == (int)DeviceDataWritingStatusEnum.Created &&
                    task.LaunchTypeId == (int)DeviceDataWritingLaunchTypeEnum.LaunchNow)
                {
                    return new StreamTaskLaunchNow(_container, task, taskChanged);
                }
                else if ((task.StatusId == (int)DeviceDataWritingStatusEnum.Created
                    || task.StatusId == (int)DeviceDataWritingStatusEnum.Waiting) &&
                    task.LaunchTypeId == (int)DeviceDataWritingLaunchTypeEnum.LaunchWithDelay
                )
                {
                    return new StreamTaskLaunchWithDelay(_container, task, taskChanged);
                }

                throw new NotSupportedException();
            }
            catch (Exception ex)
            {
                // Any failure, whether an unsupported pair or an error in a writer's constructor,
                // is logged and rethrown to the caller.
                _logger.Error(ex);
                throw ex;
            }
        }


        #endregion Public Methods
    }
}
