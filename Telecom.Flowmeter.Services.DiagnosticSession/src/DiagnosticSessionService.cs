/*
 * Records diagnostic sessions from the connected Modbus device into a zip-compressed XML file,
 * keeps each session's status in SQLite, and imports, exports and opens stored sessions.
 * StartRecording creates the database record and pauses the port. It then opens an XmlWriter on a
 * zip entry and starts a long-running task. TaskExecuted writes the metadata, then one frame per
 * interval until the duration ends or the token is cancelled. TaskExecutedFinish picks the result,
 * updates the record, raises Changed, resumes the port and releases the writer, archive and
 * stream. One recording's state (writer, token, blocking object, session) is held in properties
 * shared by these methods.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Xml;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.BusinessAccess;
using Telecom.Flowmeter.Services.DiagnosticSession.Properties;
using Telecom.Flowmeter.Services.DiagnosticSession.Sources;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Unity;

#endregion

namespace Telecom.Flowmeter.Services.DiagnosticSession
{
    /// <inheritdoc cref="IDiagnosticSessionService" />
    public class DiagnosticSessionService : CommonService, IDiagnosticSessionService
    {
        #region Private fields

        /// <summary>
        /// Target length of one frame period, set to one second in the constructor; the frame loop
        /// sleeps off whatever part of it writing did not use.
        /// </summary>
        private readonly TimeSpan INTERVAL;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public DiagnosticSessionService(IUnityContainer container) : base(container)
        {
            INTERVAL = TimeSpan.FromSeconds(1);
            ModbusService = container.Resolve<IModbus>();
            // This subscription lets a disconnection end an active recording through
            // StopRecording.
            ModbusService.ConnectionChanged += ModbusService_ConnectionChanged;
            // Called without awaiting, so the constructor returns before the stored sessions have
            // been closed.
            CloseSessions();
        }

        /// <summary>
        /// Because it is async void, an exception thrown by ClosingSessions cannot be caught by the
        /// constructor that calls it.
        /// </summary>
        private async void CloseSessions()
        {
            await Task.Run(() =>
            {
                // Runs the repository call on a thread-pool thread, off the constructing thread.
                SqliteAccessService.DiagnosticSessions.ClosingSessions();
            });
        }

        #endregion

        #region Properties
        /// <inheritdoc />
        public bool IsRecording { get; private set; }
        /// <inheritdoc />
        public DiagnosticSessionModel DiagnosticSession { get; private set; }
        /// <summary>
        /// Изменение состояния сессии
        /// </summary>
        public event EventHandler<DiagnosticSessionResultEnum> Changed; 

        private FileStream SessionFileStream { get; set; }
        private FileInfo SessionFileInfo { get; set; }
        private CancellationTokenSource CancellationToken { get; set; }
        /// <summary>
        /// Token returned by ModbusService.Pause; it is handed to every source and back to Resume
        /// when recording ends or fails to start.
        /// </summary>
        private object BlockingObject { get; set; }
        private Task TaskExecution { get; set; }
        private XmlWriter Writer { get; set; }
        private ZipArchiveEntry ZipEntry { get; set; }
        private ZipArchive Zip { get; set; }
        private IModbus ModbusService { get; set; }
        /// <summary>
        /// How long the frame loop runs, measured from the moment TaskExecuted computes EndTime.
        /// </summary>
        private TimeSpan Duration { get; set; }
        private ISourceType[] Sources { get; set; }
        private DateTime EndTime { get; set; }
        /// <summary>
        /// Callback supplied to StartRecording and invoked after each frame; it is cleared when the
        /// task finishes.
        /// </summary>
        private Action<double> Progress { get; set; }
        private DateTime StartTime { get; set; }
        #endregion
        
        /// <inheritdoc />
        public override void Dispose()
        {
            // Unsubscribing first means no disconnection event can reach this instance while it is
            // being torn down.
            ModbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            ModbusService = null;
            Sources = null;
            // The writer writes through the zip entry into SessionFileStream, so it is closed
            // before the stream.
            if (Writer != null)
            {
                Writer.Close();
                Writer.Dispose();
            }

            if (SessionFileStream != null)
            {
                SessionFileStream.Close();
                SessionFileStream.Dispose();
            }

            SessionFileInfo = null;
            if (TaskExecution != null)
            {
                TaskExecution.Dispose();
            }

            TaskExecution = null;
            Writer = null;
            DiagnosticSession = null;
           
        }

        /// <inheritdoc />
        /// <exception cref="Exception"></exception>
        public void StartRecording(string name, string description, TimeSpan duration, Action<double> progress)
        {
            try
            {
                // Duration and Progress are stored here because the background task reads them
                // later.
                Duration = duration;
                Progress = progress;
                DiagnosticSession = CreateDiagnosticSession(name, description);
                // A null return from the repository is treated as a failed start and goes to the
                // catch block below.
                if (DiagnosticSession == null) throw new Exception(Resources.ErrorCreatingSession);
                
                BlockingObject = ModbusService.Pause(); // приостановили выполнение потока передачи данных(порта)
                SessionFileInfo = SettingsService.CreateSession();
                SessionFileStream = SessionFileInfo.Create();
                // In Create mode the archive writes straight into the new session file; it holds a
                // single entry, session.dat.
                Zip = new ZipArchive(SessionFileStream, ZipArchiveMode.Create);
                ZipEntry = Zip.CreateEntry("session.dat", CompressionLevel.Optimal);
                // WriteEndDocumentOnClose makes closing the writer end any elements still open, so
                // an interrupted recording still leaves closed XML.
                Writer = XmlWriter.Create(ZipEntry.Open(),
                    new XmlWriterSettings {Indent = false, WriteEndDocumentOnClose = true});
                CancellationToken = new CancellationTokenSource();
                // LongRunning asks for a dedicated thread, because the loop blocks in Thread.Sleep
                // for up to a second per frame.
                TaskExecution = Task.Factory.StartNew(TaskExecuted, CancellationToken.Token, TaskCreationOptions.LongRunning,
                    TaskScheduler.Default);

                
                // The continuation has no options, so it runs whether the task ran to completion,
                // faulted or was cancelled, and does all the cleanup.
                TaskExecution.ContinueWith(TaskExecutedFinish);
                Changed?.Invoke(DiagnosticSession, DiagnosticSessionResultEnum.Progress);
            }
            catch (Exception e)
            {
                // Failure path: the record is marked Aborted with an end time, the port is resumed
                // if it was paused, and the exception is rethrown to the caller.
                Logger.Error(e);
                ChangeResultSession(DiagnosticSessionResultEnum.Aborted);
                if (BlockingObject != null) ModbusService.Resume(BlockingObject);
                throw;
            }
        }

        /// <summary>
        /// Ивент, по завершению записи передачи данных
        /// </summary>
        /// <param name="t"> Задача</param>
        private void TaskExecutedFinish(Task t)
        {
            // IsRecording is cleared first, so a StopRecording arriving during cleanup returns at
            // once instead of touching the disposed token.
            IsRecording = false;
            // IsCompleted is also true for faulted and cancelled tasks, so the fault and token
            // checks decide the outcome. If StopRecording runs mid-loop, the loop exits normally,
            // the task is not faulted and the token is cancelled, so the result is Canceled. An
            // exception rethrown by TaskExecuted makes the task faulted, so the result is Aborted.
            if (t.IsCompleted && !t.IsFaulted && !CancellationToken.IsCancellationRequested)
            {
                ChangeResultSession(DiagnosticSessionResultEnum.Complete);
                Changed?.Invoke(DiagnosticSession, DiagnosticSessionResultEnum.Complete);
            }
            else if(!t.IsFaulted && CancellationToken.IsCancellationRequested)
            {
                ChangeResultSession(DiagnosticSessionResultEnum.Canceled);
                Changed?.Invoke(DiagnosticSession, DiagnosticSessionResultEnum.Canceled);
            }
            else
            {
                ChangeResultSession(DiagnosticSessionResultEnum.Aborted);
                Changed?.Invoke(DiagnosticSession, DiagnosticSessionResultEnum.Aborted);
            }
            // Gives the port back to normal polling whatever the outcome.
            if (BlockingObject != null) ModbusService.Resume(BlockingObject);
            if (Writer != null)
            {
                Writer.Close();
                Writer.Dispose();
            }

            // Disposing the archive finishes the zip file in the stream before the stream itself
            // is closed.
            if (Zip != null)
            {
                Zip.Dispose();
            }

            if (SessionFileStream != null)
            {
                SessionFileStream.Close();
                SessionFileStream.Dispose();
            }

            // Disposing the task inside its own continuation is allowed because the antecedent has
            // already completed.
            TaskExecution.Dispose();
            CancellationToken.Dispose();
            CancellationToken = null;
            TaskExecution = null;
            Progress = null;
            SessionFileInfo = null;
        }

        private void ChangeResultSession(DiagnosticSessionResultEnum result)
        {
            // Does nothing when no session record exists, for example when CreateDiagnosticSession
            // returned null.
            if (DiagnosticSession == null) return;
            DiagnosticSession.Result = result;
            if (result == DiagnosticSessionResultEnum.Complete ||
                result == DiagnosticSessionResultEnum.Canceled)
            {
                // Only Complete and Canceled sessions get a file path, so Open and ExportSession
                // reject Aborted ones with NoSessionDataFound.
                DiagnosticSession.Path = SessionFileInfo.FullName;
            }

            // Every final state gets an end time; Progress does not.
            if (result == DiagnosticSessionResultEnum.Aborted ||
                result == DiagnosticSessionResultEnum.Canceled ||
                result == DiagnosticSessionResultEnum.Complete)
            {
                DiagnosticSession.EndTime = DateTime.Now;
            }

            // The record is written to SQLite on every call, whatever the result.
            SqliteAccessService.DiagnosticSessions.Update(DiagnosticSession);
        }

        private void TaskExecuted()
        {
            // IsRecording becomes true only once the task body starts, so a StopRecording issued
            // before then returns without cancelling.
            IsRecording = true;
            var num = 1;
            try
            {
                // Sources must exist before WriteMetainfo, which asks each one for its own
                // metadata.
                Sources = GetSources();
                WriteMetainfo();
                // The session element, holding the description and frames, follows the metadata
                // elements written above.
                Writer.WriteStartElement("session");
                Writer.WriteStartElement("description");
                Writer.WriteCData(DiagnosticSession.Description);
                Writer.WriteEndElement();
                Writer.WriteStartElement("frames");
                
                EndTime = DateTime.Now.Add(Duration);
                // The condition is checked before each frame, so a cancellation or the end of
                // Duration takes effect within about one interval.
                while (EndTime >= DateTime.Now && !CancellationToken.IsCancellationRequested)
                {
                    var now = DateTime.Now;
                    Writer.WriteStartElement("f");
                    Writer.WriteAttributeString("n", num.ToString());
                    // ToBinary keeps the DateTime's Kind with its ticks, so readers can restore
                    // the local time with FromBinary.
                    Writer.WriteAttributeString("d", DateTime.Now.ToBinary().ToString());
                    if (Sources != null)
                    {
                        foreach (var source in Sources)
                        {
                            // Each source writes its data for this frame inside the current f
                            // element.
                            source.Write(Writer);
                        }
                    }

                    Writer.WriteEndElement();
                    // The time left in the one-second interval after writing. If writing took 300
                    // ms, the thread sleeps 700 ms. If it took 1.2 s, the span is negative and the
                    // next frame starts at once.
                    var span = INTERVAL - DateTime.Now.Subtract(now);
                    if (span.TotalMilliseconds > 0)
                    {
                        Thread.Sleep(span);
                    }

                    num++;
                    // The callback receives the current tick count, not a fraction of the
                    // duration.
                    Progress?.Invoke(DateTime.Now.Ticks);
                }

                Writer.WriteEndElement();
                Writer.WriteEndElement();
                Writer.Flush();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // Rethrowing makes the task faulted, which TaskExecutedFinish reports as Aborted.
                throw;
            }
            finally
            {
                // Closes the device element that WriteDeviceTag leaves open.
                Writer.WriteEndElement();
            }
        }

        /// <inheritdoc />
        public void StopRecording()
        {
            // Returns when nothing is recording, including after TaskExecutedFinish has nulled
            // CancellationToken.
            if (!IsRecording) return;
            // Only signals the loop; the loop stops at its next check, and the continuation does
            // the cleanup.
            CancellationToken.Cancel();
        }

        private void FinishRecording(Action changeResult)
        {
            // Clears IsRecording and runs the callback only when a recording was active.
            if (!IsRecording) return;
            IsRecording = false;
            changeResult?.Invoke();
        }

        private void WriteMetainfo()
        {
            WriteDeviceTag();
            WriteAuthTag();
            WriteDescriptionTag();
            WriteDeviceProperty();
            WriteFirmWareProfileTag();
            WriteConnectionStringTag();
            // Sources has just been set by TaskExecuted before this call.
            if (Sources != null)
            {
                foreach (var source in Sources)
                {
                    source.WriteMetainfo(Writer);
                }
            }
        }

        private void WriteConnectionStringTag()
        {
            Writer.WriteStartElement("connectionstring");
            // The raw connection-setting bytes are stored as base64 text.
            Writer.WriteBase64(DiagnosticSession.Device.ConnectionSetting, 0,
                DiagnosticSession.Device.ConnectionSetting.Length);
            Writer.WriteEndElement();
        }

        private void WriteFirmWareProfileTag()
        {
            Writer.WriteStartElement("firmware");
            Writer.WriteAttributeString("id", DiagnosticSession.Device.FirmWare.Id.ToString());
            Writer.WriteAttributeString("version", DiagnosticSession.Device.FirmWare.Version.ToString());
            Writer.WriteAttributeString("crc", DiagnosticSession.Device.FirmWare.MapRegistersCrc.ToString());
            Writer.WriteEndElement();
        }

        private void WriteDeviceProperty()
        {
            Writer.WriteStartElement("deviceproperty");
            Writer.WriteAttributeString("headtype", ModbusService.DeviceProperties.HeadType.ToString());
            Writer.WriteAttributeString("constructiontype", ModbusService.DeviceProperties.ConstructionType.ToString());
            Writer.WriteAttributeString("interfaceboard", ModbusService.DeviceProperties.InterfaceBoard.ToString());
            Writer.WriteAttributeString("iscross", ModbusService.DeviceProperties.IsCross.ToString());
            Writer.WriteAttributeString("boardversion", ModbusService.DeviceProperties.BoardVersion.ToString());
            WriteMeasuringPointsTag();
            Writer.WriteEndElement();
        }

        private void WriteMeasuringPointsTag()
        {
            Writer.WriteStartElement("measuringpoints");
            // A measuring point with null Paths gets no paths child element.
            foreach (var measuringPoint in ModbusService.DeviceProperties.MeasuringPoints)
            {
                Writer.WriteStartElement("measuringpoint");
                Writer.WriteAttributeString("number", measuringPoint.Number.ToString());
                if (measuringPoint.Paths != null)
                {
                    Writer.WriteStartElement("paths");
                    foreach (IPath path in measuringPoint.Paths)
                    {
                        Writer.WriteStartElement("path");
                        Writer.WriteAttributeString("number", path.Number.ToString());
                        Writer.WriteEndElement();
                    }

                    Writer.WriteEndElement();
                }

                Writer.WriteEndElement();
            }

            Writer.WriteEndElement();
        }

        private void WriteDescriptionTag()
        {
            Writer.WriteStartElement("description");
            // CDATA keeps the description text as written instead of escaping markup characters.
            Writer.WriteCData(DiagnosticSession.Device.Description);
            Writer.WriteEndElement();
        }

        /// <summary>
        /// The device element is started but not ended here. The metadata written after it by
        /// WriteMetainfo, and the session element, nest inside it until the finally block in
        /// TaskExecuted closes it.
        /// </summary>
        private void WriteDeviceTag()
        {
            Writer.WriteStartElement("device");
            Writer.WriteAttributeString("name", DiagnosticSession.Device.Name.ToString());
            Writer.WriteAttributeString("d", DiagnosticSession.Device.Created.LocalDateTime.ToBinary().ToString());
            Writer.WriteAttributeString("devicetype",
                DiagnosticSession.Device.DeviceTypeId.ToString());
            Writer.WriteAttributeString("sn", DiagnosticSession.Device.DisplaySerialNumber);
        }

        private void WriteAuthTag()
        {
            var id = ModbusService.AuthService.CurrentUser.Identity.User.Id;
            Writer.WriteStartElement("auth");
            Writer.WriteAttributeString("id", id.ToString());
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // BitConverter gives the id's bytes in the platform's byte order; their MD5 hash
                // is written as base64 after the id attribute.
                var array = md5.ComputeHash(BitConverter.GetBytes(id));
                Writer.WriteBase64(array, 0, array.Length);
            }

            Writer.WriteEndElement();
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            //если связь прервалась, то закончить запись сессии
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                StopRecording();
            }
        }

        private DiagnosticSessionModel CreateDiagnosticSession( string name, string description)
        {
            // The device and its id come from the currently connected device. The repository's
            // returned model becomes DiagnosticSession, and StartRecording treats null as failure.
            return SqliteAccessService.DiagnosticSessions.Add(new DiagnosticSessionModel
            {
                Device= ModbusService.ConnectedDevice.Device,
                DeviceId = ModbusService.ConnectedDevice.Device.Id,
                Created = DateTime.Now,
                BeginTime = DateTime.Now,
                Result = DiagnosticSessionResultEnum.Progress,
                Description = description,
                Name = name
            });
        }

        private ISourceType[] GetSources()
        {
            // Both values are set only after StartRecording has run, so this method can be called
            // only from a recording.
            if (Container == null || BlockingObject == null) throw new ArgumentNullException();
            // Gas ultrasonic devices record both register and sensor data; every other device
            // group records registers only.
            return ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.GasUltraSonic
                ? new List<ISourceType>
                {
                    new RegisterSource(Container, BlockingObject),
                    new SensorSource(Container, BlockingObject)
                }.ToArray()
                : new List<ISourceType>
                {
                    new RegisterSource(Container, BlockingObject)
                }.ToArray();
        }

        /// <inheritdoc />
        /// <exception cref="FileNotFoundException"></exception>
        public void ImportSession(FileInfo fileInfo, OpenFileDialog fileDialog)
        {
            // Both arguments are required, and either one missing is reported as a file-reading
            // error.
            if (fileInfo == null || fileDialog == null) throw new FileNotFoundException("Ошибка чтения файла диагностической сессии.");
            // The selected file's name without its extension is passed to Import.
            var filename = Path.GetFileNameWithoutExtension(fileDialog.FileName);
            var fullName = fileInfo.FullName;
            using (var import = new ImportExportBuilder(Container))
            {
                using (var importFile = fileDialog.OpenFile())
                {
                    // The selected file is read and passed through ConvertDateFromUTC into
                    // fileInfo; that written copy, not the dialog file, is what gets imported
                    // below.
                    using (var writerFile = fileInfo.OpenWrite())
                    {
                        import.ConvertDateFromUTC(writerFile, importFile);
                    }
                }
                // The file is reopened for reading only after the write stream above has been
                // disposed.
                using (var reader = fileInfo.OpenRead())
                {
                    import.Import(fullName, filename, reader);
                }
            }
        }

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException">Не выбрана сессия</exception>
        /// <exception cref="ArgumentNullException">Данные сессии не найдены</exception>
        /// <exception cref="FileNotFoundException">Не задан путь к сохранению файла сессии</exception>
        public void ExportSession(Stream output, DiagnosticSessionModel session)
        {
            // Checks run in this order, so a missing session is reported before a missing path or
            // output stream.
            if (session == null) throw new ArgumentNullException(Resources.NoSessionSpecified);
            if (session.Path == null) throw new ArgumentNullException(Resources.NoSessionDataFound);
            if (output == null) throw new FileNotFoundException(Resources.ExportFileNotSpecified);
            // A path whose file no longer exists is reported the same way as a session with no
            // path.
            if (!File.Exists(session.Path)) throw new ArgumentNullException(Resources.NoSessionDataFound);
            using (var export = new ImportExportBuilder(Container))
            {
                export.Export(output, session);
            }
        }

        /// <inheritdoc />
        public DiagnosticSessionPlayBackModel Open(DiagnosticSessionModel diagnosticSession)
        {
            if (diagnosticSession == null) throw new ArgumentNullException(Resources.NoSessionSpecified);
            if (diagnosticSession.Path == null) throw new ArgumentNullException(Resources.NoSessionDataFound);
            if (!File.Exists(diagnosticSession.Path)) throw new ArgumentNullException(Resources.NoSessionDataFound);
            // Argument checks above still throw, but any failure while opening is logged and
            // returned as null, so callers must check for null.
            try
            {
                using (var export = new ImportExportBuilder(Container))
                {
                    return export.Open(diagnosticSession);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return null;
            }
        }
    }
}
