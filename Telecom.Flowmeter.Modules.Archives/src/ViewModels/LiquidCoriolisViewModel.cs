/*
 * View-model for a Coriolis liquid archive that binds the base class to a reader of
 * LiquidCoriolisRecordDto records. The constructor creates the reader, subscribes the base
 * handler, loads starting values in the background and builds the status flags. Dispose removes
 * the subscription and disposes the reader.
 */
#region Usings

using Prism.Modularity;
using System;
using System.Collections.ObjectModel;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Properties;
using Telecom.Flowmeter.Modules.Archives.Reader.Impl;
using Unity;

#endregion

namespace Telecom.Flowmeter.Modules.Archives.ViewModels
{
    internal class LiquidCoriolisViewModel : BaseViewModel<LiquidCoriolisRecordDto>
    {
        #region Private fileds
        LiquidCoriolisRecordDto _currentRow;
        #endregion

        #region Public properties

        /// <summary>
        /// Keeps the selected row for binding; the status flags are set from its Status value
        /// first, and a null selection clears every flag with 0.
        /// </summary>
        public LiquidCoriolisRecordDto SelectRecordArchive
        {
            get => _currentRow;
            set
            {
                BitFlagCollection.SetBitsByValue(value?.Status ?? 0);
                SetProperty(ref _currentRow, value);
            }
        }

        #endregion

        #region ctor

        public LiquidCoriolisViewModel(IUnityContainer container, ArchiveType archiveType) : base(container, archiveType)
        {
            // The reader is taken from the service's ContextStrategy and must exist before the
            // subscription and SetStartValueProperty use it.
            _archivesServices = new ArchiveService<LiquidCoriolisRecordDto>(new LiquidCoriolisReader(ModbusService, archiveType)).ContextStrategy;
            _archivesServices.RecordArchiveReceived += RecordArchiveReceivedEvent;

            SetStartValueProperty();
            LoadEventStatusArchive();
        }

        #endregion

        public override void Dispose()
        {
            base.Dispose();
            _archivesServices.RecordArchiveReceived -= RecordArchiveReceivedEvent;
            _archivesServices.Dispose();
        }
        #region Helpers
        /// <summary>
        /// Register queries run on the thread pool, so construction does not wait. RecordingType is
        /// set before CountRecord so the overflow check sees the current mode. A missing register
        /// surfaces as ArgumentNullException, whose ParamName is named in the notification;
        /// InvalidOperationException shows a general initialisation error.
        /// </summary>
        private void SetStartValueProperty()
        {
            RecordArchive = new ObservableCollection<LiquidCoriolisRecordDto>();
            System.Threading.Tasks.Task.Run(
                async () =>
                {
                    try
                    {
                        _archivesServices.CheckRegisterForNull();
                        CountRecordMaximum = _archivesServices.CountRecordMaximum;
                        CountRecordWarring = CountRecordMaximum - 10;
                        IsCrcError = await _archivesServices.GetStatusBitCrcErrorAsync();
                        RecordingType = await _archivesServices.GetTypeRecordingModeAsync();
                        CountRecord = await _archivesServices.GetCurrentIndexArchiveAsync();
                    }
                    catch (InvalidOperationException ex)
                    {
                        Logger.Error(ex);
                        NotificationService.ShowError(Resources.ErrorInit, true);
                    }
                    catch (ArgumentNullException exception)
                    {
                        Logger.Error(exception);
                        NotificationService.ShowError(string.Format(Resources.NoRegisterDatabase, exception.ParamName), true);
                    }
                });
        }

        #endregion
    }
}
