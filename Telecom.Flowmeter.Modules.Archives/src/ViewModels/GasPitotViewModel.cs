/*
 * View-model for a Pitot gas archive that binds the base class to a reader of GasPitotRecordDto
 * records and also shows the custom archive's aggregation interval. The constructor creates the
 * reader, subscribes the base handler, loads starting values in the background and builds the
 * status flags. Dispose removes the subscription and disposes the reader.
 */
#region Usings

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
    internal class GasPitotViewModel : BaseViewModel<GasPitotRecordDto>
    {
        #region Public properties

        /// <summary>
        /// Write-only: selecting a row sets the status flags from its Status value, and a null
        /// selection clears every flag with 0.
        /// </summary>
        public GasPitotRecordDto SelectRecordArchive
        {
            set
            {
                BitFlagCollection.SetBitsByValue(value?.Status ?? 0);
            }
        }

        private string _aggregateInterval;

        public string AggregateInterval
        {
            get { return _aggregateInterval; }
            set { SetProperty(ref _aggregateInterval, value); }
        }
        #endregion

        #region ctor

        public GasPitotViewModel(IUnityContainer container, ArchiveType archiveType) : base(container, archiveType)
        {
            // The reader comes from the service's ContextStrategy and must be assigned before the
            // subscription and SetStartValueProperty, which both use it.
            _archivesServices = new ArchiveService<GasPitotRecordDto>(new GasPitotReader(ModbusService, archiveType))
                .ContextStrategy;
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
        /// Register queries run on the thread pool, so the constructor does not wait for them.
        /// RecordingType is set before CountRecord so the overflow check sees the current mode. The
        /// warning threshold is the maximum minus 10, the same margin as CountRecordBeforeWarring.
        /// A missing register surfaces as ArgumentNullException, whose ParamName goes into the
        /// message.
        /// </summary>
        private void SetStartValueProperty()
        {
            RecordArchive = new ObservableCollection<GasPitotRecordDto>();
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    _archivesServices.CheckRegisterForNull();
                    CountRecordMaximum = _archivesServices.CountRecordMaximum;
                    CountRecordWarring = CountRecordMaximum - 10;
                    IsCrcError = await _archivesServices.GetStatusBitCrcErrorAsync();
                    RecordingType = await _archivesServices.GetTypeRecordingModeAsync();
                    CountRecord = await _archivesServices.GetCurrentIndexArchiveAsync();
                    AggregateInterval = await _archivesServices.GetIntervalRecordCustomArchiveAsync();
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
