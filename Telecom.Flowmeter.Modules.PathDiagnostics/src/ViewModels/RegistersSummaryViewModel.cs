/*
 * Keeps a two-row summary, AGC and then SNR, of the A and B sensor registers for the path last
 * passed to PathChanged. Whenever the Modbus service raises RegistersRequest, every row re-raises
 * its sensor change notifications so bound views re-read the values. The constructor subscribes to
 * that event and Dispose unsubscribes, so the instance keeps receiving refreshes until it is
 * disposed.
 */
#region Usings

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.PathDiagnostics.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

#endregion

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    public class RegistersSummaryViewModel : BindableBase, IDisposable
    {
        #region Fields

        private ObservableCollection<RegisterSummuryModel> _RegistersSummary;

        private IModbus ModbusService { get; set; }

        #endregion

        #region Constructors

        public RegistersSummaryViewModel(IModbus modbusService)
        {
            RegistersSummary = new ObservableCollection<RegisterSummuryModel>();
            ModbusService = modbusService;
            // This subscription keeps the service holding a reference to this instance until
            // Dispose removes the handler.
            ModbusService.RegistersRequest += ModbusService_RegistersRequest;
        }

        #endregion

        #region

        private void ModbusService_RegistersRequest(Telecom.Flowmeter.Services.Modbus.Models.RegistersRequestModel request)
        {
            // The property is read once into a local, so the null check and the loop work on the
            // same collection even if RegistersSummary is replaced while the handler runs.
            var registers = RegistersSummary;

            if (registers is null) return;

            // The rows are notified in parallel through PLINQ, so the order in which rows raise
            // their notifications is not fixed.
            registers.AsParallel().ForAll(e =>
            {
                e.SensorsRaisePropertyChanged();
            });
        }

        #endregion

        #region Properties

        public ObservableCollection<RegisterSummuryModel> RegistersSummary
        {
            get => _RegistersSummary;
            set => SetProperty(ref _RegistersSummary, value);
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }

        public void PathChanged(IPath selectedPath)
        {
            // All four registers are looked up before the collection is cleared, so the old rows
            // stay visible until the new values are ready.
            var agcSensorA = ModbusService.GetRegisterByCode(RegisterCodeEnum.AGCA, selectedPath);
            var agcSensorB = ModbusService.GetRegisterByCode(RegisterCodeEnum.AGCB, selectedPath);
            var snrSensorA = ModbusService.GetRegisterByCode(RegisterCodeEnum.SNRA, selectedPath);
            var snrSensorB = ModbusService.GetRegisterByCode(RegisterCodeEnum.SNRB, selectedPath);

            // Clearing drops the previous path's rows, so after each call the collection holds
            // only the two rows added below.
            RegistersSummary?.Clear();

            RegistersSummary?.Add(new RegisterSummuryModel
            {
                Name = "AGC",
                SensorA = agcSensorA,
                SensorB = agcSensorB,
            });

            RegistersSummary?.Add(new RegisterSummuryModel
            {
                Name = "SNR",
                SensorA = snrSensorA,
                SensorB = snrSensorB,
            });
        }

        #endregion
    }
}
