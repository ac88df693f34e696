/*
 * Bridges a map page shown in a WPF WebBrowser and the device's GPS registers over Modbus.
 * Navigate loads the embedded Map.html. Ready reads the device position and the configured region
 * and passes them as JSON to the page's AddDevice script. Reading the region also caches its
 * latitude, longitude and radius registers in fields, and WriteExecuted writes an edited region to
 * them, so Ready must run first. Coordinates reach the page as decimal degrees and are stored on
 * the device as degrees times 100 plus minutes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using NLog;
using Newtonsoft.Json;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class ObjectForScriptingHelper : IDisposable
    {
        private IModbus _modbusService;
        private WebBrowser _browser;
        private INotificationService _notificationService;
        private RegisterModel _regionGPSLatitudeR;
        private RegisterModel _regionGPSLongitudeR;
        private RegisterModel _regionGPSRadiusR;
        private ILogger _logger;

        public event EventHandler ChangedRegionEvent;

        public ObjectForScriptingHelper(WebBrowser browser, IModbus modbusService, INotificationService notificationService, ILogger logger)
        {
            _notificationService = notificationService;
            _modbusService = modbusService;
            _browser = browser;
            _logger = logger;
        }

        /// <summary>
        /// Writes nothing when IsChanged is false. Otherwise it converts latitude and longitude to
        /// the device form and writes the three region registers in order. Any exception from
        /// parsing or writing shows the error notification, and writes that finished before the
        /// failure stay in place.
        /// </summary>
        public void WriteExecuted(string json)
        {
            try
            {
                var region = JsonConvert.DeserializeObject<RegionJson>(json);
                if (!region.IsChanged)
                {
                    return;
                }

                _modbusService.WriteRegister(_regionGPSLatitudeR, ModbusConverter.Convert(DegToNmea(region.Latitude)));
                _modbusService.WriteRegister(_regionGPSLongitudeR, ModbusConverter.Convert(DegToNmea(region.Longitude)));
                _modbusService.WriteRegister(_regionGPSRadiusR, ModbusConverter.Convert(region.Radius));

                _notificationService.ShowSuccess(Resources.NewLocationSaved);
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(Resources.NewlocationError);
            }
        }

        public void ChangedRegion()
        {
            // Lets page script report a region edit to subscribers. Nothing happens when no
            // handler is attached.
            ChangedRegionEvent?.Invoke(this, System.EventArgs.Empty);
        }

        public void WriteExecute()
        {
            // Calls the page's own script function of the same name.
            _browser.InvokeScript(nameof(WriteExecute));
        }

        public void Navigate()
        {
            // Runs on the application dispatcher because WPF controls belong to the UI thread. A
            // missing Map.html resource throws inside this call.
            DispatcherExtension.Dispatcher.Invoke(new Action(() =>
            {
                var resourceStream = System.Windows.Application.GetResourceStream(new Uri($"pack://application:,,,/Telecom.Flowmeter.Modules.DeviceSettings;component/Dialogs/GeoLocation/Map.html"));
                if (resourceStream == null)
                {
                    throw new NullReferenceException();
                }

                _browser.NavigateToStream(resourceStream.Stream);
            }));
        }

        public void Ready()
        {
            _browser.InvokeScript("AddDevice", JsonConvert.SerializeObject(GetLocation()));
        }

        private LocationJson GetLocation()
        {
            try
            {
                // IsEditable follows the service's developer flag. If building the payload throws,
                // the error is logged and a non-editable payload with null Device and Region is
                // returned.
                return new LocationJson()
                {
                    IsEditable = _modbusService.AuthService.IsDeveloper,
                    Device = GetDevice(),
                    Region = GetRegion(),
                };
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new LocationJson()
                {
                    IsEditable = false,
                };
            }
        }

        private DeviceJson GetDevice()
        {
            try
            {
                var gpsLatitudeRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.GPSLatitude);
                var gpsLongitudeRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.GPSLongitude);
                var validityGPSRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.ValidityGPS);

                _modbusService.ReadHoldingRegister(gpsLatitudeRegister);
                _modbusService.ReadHoldingRegister(gpsLongitudeRegister);
                _modbusService.ReadHoldingRegister(validityGPSRegister);

                // Each register is refreshed from the device, then its degrees-and-minutes value
                // is converted to decimal degrees for the map.
                var gpsLatitudeValue = NmeaToDegree((gpsLatitudeRegister?.Value).Convert<float>());
                var gpsLongitudeValue = NmeaToDegree((gpsLongitudeRegister?.Value).Convert<float>());
                var isValidity = (validityGPSRegister?.Value).Convert<bool>();

                // Name carries HTML markup for the page. IsInit is set only here, so the fallback
                // below leaves it false.
                return new DeviceJson()
                {
                    Name = $@"<p><b>Название:</b> {_modbusService.ConnectedDevice.Device.Name}</p>
                              <p><b>Серийный номер:</b> {_modbusService.ConnectedDevice.Device.DisplaySerialNumber}</p>
                              <p><b>Широта:</b> {gpsLatitudeValue}</p>
                              <p><b>Долгота:</b> {gpsLongitudeValue}</p>",
                    IsInit = true,
                    Latitude = gpsLatitudeValue,
                    Longitude = gpsLongitudeValue,
                    IsValidity = isValidity
                };
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new DeviceJson();
            }
        }

        /// <summary>
        /// For 55.5 the cast applies before the multiply, so d is 5500, and 5500 + 0.5 * 60 gives
        /// 5530. For -55.5 the result is -5530.
        /// </summary>
        private float DegToNmea(float degValue)
        {
            var d = (int)degValue * 100;
            return d + (degValue - d / 100f) * 60f;
        }

        /// <summary>
        /// Inverse of DegToNmea: 5530 / 100 truncates to 55 whole degrees, and the remaining 30
        /// minutes add 0.5, giving 55.5.
        /// </summary>
        private float NmeaToDegree(float nmeaValue)
        {
            var h = (int)(nmeaValue / 100);

            return h + (nmeaValue - 100 * h) / 60;
        }

        private RegionJson GetRegion()
        {
            try
            {
                // These registers are kept in fields so WriteExecuted writes the edited region
                // back to the same registers.
                this._regionGPSLatitudeR = _modbusService.GetRegisterByCode(RegisterCodeEnum.RegionGPSLatitude);
                this._regionGPSLongitudeR = _modbusService.GetRegisterByCode(RegisterCodeEnum.RegionGPSLongitude);
                this._regionGPSRadiusR = _modbusService.GetRegisterByCode(RegisterCodeEnum.RegionGPSRadius);
                var distanceR = _modbusService.GetRegisterByCode(RegisterCodeEnum.Distance);

                _modbusService.ReadHoldingRegister(_regionGPSLatitudeR);
                _modbusService.ReadHoldingRegister(_regionGPSLongitudeR);
                _modbusService.ReadHoldingRegister(_regionGPSRadiusR);
                _modbusService.ReadHoldingRegister(distanceR);

                var regionLatitude = NmeaToDegree(_regionGPSLatitudeR.Value.Convert<float>());
                var regionLongitude = NmeaToDegree(_regionGPSLongitudeR.Value.Convert<float>());
                var regionRadius = _regionGPSRadiusR.Value.Convert<float>();

                // Radius is passed unconverted and labelled in kilometres. Distance falls back to
                // 0 when its register was not found.
                return new RegionJson()
                {
                    Name = $@"<p><b>Центр региона</b></p>
                              <p><b>Широта:</b> {regionLatitude}</p>
                              <p><b>Долгота:</b> {regionLongitude}</p>
                              <p><b>Радиус:</b> {regionRadius} км</p>",
                    IsInit = true,
                    Latitude = regionLatitude,
                    Longitude = regionLongitude,
                    Radius = regionRadius,
                    Distance = distanceR?.Value.Convert<float>() ?? 0,
                };
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // The default RegionJson has IsInit false and zero coordinates and radius.
                return new RegionJson();
            }
        }

        /// <summary>
        /// Clears the browser's ObjectForScripting before disposing the browser, so page script can
        /// no longer call into this object.
        /// </summary>
        public void Dispose()
        {
            _modbusService = null;
            _logger = null;
            _browser.ObjectForScripting = null;
            _browser?.Dispose();
            _browser = null;


            _regionGPSLatitudeR = null;
            _regionGPSLongitudeR = null;
            _regionGPSRadiusR = null;
        }
    }

    /// <summary>
    /// Serialised by GetRegion for the page and deserialised in WriteExecuted, where only
    /// IsChanged, Latitude, Longitude and Radius are read.
    /// </summary>
    internal class RegionJson
    {
        public string Name { get; set; }
        public float Latitude { get; set; }
        public bool IsInit { get; set; }
        public float Longitude { get; set; }
        public bool IsChanged { get; set; }
        public float Distance { get; set; }
        public float Radius { get; set; }
    }
}
