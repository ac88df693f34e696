/*
 * Manages a device type that exposes no measuring points, names itself after its device type
 * whatever the firmware, logs in through the authentication service while always reporting
 * success, and turns down password changes.
 */
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal class ManagerSecondary : ManagerBase, IManagerDevice
    {
        /// <summary>
        /// This is null rather than an empty array, so code that walks the points must check for
        /// null first.
        /// </summary>
        public IMeasurePoint[] MeasuringPoints => null;

        #region Constructors

        public ManagerSecondary(DeviceTypeModel deviceType, IConnectionSetting connectionSettingModel, ISqliteAccessService sqliteAccessService, IAuthentication authenticationService, ILogger logger) : base(deviceType, connectionSettingModel, sqliteAccessService, authenticationService, logger)
        {
        }

        #endregion

        #region Methods

        #region Public Methods

        public override string GetDeviceName(int firmWareId)
        {
            // The firmware id is ignored, so every firmware gets the same name.
            return DeviceType.Name;
        }

        public override Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare, IdentityModel identity)
        {
            // Login runs synchronously before the task is built, and the device type and firmware
            // arguments are not used.
            AuthenticationService.Login(identity.User, identity.Password);

            // Success does not depend on what Login did, because the task is already completed
            // with true.
            return Task.FromResult(true);
        }

        /// <summary>
        /// This device keeps no password, so there is none to change.
        /// </summary>
        public override bool ChangePassword(string login, string password)
        {
            // Neither argument is read, so every call returns false.
            return false;
        }

        #endregion

        #endregion
    }
}
