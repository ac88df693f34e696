using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.DeviceDataWriting.StreamingService;

namespace Telecom.Flowmeter.Services.DeviceDataWriting
{
   /// <summary>
   /// Raised with the task and its new status.
   /// </summary>
   public delegate void TaskEventHandler(IStreamTask streamTask, DeviceDataWritingStatusEnum e);
   
   public interface IDeviceDataWritingService:IDisposable
   {
       event TaskEventHandler TaskChanged;

       /// <summary>
       /// Reports whether any recording is currently running.
       /// </summary>
       event EventHandler<bool> IsRecording;

      

       /// <summary>
       /// Progress is reported as a double; the token cancels the export, and the workbook is
       /// written to the caller's stream.
       /// </summary>
       Task ExportToExcel(int taskId, Action<double> progressChanged, CancellationToken token,Stream outputStream);

       /// <summary>
       /// Отменяет любую задачу по ID
       /// </summary>
       /// <param name="taskId"></param>

       void CancelTask(int taskId);

       /// <summary>
       /// Останавливает любую записывающую задачу по ID
       /// </summary>
       /// <param name="taskId"></param>

       void StopTask(int taskId);
      
   }
}
