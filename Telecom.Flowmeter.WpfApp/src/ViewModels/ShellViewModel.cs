/*
 * Backs the main window by showing whichever busy indicator is published on BusyIndicatorEvent. It
 * also exposes the navigation service resolved from the container, the window title and the
 * notification position from settings, and it starts disconnecting the device when the main window
 * closes.
 */
using Prism.Events;
using Prism.Mvvm;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.Modbus;
using Notifications.Wpf.Controls;
using System;
using System.Windows;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Settings.Enums;
using Telecom.Flowmeter.WpfApp.Services;
using Unity;
using Unity.Resolution;

namespace Telecom.Flowmeter.WpfApp.ViewModels
{
    internal class ShellViewModel : BindableBase
    {
        private IBusyIndicator _BusyIndicatorDataContext;
        private IEventAggregator _eventAggregator;
        private readonly IUnityContainer _container;
        private readonly ISettingsService _settingsService;
        private NavigateService _NavigateService;
        private readonly IModbus _modbusService;

        public ShellViewModel(ISettingsService settingsService, IModbus modbusService, IEventAggregator eventAggregator, IUnityContainer container)
        {
            _settingsService = settingsService;
            _eventAggregator = eventAggregator;
            _container = container;
            _modbusService = modbusService;
            _eventAggregator.GetEvent<BusyIndicatorEvent>().Subscribe((IBusyIndicator busyIndicatorDataContext) =>
            {
                BusyIndicatorDataContext = busyIndicatorDataContext;

            }, ThreadOption.UIThread);
            NavigateService = _container.Resolve<NavigateService>();

            // Requires Application.Current.MainWindow to be set when this view model is built.
            Application.Current.MainWindow.Closed += MainWindow_Closed;
        }
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // The disconnect task is not awaited, so closing the window does not wait for it to
            // finish.
            _modbusService?.DisconnectDeviceAsync();
        }
        public NavigateService NavigateService
        {
            get { return _NavigateService; }
            set { SetProperty(ref _NavigateService, value); }
        }
        public NotificationPosition Position
        {
            get {

                var notificationPosition = _settingsService.NotificationPosition;

                // Default maps to BottomRight, and any other value is cast by its number, so the
                // settings enum must share numbers with NotificationPosition.
                if (notificationPosition == NotificationPositionEnum.Default)
                    return NotificationPosition.BottomRight;

                return (NotificationPosition)notificationPosition;


            }
        }
        public string Title => $"{Properties.Resources.WindowTitle} {Common.Assemblies.Version}";

        public IBusyIndicator BusyIndicatorDataContext
        {
            get
            {
                return _BusyIndicatorDataContext;
            }
            set
            {
                SetProperty(ref _BusyIndicatorDataContext, value);
            }
        }
    }
}
