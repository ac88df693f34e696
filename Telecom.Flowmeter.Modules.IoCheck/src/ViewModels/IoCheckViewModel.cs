/*
 * Builds the I/O check screen's port list each time the screen is navigated to. It walks a fixed
 * table of ten junctions and picks a port view model class by junction type, handing each the same
 * Modbus, notification and logger services. Leaving the screen, or arriving at it again, disposes
 * every existing port and empties the list. The selection is cleared before that happens.
 */
using System.Collections.ObjectModel;
using NLog;
using Prism.Mvvm;
using Prism.Regions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.IoCheck.ViewModels
{
    /// <summary>
    /// The I/O check screen: one port view model per port of the meter, built when the screen is
    /// opened and disposed when it is left (which stops polling and ends a pulse output's test mode).
    /// </summary>
    internal sealed class IoCheckViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// The order here is the order of Ports, and the first entry (AI/1) becomes the selected
        /// port. A null port number marks the only port of its type (PI and ETH).
        /// </summary>
        private static readonly JunctionModel[] Junctions =
        {
            new JunctionModel(JunctionTypeEnum.AnalogIn, 1, "AI/1"),
            new JunctionModel(JunctionTypeEnum.AnalogIn, 2, "AI/2"),
            new JunctionModel(JunctionTypeEnum.AnalogOut, 1, "AO/1"),
            new JunctionModel(JunctionTypeEnum.AnalogOut, 2, "AO/2"),
            new JunctionModel(JunctionTypeEnum.PulseIn, null, "PI"),
            new JunctionModel(JunctionTypeEnum.PulseOut, 1, "PO/1"),
            new JunctionModel(JunctionTypeEnum.PulseOut, 2, "PO/2"),
            new JunctionModel(JunctionTypeEnum.RS485, 1, "RS485/1"),
            new JunctionModel(JunctionTypeEnum.RS485, 2, "RS485/2"),
            new JunctionModel(JunctionTypeEnum.Ethernet, null, "ETH"),
        };

        /// <summary>
        /// These services are passed unchanged to every port that CreatePort builds.
        /// </summary>
        private readonly IModbus _modbusService;
        private readonly INotificationService _notificationService;
        private readonly ILogger _logger;
        private IPortViewModel _selectedPort;

        public IoCheckViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger)
        {
            _modbusService = modbusService;
            _notificationService = notificationService;
            _logger = logger;
        }

        /// <summary>
        /// Getter-only and never replaced; it is refilled in place, so bindings to the collection
        /// stay attached across visits.
        /// </summary>
        public ObservableCollection<IPortViewModel> Ports { get; } = new ObservableCollection<IPortViewModel>();

        public IPortViewModel SelectedPort
        {
            get => _selectedPort;
            set => SetProperty(ref _selectedPort, value);
        }

        /// <summary>
        /// Always true, so Prism reuses this same instance on every navigation to the view rather
        /// than creating a new one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Clears first because the instance is reused, so a repeated navigation disposes the
            // old ports instead of appending a second set.
            ClearPorts();
            foreach (var junction in Junctions)
            {
                Ports.Add(CreatePort(junction));
            }

            // Junctions is never empty, so index 0 exists; AI/1 is selected on arrival.
            SelectedPort = Ports[0];
        }

        public void OnNavigatedFrom(NavigationContext navigationContext) => ClearPorts();

        /// <summary>
        /// Maps each junction type to its port class. Any type not listed falls to the default
        /// branch, which in the Junctions table is only Ethernet.
        /// </summary>
        private IPortViewModel CreatePort(JunctionModel junction)
        {
            switch (junction.JunctionType)
            {
                case JunctionTypeEnum.AnalogIn:
                    return new AnalogInPortViewModel(_modbusService, _notificationService, _logger, junction);
                case JunctionTypeEnum.AnalogOut:
                    return new AnalogOutPortViewModel(_modbusService, _notificationService, _logger, junction);
                case JunctionTypeEnum.PulseIn:
                    return new PulseInPortViewModel(_modbusService, _notificationService, _logger, junction);
                case JunctionTypeEnum.PulseOut:
                    return new PulseOutPortViewModel(_modbusService, _notificationService, _logger, junction);
                case JunctionTypeEnum.RS485:
                    return new SerialPortViewModel(_modbusService, _notificationService, _logger, junction);
                default:
                    return new EthernetPortViewModel(_modbusService, _notificationService, _logger, junction);
            }
        }

        private void ClearPorts()
        {
            // The selection is set to null before disposal, so bindings to SelectedPort let go of
            // the port before it is disposed.
            SelectedPort = null;
            foreach (var port in Ports)
            {
                port.Dispose();
            }

            // Dispose leaves the items in the collection; Clear removes them so the next visit
            // starts empty.
            Ports.Clear();
        }
    }
}
