/*
 * Presents the Ethernet port, which has a name and a wiring picture but no register mappings, so
 * nothing is read or written for it. The constructor only sets DisplayName, and the picture is
 * built from the device name, head type and contacts.
 */
using System.Windows.Media;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.Modules.IoCheck.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    internal sealed class EthernetPortViewModel : PortViewModel
    {
        private string _DisplayName;

        public EthernetPortViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, JunctionModel junction) 
            : base(modbusService, notificationService, logger, junction)
        {
            DisplayName = Resources.Ethernet;
        }

        protected override DrawingImage GetImageSource()
        {
            // Like the analog ports, a device without an Ethernet picture yields no image.
            var imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name,
                ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.Ethernet, null);
            return imageSource?.GetImage();
        }

        protected override bool InitRegisterMappings()
        {
            // No mappings are added, and false reports that this port has none.
            return false;
        }
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }
    }
}
