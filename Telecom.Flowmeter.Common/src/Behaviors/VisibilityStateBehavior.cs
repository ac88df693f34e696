/*
 * Shows the element only while a device is connected and the current connection type, device group
 * and device type each appear in their allow lists; an empty list accepts any value. On attach it
 * resolves IModbus from the container and subscribes to ConnectionChanged before the base class
 * registers HasPermission with the TagObject. Each connection change queues a re-check on the
 * application dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public class VisibilityStateBehavior : TagAssociatedBehavior
    {
        /// <summary>
        /// Registered without a default value; the constructor gives each instance its own list,
        /// since a list default in metadata would be shared by every instance.
        /// </summary>
        public static readonly DependencyProperty AllowDeviceGroupProperty = DependencyProperty.Register("AllowDeviceGroup", typeof(List<DeviceGroupEnum>), typeof(VisibilityStateBehavior));
        public static readonly DependencyProperty AllowDeviceTypeProperty = DependencyProperty.Register("AllowDeviceType", typeof(List<DeviceTypeEnum>), typeof(VisibilityStateBehavior));
        public static readonly DependencyProperty AllowConnectionTypeProperty = DependencyProperty.Register("AllowConnectionType", typeof(List<ConnectionTypeEnum>), typeof(VisibilityStateBehavior));

        public List<DeviceGroupEnum> AllowDeviceGroup
        {
            get => GetValue(AllowDeviceGroupProperty) as List<DeviceGroupEnum>;
            set => SetValue(AllowDeviceGroupProperty, value);
        }

        public List<ConnectionTypeEnum> AllowConnectionType
        {
            get => GetValue(AllowConnectionTypeProperty) as List<ConnectionTypeEnum>;
            set => SetValue(AllowConnectionTypeProperty, value);
        }

        public List<DeviceTypeEnum> AllowDeviceType
        {
            get => GetValue(AllowDeviceTypeProperty) as List<DeviceTypeEnum>;
            set => SetValue(AllowDeviceTypeProperty, value);
        }

        private IModbus _modbusService;

        public VisibilityStateBehavior()
        {
            AllowConnectionType = new List<ConnectionTypeEnum>();
            AllowDeviceGroup = new List<DeviceGroupEnum>();
            AllowDeviceType = new List<DeviceTypeEnum>();
        }

        protected override void OnAttached()
        {
            // Set before base.OnAttached because the base registration calls HasPermission at
            // once.
            _modbusService = UnityContainerExtension.GetService<IModbus>();
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
            base.OnAttached();
        }

        private void UpdatePermission()
        {
            if (AssociatedObject.Tag is TagObject to)
                to.UpdatePermission();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            // After detaching, HasPermission returns false for any later TagObject re-check.
            _modbusService = null;
        }

        protected override bool HasPermission()
        {
            if (_modbusService == null)
                return false;

            // All three checks run, and any false hides the element. When no device is connected
            // the group and type checks fail even with empty lists, so the element is hidden.
            return HasPermissionConnectionType() & HasPermissionDeviceGroup() & HasPermissionDeviceType();
        }

        private bool HasPermissionConnectionType()
        {
            if (AllowConnectionType.Count == 0)
                return true;

            return AllowConnectionType.Any(a => a == _modbusService.ConnectionType);
        }

        private bool HasPermissionDeviceType()
        {
            if (!_modbusService.IsConnected)
                return false;

            if (AllowDeviceType.Count == 0)
                return true;

            // GetDeviceType yields null when no device object is present, and null equals no enum
            // value, so a non-empty list then rejects.
            return AllowDeviceType.Any(a => a == GetDeviceType());
        }

        private bool HasPermissionDeviceGroup()
        {
            if (!_modbusService.IsConnected)
                return false;

            if (AllowDeviceGroup.Count == 0)
                return true;

            return AllowDeviceGroup.Any(a => a == GetDeviceGroup());
        }

        private DeviceGroupEnum? GetDeviceGroup()
        {
            // The null-conditional guards only the service and ConnectedDevice; Device, its
            // DeviceType and DeviceGroup are assumed present once ConnectedDevice is set.
            return _modbusService?.ConnectedDevice?.Device.DeviceType.DeviceGroup.Code;
        }

        private DeviceTypeEnum? GetDeviceType()
        {
            return _modbusService?.ConnectedDevice?.Device.DeviceType.Code;
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            // Does nothing when there is no current Application; otherwise the re-check runs on
            // the UI dispatcher at Background priority.
            System.Windows.Application.Current?.Dispatcher?.BeginInvoke(new System.Action(() => UpdatePermission()), DispatcherPriority.Background);
        }
    }
}
