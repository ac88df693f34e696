/*
 * Holds one application user's data for the business layer: a name, a login, a device code, an
 * order number, whether a password is set, and a list of device type models. Every property writes
 * its backing field through SetProperty, which it inherits from BaseModel, so all the setters
 * share one path.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Пользователь приложения.
    /// </summary>
    public class UserModel : BaseModel
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        private string _Login;
        public string Login
        {
            get { return _Login; }
            set { SetProperty(ref _Login, value); }
        }

        private int _CodeOnDevice;
        public int CodeOnDevice
        {
            get { return _CodeOnDevice; }
            set { SetProperty(ref _CodeOnDevice, value); }
        }

        private int _Order;
        public int Order
        {
            get { return _Order; }
            set { SetProperty(ref _Order, value); }
        }

        private bool _HasPassword;
        public bool HasPassword
        {
            get { return _HasPassword; }
            set { SetProperty(ref _HasPassword, value); }
        }

        /// <summary>
        /// Only assigning a whole new list goes through SetProperty. Adding items to the current
        /// list, or removing them, sets no property.
        /// </summary>
        private List<DeviceTypeModel> _DeviceTypes;
        public List<DeviceTypeModel> DeviceTypes
        {
            get { return _DeviceTypes; }
            set { SetProperty(ref _DeviceTypes, value); }
        }

    }
}
