/*
 * Modal window that closes itself when the Modbus service reports a disconnection. It records its
 * creating thread so the close can be marshalled back there. It unsubscribes from the service when
 * it closes.
 */
using System.Windows;
using System.Windows.Threading;

using System.ComponentModel;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Thread = System.Threading.Thread;


namespace Telecom.Flowmeter.Modules.MeterReading.Views
{
    /// <summary>
    /// Interaction logic for ModalWindow.xaml
    /// </summary>
    public partial class ModalWindow : Window
    {
        private IModbus _modbusService;
        private Thread _thread;

        #region Constructors

        public ModalWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Stored so that a ConnectionChanged event raised on another thread can find this
            // window's dispatcher.
            _thread = Thread.CurrentThread;
        }

        public ModalWindow(IModbus modbusService) : this()
        {
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        #endregion
        
        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                // InvokeAsync queues Close on the window's thread without blocking the thread that
                // raised the event.
                Dispatcher.FromThread(_thread).InvokeAsync(() =>
                {
                    Close();
                });
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // The parameterless constructor leaves the service null, so there is nothing to
            // unsubscribe.
            if (_modbusService != null)
            {
                _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            }
            
        }

    }
}
