using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Models
{
    /// <summary>
    /// A data-writing task as a row of the task list.
    /// </summary>
    public class DeviceDataWritingTaskModel
    {
        public DeviceDataWritingTaskModel(BusinessAccess.Models.DeviceDataWritingTaskModel baseModel)
        {
            BaseModel = baseModel;
        }

        public BusinessAccess.Models.DeviceDataWritingTaskModel BaseModel { get; }

        /// <summary>
        /// A task the service still runs or waits to run (created, waiting, in progress) is not
        /// deleted.
        /// </summary>
        public Visibility CanDeleted
        {
            get
            {
                var status = (DeviceDataWritingStatusEnum)BaseModel.StatusId;
                return status == DeviceDataWritingStatusEnum.Created || status == DeviceDataWritingStatusEnum.Waiting
                       || status == DeviceDataWritingStatusEnum.InProgress
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }
        }
    }
}
