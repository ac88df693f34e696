/*
 * Connects, disconnects and reconnects a saved device through the Modbus service while a
 * cancellable busy indicator is shown. Connect deserializes the device's stored connection
 * settings and reloads its device type from SQLite. It also passes an authentication callback that
 * picks the first user without a password. Reconnect runs Disconnect and then Connect, and reports
 * the resulting connection state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Services
{
    public sealed class DeviceConnectionService
    {
        private IModbus _modbusService;
        private ISqliteAccessService _sqliteAccessService;
        private IEventAggregator _eventAggregatorService;
        private IBusyIndicatorService _busyIndicatorService;

        public DeviceConnectionService(IModbus modbusService, ISqliteAccessService sqliteAccessService, IEventAggregator eventAggregatorService, IBusyIndicatorService indicatorService)
        {
            if (modbusService is null)
            {
                throw new ArgumentNullException("modbusService");
            }

            if (sqliteAccessService is null)
            {
                throw new ArgumentNullException("sqliteAccessService");
            }

            if (eventAggregatorService is null)
            {
                throw new ArgumentNullException("eventAggregatorService");
            }

            if (indicatorService is null)
            {
                throw new ArgumentNullException("indicatorService");
            }

            this._modbusService = modbusService;
            this._sqliteAccessService = sqliteAccessService;
            this._eventAggregatorService = eventAggregatorService;

            this._busyIndicatorService = indicatorService;
        }

        public async Task Connect(DeviceModel model)
        {
            // Cancelling from the busy indicator both signals this token to the pending
            // ConnectDeviceAsync and disposes the Modbus service itself.
            var cancellationToken = new CancellationTokenSource();

            _busyIndicatorService.Show(new BusyIndicatorWait()
            {
                Title = Resources.DeviceSearch,
                CancelCallback = () =>
                {
                    cancellationToken.Cancel();
                    _modbusService.Dispose();
                }
            });

            try
            {
                var connectionSettings = ModbusConverter.Deserialize<IConnectionSetting>(model.ConnectionSetting);
                // The device type is fetched by id from SQLite instead of using model.DeviceType
                // directly.
                var deviceType = this._sqliteAccessService.DeviceTypes.Get(model.DeviceType.Id);

                var promiseConnectResult = await _modbusService.ConnectDeviceAsync(connectionSettings, cancellationToken.Token, deviceType, Authentication);
            }
            finally
            {
                // Hide runs in finally, so the indicator closes even when deserialization, the
                // lookup or the connection throws, including after cancellation.
                _busyIndicatorService.Hide();
            }
        }

        /// <summary>
        /// The model argument is not used; the service disconnects whatever device it currently
        /// holds.
        /// </summary>
        public async Task Disconnect(DeviceModel model)
        {
            await _modbusService.DisconnectDeviceAsync();
        }

        public async Task<bool> Reconnect(DeviceModel model)
        {
            await Disconnect(model);

            // If the service still reports a connection after disconnecting, no new connection is
            // attempted and false is returned.
            if (_modbusService.IsConnected)
            {
                return false;
            }

            await Connect(model);
            return _modbusService.IsConnected;
        }

        private IdentityModel Authentication(BusinessAccess.Models.DeviceTypeModel deviceType)
        {
            // Logs in as the first user of the device type whose HasPassword is false, with an
            // empty password; if no such user exists, FirstOrDefault passes null to IdentityModel.
            return new IdentityModel(deviceType.Users.FirstOrDefault(e => !e.HasPassword), string.Empty);
        }
    }
}
