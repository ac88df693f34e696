/*
 * Exercises the firmware check, the history-data notificator, notifications, static device info
 * and units services against the fixture's SQLite database. Each test builds its own Unity
 * container of singletons, so two resolves within one test share state and separate tests do not.
 * The units test seeds a distance group, resolves UnitsService and drives its private connect-time
 * setup through reflection before checking conversions. The firmware test points the stored
 * firmware-server setting at FirmwareServerStandIn, an HttpListener on a free loopback port, and
 * writes the old setting back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Services.CheckFirmware;
using Telecom.Flowmeter.Services.HistoryData.Notificators;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.StaticDeviceInfo;
using Telecom.Flowmeter.Services.Units;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The services of Services.CheckFirmware, Services.HistoryData, Services.Notification, Services.StaticDeviceInfo and Services.Units over the test database, resolved from a container
    /// as App.RegisterTypes registers them (Prism adds the event aggregator).
    /// </summary>
    public class ServicesTests : IClassFixture<SqliteDatabaseFixture>
    {
        private readonly SqliteDatabaseFixture _db;

        public ServicesTests(SqliteDatabaseFixture db)
        {
            _db = db;
        }

        /// <summary>
        /// Each call gives a new container, so singleton state such as the notification list starts
        /// empty in every test. Services not registered here, IModbus and IUnitsService, are added
        /// by the one test that resolves them.
        /// </summary>
        private static IUnityContainer Container()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            container.RegisterSingleton<IStaticDeviceInfo, StaticDeviceInfoFromJsonService>();
            container.RegisterSingleton<ICheckFirmware, CheckFirmware>();
            return container;
        }

        [Fact]
        public void StaticDeviceInfo_ReadsTheShippedFile()
        {
            // The program ships StaticInfo/StaticModelInfo.json beside itself, holding no model yet.
            var info = Container().Resolve<IStaticDeviceInfo>();

            // The shipped file holds no models, so the array is empty and the lookup by name
            // yields null instead of throwing.
            Assert.Empty(info.GetStaticModelsInfoArray());
            Assert.Null(info.GetModelByName("900"));
        }

        [Fact]
        public void HistoryData_AutoReadErrors_ReachTheNotificationSubscribers()
        {
            var notifications = Container().Resolve<INotificationService>();
            var notificator = new AutoReadModeNotificator(notifications);
            var raised = 0;
            // Counting raises checks that the notificator goes through the service's event as well
            // as its list: one error gives exactly one raise.
            notifications.MessagesChanged += (s, e) => raised++;

            notificator.NotifyError("Archive read failed");

            Assert.Equal(1, raised);
            Assert.Equal("Archive read failed", notifications.Messages.Single().Message);
        }

        [Fact]
        public void Units_ConvertBetweenTwoUnitsOfOneGroup()
        {
            // Distance in metres in the device (firmware default), millimetres chosen on the units page;
            // each unit's formula is its factor to the metre.
            using (var data = new SqliteDataAccessService())
            {
                data.Units.Add(new UnitsEntity { Id = (int)UnitsEnum.Distance, Code = nameof(UnitsEnum.Distance), Name = "Длина", NameEn = "Distance" });
                data.UnitsValues.Add(new UnitsValueEntity { Id = 1, UnitsId = 1, Code = "m", Name = "Meter", NameEn = "Meter", Caption = "м", CaptionEn = "m", Formula = 1 });
                data.UnitsValues.Add(new UnitsValueEntity { Id = 2, UnitsId = 1, Code = "mm", Name = "Millimeter", NameEn = "Millimeter", Caption = "мм", CaptionEn = "mm", Formula = 0.001 });
                // The mode row makes the group custom with value 2 (millimetre) shown, while the
                // default row for the fixture's firmware keeps the device side in value 1 (metre).
                data.UnitsModes.Add(new UnitsModeEntity { Id = 1, UnitsId = 1, Mode = (int)UnitsModeEnum.CustomSettings, UnitsValueId = 2 });
                data.UnitsDefaults.Add(new UnitsDefaultEntity { Id = 1, UnitsId = 1, UnitsValueId = 1, FirmWareId = SqliteDatabaseFixture.FirmWareId });
                data.SaveChanges();
            }
            var container = Container();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<IUnitsService, UnitsService>();
            var units = container.Resolve<IUnitsService>();
            // Before the converter is built, a conversion yields 0 instead of throwing.
            Assert.Equal(0, units.GetUnitsValue(UnitsEnum.Distance, 2));

            // On connecting, the service loads the firmware's defaults and builds its converters inside
            // Dispatcher.Invoke(Action), which Mono lacks; the test does the same steps without it.
            const BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
            // GetProperty, GetField and GetMethod return null for a renamed member, so renaming
            // UnitsDefaults, _UnitsConverter or CreateUnitsConverter makes these lines throw
            // NullReferenceException. The defaults are set before the converter is created, in the
            // same order as on connecting.
            typeof(UnitsService).GetProperty("UnitsDefaults", hidden)
                .SetValue(units, container.Resolve<ISqliteAccessService>().UnitsDefaults.GetAllByFirmWareId(SqliteDatabaseFixture.FirmWareId));
            typeof(UnitsService).GetField("_UnitsConverter", hidden)
                .SetValue(units, typeof(UnitsService).GetMethod("CreateUnitsConverter", hidden).Invoke(units, null));

            // Worked example: 2 in the device unit (metre, factor 1) shown in the chosen unit
            // (millimetre, factor 0.001) is 2 × 1 / 0.001 = 2000.
            Assert.Equal(2000, units.GetUnitsValue(UnitsEnum.Distance, 2));
            Assert.Equal("mm", units.GetCaption(UnitsEnum.Distance).Code);
            Assert.Equal(2000, units.ConvertFrom(1, 2));
            // The reverse direction: 2000 in the current unit (millimetre) back to value 1 (metre)
            // is 2000 × 0.001 / 1 = 2.
            Assert.Equal(2, units.ConvertFromCurrentTo(1, 2000));
            units.Dispose();
        }

        [Fact]
        public async Task CheckFirmware_DownloadsAnAcceptedVersion_NotARefusedOne()
        {
            var container = Container();
            var settings = container.Resolve<ISettingsService>();
            // The current server setting is read first so that the finally block can write it
            // back.
            var before = settings.ReadRegister("FirmwareServer", "https://firmware.example");
            using (var server = new FirmwareServerStandIn())
            {
                // The firmware server setting points the check at the stand-in on 127.0.0.1.
                settings.WriteRegister("FirmwareServer", server.Address);
                try
                {
                    var check = container.Resolve<ICheckFirmware>();

                    // Check returns text containing the offered file name, and GetNewFirmware
                    // reports true after saving the download into the |DataDirectory| folder,
                    // which the next lines read back and then delete.
                    Assert.Contains("firmware-0003-000001.hex", await check.Check("3", "key"));
                    Assert.True(await check.GetNewFirmware("3", "key", "hex"));
                    var file = AppDomain.CurrentDomain.GetData("DataDirectory") + "\\firmware-0003-000001.hex";
                    Assert.Equal(FirmwareServerStandIn.Content, File.ReadAllBytes(file));
                    File.Delete(file);

                    // For a refused model the check path answers with an empty body and status
                    // 200, so Check yields an empty string, while the download path answers 404
                    // and GetNewFirmware reports false.
                    Assert.Equal("", await check.Check("2", "key"));
                    Assert.False(await check.GetNewFirmware("2", "key", "hex"));
                }
                finally
                {
                    // Writing the setting back in finally means a failed assertion does not leave
                    // the stored server address pointing at a listener that is about to close.
                    settings.WriteRegister("FirmwareServer", before);
                }
            }
        }
    }

    /// <summary>
    /// The firmware server on 127.0.0.1: it offers one firmware file for model 3 with key "key"
    /// and refuses every other model or key.
    /// </summary>
    internal sealed class FirmwareServerStandIn : IDisposable
    {
        /// <summary>
        /// The bytes the download path returns; the test compares the saved file against them.
        /// </summary>
        public static readonly byte[] Content = { 1, 2, 3, 4 };
        private readonly HttpListener _listener = new HttpListener();

        public FirmwareServerStandIn()
        {
            // Binding to port 0 makes the OS pick a free loopback port, and stopping the probe at
            // once leaves that port for HttpListener.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port;
            // HttpListener prefixes must end with a slash.
            _listener.Prefixes.Add(Address + "/");
            _listener.Start();
            // Serve runs in the background without being awaited and ends when Dispose closes the
            // listener.
            Task.Run(Serve);
        }

        public string Address { get; }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes the pending GetContextAsync throw, and returning here
                // ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var query = context.Request.QueryString;
                // Acceptance needs model 3 and key "key" together; if either differs, the request
                // takes the refused path.
                var accepted = query["model"] == "3" && query["key"] == "key";
                var body = new byte[0];
                // The check path answers an accepted request with the file name and a newline, and
                // a refused one with an empty body that still carries status 200.
                if (context.Request.Url.AbsolutePath == "/checkfw.php")
                {
                    if (accepted)
                        body = System.Text.Encoding.UTF8.GetBytes("firmware-0003-000001.hex\n");
                }
                else if (accepted && query["extension"] == "hex")
                {
                    // The header gives the download the same file name that the check path lists.
                    context.Response.AddHeader("Content-Disposition", "attachment; filename=\"firmware-0003-000001.hex\"");
                    body = Content;
                }
                else
                {
                    // Any other path, a wrong extension or a refused request gets 404 with an
                    // empty body.
                    context.Response.StatusCode = 404;
                }
                // Every branch writes its body, even zero bytes, and closes the response, so each
                // request completes.
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
