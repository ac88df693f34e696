/*
 * Exposes an identified streaming task's current status and the three ways to end it: abort,
 * cancel or stop.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using DeviceDataWritingStatusEnum = Telecom.Flowmeter.BusinessAccess.Enums.DeviceDataWritingStatusEnum;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService
{
    public interface IStreamTask
    {
        DeviceDataWritingStatusEnum StatusOperation
        {
            get;
        }


        int TaskId { get; }

        void AbortedTask();

        void CancelTask();

        void StopTask();

    }
}
