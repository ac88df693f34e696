/*
 * Shows a register value as five decimal strings for the selected path, refreshed each time the
 * Modbus service raises a register request. PathChanged must be called first to pick the register
 * from the code given to the constructor; until then the request handler does nothing. On each
 * request the register is read, then, on the UI dispatcher, its unsigned value is padded to
 * fifteen digits and split into five three-digit groups, each shown as digit, separator, two
 * digits. Dispose detaches the handler from the service.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    public class HexSignalSpeedViewModel : BindableBase, IDisposable
    {
        #region Fields
        private RegisterModel _hexSignalSpeedIncR;
        /// <summary>
        /// Read once when the instance is created, so a later change of UI culture does not affect
        /// the separator used.
        /// </summary>
        private readonly string DECIMAL_SEPARATOR = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

        private ObservableCollection<string> _HexSignalSpeedInc;
        #endregion

        #region Properties
        public ObservableCollection<string> HexSignalSpeedInc
        {
            get { return _HexSignalSpeedInc; }
            set { SetProperty(ref _HexSignalSpeedInc, value); }
        }
        private string _Header;

        public string Header
        {
            get { return _Header; }
            set { SetProperty(ref _Header, value); }
        }


        private IModbus ModbusService { get; set; }
        private INotificationService NotificationService { get; set; }
        private RegisterCodeEnum _hexSignalSpeedCode;
        #endregion
        #region Constructors
        public HexSignalSpeedViewModel(IModbus modbusService, INotificationService notificationService, RegisterCodeEnum hexSignalSpeedCode, string header)
        {
            _hexSignalSpeedCode = hexSignalSpeedCode;
            Header = header;
            ModbusService = modbusService;
            NotificationService = notificationService;
            // Five placeholder entries are created up front so the parser can assign indexes 0 to
            // 4 in place.
            HexSignalSpeedInc = new ObservableCollection<string>(Enumerable.Repeat(0.0f.ToString("0.00"), 5));
            ModbusService.RegistersRequest += ModbusService_RegistersRequest;
        }
        #endregion
        #region Private Methods
        private async void ModbusService_RegistersRequest(Services.Modbus.Models.RegistersRequestModel request)
        {
            // Requests that arrive before a register has been chosen for a path are ignored.
            if(_hexSignalSpeedIncR != null)
            {
                var resultHexSignalSpeedIncR = await ModbusService?.ReadHoldingRegisterAsync(_hexSignalSpeedIncR);
                await HexSignalSpeedParse();
            }
           
           
        }

        private async Task HexSignalSpeedParse()
        {
           await DispatcherExtension.Dispatcher.InvokeAsync(()=> 
            {
                try
                {
                    ulong value = _hexSignalSpeedIncR.Value.Convert<ulong>();
                    string strValue = value.ToString();
                    int remainder = strValue.Length;
                    // Values with more than fifteen digits leave the displayed groups as they
                    // were.
                    if(remainder > 15)
                    {
                        return;
                    }
                    // Pads with leading zeros; for example 1234567 (seven digits) becomes
                    // 000000001234567.
                    if(remainder < 15)
                    {
                        //Si es menor a 15 Insertar en posicion 0 ceros.
                        for(int i = 0; i< (15 - remainder);i++)
                        {
                            strValue = strValue.Insert(0, "0");
                        }
                    }

                    // Leading digits go to the highest index: 123456789012345 gives index 4
                    // "1.23", 3 "4.56", 2 "7.89", 1 "0.12" and 0 "3.45" when the separator is a
                    // dot.
                    HexSignalSpeedInc[4] = strValue.Substring(0, 3).Insert(1, DECIMAL_SEPARATOR);
                    HexSignalSpeedInc[3] = strValue.Substring(3, 3).Insert(1, DECIMAL_SEPARATOR);
                    HexSignalSpeedInc[2] = strValue.Substring(6, 3).Insert(1, DECIMAL_SEPARATOR);
                    HexSignalSpeedInc[1] = strValue.Substring(9, 3).Insert(1, DECIMAL_SEPARATOR);
                    HexSignalSpeedInc[0] = strValue.Substring(12, 3).Insert(1, DECIMAL_SEPARATOR);
                }
                catch
                {

                }
                             
            });
        }
        #endregion
        #region Public Methods
        public void PathChanged(IPath selectedPath)
        {
            // If no register is found for the code and path, the null check in the handler stops
            // further reads.
            _hexSignalSpeedIncR = ModbusService.GetRegisterByCode(_hexSignalSpeedCode, selectedPath);
        }
        public void Dispose()
        {
            // Unsubscribing keeps the service from calling into this instance after disposal.
            ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }
        #endregion
        #region Commands
        #endregion
    }
}
