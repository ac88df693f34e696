/*
 * Gathers one frame of register values and path sensor readings per poll and stores the frames in
 * the database in batches. Each Request call polls the register and path sources the task
 * configured, stamps the frame with local time and buffers it. Once 100 frames have gathered, they
 * are packed with the register metadata into a Fragment, serialized with BinaryFormatter and
 * inserted as one fragment row on a thread-pool task. Finish stores whatever partial batch
 * remains; frames still buffered when the object is dropped are lost.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.Serialization.Formatters.Binary;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.DeviceDataWriting.Serializables;
using Telecom.Flowmeter.Services.DeviceDataWriting.SourceTypes;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.BusinessAccess;
using Model = Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.SourcesData
{
    /// <summary>
    /// Создание "обертки" данных, которые будут записаны в базу
    /// </summary>
    internal class FragmentSourceData : ISourceData
    {
        #region Private Fields

        private IModbus _modbusService;
        private ILogger _logger;
        private RegistersSourceData _registersSourceData;
        private PathsSourceData _pathsSourceData;
        private List<Frame> _frames;
        private ISqliteAccessService _sqliteAccessService;
        private int _taskId;
        private MetaInfo[] _metaInfo;
        /// <summary>
        /// Frames per stored fragment, also used as the starting capacity of the buffer list.
        /// </summary>
        private int LIMIT_FRAME = 100;

        #endregion Private Fields

        #region Public Constructors

        public FragmentSourceData(DeviceDataWritingTaskModel task, ISqliteAccessService sqliteAccessService,
            IModbus modbusService, ILogger logger)
        {
            _logger = logger;
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;
            _taskId = task.Id;

            Init(task);
        }


        #endregion Public Constructors

        #region Private Methods

        private void Init(Model.DeviceDataWritingTaskModel task)
        {
            // A task without registers leaves both the register source and _metaInfo null, so its
            // fragments carry null Info.
            if (task.Registers != null && task.Registers.Length > 0)
            {
                _registersSourceData = new RegistersSourceData(task.Registers, _modbusService, _logger);
                _metaInfo = GetMetaInfo(task.Registers);
            }

            if (task.PathNumbers != null && task.PathNumbers.Length > 0)
            {
                _pathsSourceData = new PathsSourceData(task.PathNumbers, _modbusService, _logger);
            }
        }

        /// <summary>
        /// Получаем атрибуты регистров
        /// </summary>
        /// <param name="address">Адреса запрашиваемых регистров</param>
        /// <returns>Список атрибутов</returns>
        private MetaInfo[] GetMetaInfo(ushort[] address)
        {
            // Keeps the order of the task's addresses; First throws InvalidOperationException for
            // an address the connected device does not list, which fails the constructor.
            return address.Select(_ => _modbusService.ConnectedDevice.Registers.First(r => r.Address == _)).Select(r => new MetaInfo()
            {
                Address = r.Address,
                Name = r.Name,
                SystemType = r.RegisterSystemType
            })
                .ToArray();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Отправляет запрос
        /// </summary>
        public void Request()
        {
            try
            {
                Frame frame = default(Frame);

                // The list is dropped after each flush and created again on the next poll.
                if (_frames == null)
                {
                    _frames = new List<Frame>(LIMIT_FRAME);
                }

                if (_registersSourceData != null)
                {
                    // A source that was not configured leaves its field of the frame at its
                    // default.
                    frame.Registers = _registersSourceData.Request();
                }

                if (_pathsSourceData != null)
                {
                    frame.Sensors = _pathsSourceData.Request();
                }

                frame.Created = DateTime.Now;

                _frames?.Add(frame);

                int? countFrames = _frames?.Count;

                // Example: the 100th buffered frame triggers a flush of all 100, and the next poll
                // starts a new list.
                if (countFrames >= LIMIT_FRAME)
                {
                    FinalizeRequest(new Fragment()
                    {
                        Frames = _frames.ToArray(),
                        Info = _metaInfo
                    });

                    // ToArray above copied the frames, so clearing the list here does not touch
                    // the fragment being stored.
                    _frames.Clear();

                    _frames = null;
                }
            }
            catch (Exception ex)
            {
                // A poll that throws is logged and adds no frame.
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// Если объект уничтожен, сохраняем, то, что у нас было
        /// </summary>
        public void Finish()
        {
            // Nothing is stored when no frame was buffered since the last flush.
            if (_frames == null || _frames.Count == 0)
            {
                return;
            }

            FinalizeRequest(new Fragment()
            {
                Frames = _frames.ToArray(),
                Info = _metaInfo
            });

            _frames.Clear();
            _frames = null;
        }

        /// <summary>
        /// Because this is async void, the caller goes on without waiting; the insert finishes
        /// after Request or Finish has returned, and its errors are only logged.
        /// </summary>
        private async void FinalizeRequest(Fragment fragment)
        {
            if (fragment.Frames == null)
            {
                return;
            }

            await Task.Run(() =>
            {
                try
                {
                    // Length is the frame count, for example 100 for a full batch; Created is the
                    // time of storing, not the time of the frames.
                    _sqliteAccessService.DeviceDataWritingFragments.Add(new DeviceDataWritingFragmentModel()
                    {
                        Length = fragment.Frames.Length,
                        TaskId = _taskId,
                        Data = SerializeWithArchive<Fragment>(fragment),
                        Created = DateTime.Now
                    });
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
            });
        }

        /// <summary>
        /// Returns the BinaryFormatter bytes of the whole object graph; Serialize throws if a type
        /// in it is not marked serializable.
        /// </summary>
        public byte[] SerializeWithArchive<T>(T model)
        {
            using (var memoryStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();

                formatter.Serialize(memoryStream, model);

                return memoryStream.ToArray();
            }
        }

        #endregion Public Methods
    }
}
