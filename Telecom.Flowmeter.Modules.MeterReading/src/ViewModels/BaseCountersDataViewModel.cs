/*
 * Base for view models that show a list of counter values and refresh each one whenever the Modbus
 * service raises RegistersRequest. The constructor creates the empty list, lets the subclass fill
 * it through Init, and only then subscribes to the request event. Each refresh runs on the UI
 * dispatcher and reads the items one after another. Dispose unsubscribes and clears the
 * references.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Units;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    internal abstract class BaseCountersDataViewModel : BindableBase, IDisposable
    {
        #region Fields.
        private ObservableCollection<CountersDataModel> _CountersSource;
        #endregion Fields.

        #region CTOR.
        /// <summary>
        /// The abstract Init is called from this constructor, before the derived constructor body
        /// runs, so Init must not depend on fields that the subclass sets in its own constructor.
        /// </summary>
        public BaseCountersDataViewModel(IModbus modbusService,
                                        IUnitsService unitsService)
        {
            this.UnitsService = unitsService;
            this.ModbusService = modbusService;
            this.CountersSource = new ObservableCollection<CountersDataModel>();
            // Runs before the event subscription, so no refresh can see a partly filled list.
            Init();

            this.ModbusService.RegistersRequest += ModbusService_RegistersRequest;
        }

        /// <summary>
        /// Marshals the refresh onto the UI dispatcher so the observable items change on their
        /// owning thread. Items are read one at a time, and the enumerator resumes after each
        /// await, so CountersSource must not be added to or removed from during a pass.
        /// </summary>
        private async void ModbusService_RegistersRequest(Services.Modbus.Models.RegistersRequestModel request)
        {
            await DispatcherExtension.Dispatcher.InvokeAsync<Task>(async () =>
            {
                foreach (var item in CountersSource)
                    await CountersDataModel.ReadAsync(item);
            });
        }
        #endregion CTOR.

        protected abstract void Init();

        #region IDisposable.
        public virtual void Dispose()
        {
            // The service's event keeps a reference to this instance until this line runs, so
            // Dispose must be called to stop refreshes.
            this.ModbusService.RegistersRequest -= ModbusService_RegistersRequest;

            this.ModbusService = null;
            this.CountersSource = null;
        }
        #endregion IDisposable.

        #region Properties. 
        protected IUnitsService UnitsService { get; private set; }
        protected IModbus ModbusService { get; private set; }

        /// <summary>
        /// Starts true, so a view is marked busy until a subclass clears it.
        /// </summary>
        private bool _IsBusy = true;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty<bool>(ref _IsBusy, value); }
        }

        /// <summary>
        /// Расчетные параметры.
        /// </summary>
        public ObservableCollection<CountersDataModel> CountersSource
        {
            get { return _CountersSource; }
            private set { SetProperty<ObservableCollection<CountersDataModel>>(ref _CountersSource, value); }
        }
        #endregion Properties.
    }
}
