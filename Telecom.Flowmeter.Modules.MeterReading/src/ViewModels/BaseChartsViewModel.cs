/*
 * Opens the extra windows behind the base charts view: a modal counters-data dialog, a chart
 * timeline window, and navigation to the device-info report. The counters dialog runs on the UI
 * thread and blocks until closed. The timeline window gets its own STA thread and dispatcher, held
 * in two static fields, so every instance of this view model shares one timeline window. While
 * that window is open, the command brings it forward instead of opening another. Closing it clears
 * both statics and shuts its dispatcher down, so the next command starts a fresh thread.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Modules.MeterReading.Views;
using Telecom.Flowmeter.Services.Modbus;
using Unity;
using Prism.Mvvm;
using Prism.Commands;
using Prism.Regions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Unity.Resolution;
using System.Windows.Threading;
using System.Threading;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    /// <summary>
    /// ViewModel для view: Views/BaseChartsView.xaml
    /// </summary>
    internal class BaseChartsViewModel : BindableBase, IDisposable
    {
        #region Fields.
        private IModbus _modbusService;
        private IUnityContainer _container;

        private DelegateCommand _ChartTimeLineCommand;
        private DelegateCommand _CountersDataCommand;
        private DelegateCommand _DeviceInfoCommand;

        /// <summary>
        /// Static, so every instance of this view model sees the same window thread; it is non-null
        /// from the first timeline command until that window's Closed handler runs.
        /// </summary>
        private static Thread _thread;
        /// <summary>
        /// Created and used only on the thread held in _thread; other threads must reach it through
        /// that thread's dispatcher.
        /// </summary>
        private static ModalWindow _modalWindow;

        private bool _IsVisibleReport;
        #endregion Fields.

        #region CTOR.
        public BaseChartsViewModel(IUnityContainer container, IModbus modbusService)
        {
            _modbusService = modbusService;
            _container = container;

            #region Commands.
            ChartTimeLineCommand = new DelegateCommand(ChartTimeLineExecute);
            CountersDataCommand = new DelegateCommand(CountersDataExecute);
            DeviceInfoCommand = new DelegateCommand(DeviceInfoCommandExecute);
            #endregion Commands.

            _IsVisibleReport = false;
        }
        #endregion CTOR.

        #region Private
        /// <summary>
        /// Shows a new counters-data dialog centred over the main window and returns only after the
        /// user closes it, since ShowDialog blocks the calling UI thread.
        /// </summary>
        private void CountersDataExecute()
        {
            Window modalWindow = new Window()
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                WindowState = WindowState.Normal,
                Style = Application.Current.Resources["PopupWindowAutoSizeStyle"] as Style,
                SizeToContent = SizeToContent.WidthAndHeight,
                Owner = Application.Current.MainWindow
            };

            #region Closed.
            // Disposes the view on close when it implements IDisposable, so whatever it holds is
            // released with the window.
            modalWindow.Closed += (object d, EventArgs e) =>
            {
                IDisposable disposabledContent = modalWindow.Content as IDisposable;
                if (disposabledContent != null)
                    disposabledContent.Dispose();

                modalWindow = null;
            };
            #endregion Closed.

            // A new view is resolved from the container on each command, so no state carries over
            // between dialogs.
            modalWindow.Content = _container.Resolve<CountersDataView>();
            modalWindow.ResizeMode = System.Windows.ResizeMode.NoResize;
            modalWindow.Icon = new BitmapImage(new Uri("pack://application:,,,/Telecom.Flowmeter.Modules.MeterReading;component/icon.ico"));
            modalWindow.ShowDialog();
        }
        /// <summary>
        /// First call: starts a thread that builds and shows the timeline window and then pumps its
        /// messages. Later calls while that thread exists: restore and activate the existing window
        /// through its dispatcher.
        /// </summary>
        private void ChartTimeLineExecute()
        {
            if (_thread == null)
            {
                _thread = new Thread(() =>
                {
                    _modalWindow = new ModalWindow(_modbusService);

                    #region Closed.
                    _modalWindow.Closed += (object d, EventArgs e) =>
                    {
                        IDisposable disposabledContent = _modalWindow.Content as IDisposable;
                        if (disposabledContent != null)
                            disposabledContent.Dispose();

                        _modalWindow = null;

                        // Ends Dispatcher.Run below on this window thread, which lets the thread
                        // finish.
                        Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);

                        // Clearing the static lets the next timeline command take the first branch
                        // and start a new window thread.
                        _thread = null;
                    };
                    #endregion Closed.

                    _modalWindow.Content = _container.Resolve<ChartTimeLineView>();

                    _modalWindow.ResizeMode = System.Windows.ResizeMode.CanResize;
                    // Show, not ShowDialog, so the window stays modeless on its own thread.
                    _modalWindow.Show();

                    // Pumps this thread's message loop; it returns only after the shutdown
                    // requested in Closed.
                    Dispatcher.Run();
                });
                // WPF windows can only be created on STA threads; without this the window
                // constructor would throw.
                _thread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive, so closing the application
                // is not held up by an open timeline window.
                _thread.IsBackground = true;
                _thread.Start();
            }
            else
            {
                // The window must be accessed on its owning thread; a call from the main thread
                // would throw.
                // The thread may not have created its dispatcher yet, or may have just been cleared
                // by Closed; there is then no window to bring forward.
                Thread thread = _thread;
                Dispatcher dispatcher = thread != null ? Dispatcher.FromThread(thread) : null;
                if (dispatcher == null)
                    return;

                // Invoke blocks the caller until the window thread has run the delegate.
                dispatcher.Invoke(() =>
                {
                    if (_modalWindow != null)
                    {
                        if (_modalWindow.WindowState == WindowState.Minimized)
                            _modalWindow.WindowState = WindowState.Normal;

                        _modalWindow.Activate();
                    }
                });
            }
        }
        /// <summary>
        /// Видимость надписи для кнопок просмотра архива.
        /// </summary>
        private bool SetButtonReportsVisible()
        {
            // Reads the data-size register, converts it to ushort, and returns true only for 4096
            // ≤ size < 8192: 4096 and 8191 give true, 4095 and 8192 give false.
            ushort size = (ushort)ModbusConverter.Convert1(_modbusService.GetRegisterByCode(RegisterCodeEnum.RegisterMemoryMap_DataSizeMemm, (string)null).Value, typeof(ushort));
            if (size >= 4096 && size < 8192)
                return true;

            return false;
        }
        private void DeviceInfoCommandExecute()
        {
            // The region manager comes from a static container lookup, not from the injected
            // container.
            var regionManager = UnityContainerExtension.GetService<IRegionManager>();
            regionManager.RequestNavigate("MainContentMiddleRegion", "ReportDeviceInfo");
        }
        #endregion Private

        #region IDisposable.
        /// <summary>
        /// Drops the references this instance holds; the static timeline window and its thread are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            ChartTimeLineCommand = null;

            _modbusService = null;
            _container = null;
        }
        #endregion IDisposable.

        #region Public Properties
        /// <summary>
        /// SetProperty on these properties raises PropertyChanged only when the new value differs
        /// from the stored one.
        /// </summary>
        public DelegateCommand CountersDataCommand
        {
            get { return _CountersDataCommand; }
            set { SetProperty(ref _CountersDataCommand, value); }
        }

        public DelegateCommand ChartTimeLineCommand
        {
            get { return _ChartTimeLineCommand; }
            set { SetProperty(ref _ChartTimeLineCommand, value); }
        }
        
        public DelegateCommand DeviceInfoCommand
        {
            get { return _DeviceInfoCommand; }
            set { SetProperty(ref _DeviceInfoCommand, value); }
        }

        public bool IsVisibleReport
        {
            get { return _IsVisibleReport; }
            set { SetProperty(ref _IsVisibleReport, value); }
        }
        #endregion Public Properties
    }
}
