/*
 * Builds the menu: Items holds six navigate contexts in display order, each a group of
 * NavigateModel entries, and ItemsView is the default collection view over Items, filtered to the
 * enabled contexts. Each entry carries optional restrictions by connection type, device group,
 * user and device type, left null where none is given. Several settings entries share the title
 * SettingDevice and differ only by device group or device type. The archive context is expanded
 * per device group from a table. Update runs last, after the view and its filter exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.WpfApp.Models;
using Telecom.Flowmeter.WpfApp.Properties;

namespace Telecom.Flowmeter.WpfApp.Services
{
    /// <summary>
    /// The menu: one navigate context per group (devices, device indication, registers, archives,
    /// logs, service), each entry naming the view the modules register for navigation.
    /// </summary>
    public partial class NavigateService
    {
        /// <summary>A device is connected, or a recorded session is played.</summary>
        private static readonly ConnectionTypeEnum[] Connected = { ConnectionTypeEnum.OnLine, ConnectionTypeEnum.OffLine };

        /// <summary>A device is connected live.</summary>
        private static readonly ConnectionTypeEnum[] OnLine = { ConnectionTypeEnum.OnLine };

        /// <summary>
        /// Fills Items; the order of the list is the order of the menu groups.
        /// </summary>
        private void Init()
        {
            // Archives() returns an IEnumerable, so its context is built with the constructor
            // directly rather than through the params helper Context.
            Items = new List<NavigateContext>
            {
                Context(Item(Resources.AllDevice, "AllDevicesView")),
                Context(
                    Item(Resources.InstrumentReadings, "MeterReadingView", Connected),
                    Item(Resources.MnemonicDiagram, "SchemeView", Connected),
                    Item(Resources.Status, "DiagnosticDeviceView", Connected),
                    Item(Resources.PathDiagnostics, "PathDiagnosticsView", Connected,
                        new[] { DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic })),
                Context(
                    Item(Resources.Registers, "DeviceRegistersView", Connected),
                    Item(Resources.WritingRegisters, "DeviceDataWritingView", OnLine),
                    Item(Resources.SnapshotRegisters, "SnapshotRegistersView", OnLine)),
                new NavigateContext(ActiveExecute, Archives(), _logger),
                Context(
                    Item(Resources.EventLog, "EventLogView", OnLine),
                    Item(Resources.RegisterLog, "ChangeLogRegisterView", OnLine)),
                Context(
                    Item(Resources.SettingDevice, "DeviceSettingsView", OnLine, new[] { DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic,
                        DeviceGroupEnum.LiquidCoriolis, DeviceGroupEnum.LiquidGalderix, DeviceGroupEnum.GasPitot }),
                    Item(Resources.SettingDevice, "SplitterView", OnLine, allowDeviceType: new[] { DeviceTypeEnum.Splitter }),
                    Item(Resources.SettingDevice, "ExternalDisplayView", OnLine, allowDeviceType: new[] { DeviceTypeEnum.ExternalDisplay }),
                    Item(Resources.SettingDevice, "PulseView", OnLine, allowDeviceType: new[] { DeviceTypeEnum.PulseConverter }),
                    Item(Resources.SettingDevice, "AnalogView", OnLine, allowDeviceType: new[] { DeviceTypeEnum.AnalogConverter }),
                    Item(Resources.MeasuringSections, "MeasuringPointsConfigView", OnLine),
                    Item(Resources.ZeroSetting, "ZeroSettingView", OnLine),
                    Item(Resources.Calibration, "CalibrationView", OnLine),
                    Item(Resources.AirCalibration, "AirCalibrationView", OnLine, new[] { DeviceGroupEnum.GasUltraSonic }),
                    Item(Resources.OilCalculator, "OilCalculatorView", OnLine),
                    Item(Resources.ReducedDensity, "ReducedDensityView", OnLine),
                    Item(Resources.CheckingIO, "IoCheckView", OnLine),
                    Item(Resources.GeneralInfo, "GeneralInfoView", OnLine),
                    Item(Resources.GeneralInfoEdit, "SavingSettingsView", OnLine),
                    Item(Resources.ReportParameters, "ReportDeviceInfo", OnLine),
                    Item(Resources.ExecutionModule, "ShieldsView", OnLine, new[] { DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic,
                        DeviceGroupEnum.LiquidCoriolis, DeviceGroupEnum.GasPitot }),
                    Item(Resources.ExecutionModuleEdit, "WriteableFormUltraSonicView", OnLine, new[] { DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic }),
                    Item(Resources.ExecutionModuleEdit, "WriteableFormCoriolisView", OnLine, new[] { DeviceGroupEnum.LiquidCoriolis }),
                    Item(Resources.ExecutionModuleEdit, "WriteableFormPitoView", OnLine, new[] { DeviceGroupEnum.GasPitot }),
                    Item(Resources.Development, "DevelopmentView", OnLine, allowUsers: new[] { UsersEnum.Developer }),
                    Item(Resources.LoadFirmware, "LoadFirmWareView", OnLine, allowUsers: new[] { UsersEnum.Developer })),
            };

            // GetDefaultView returns the same view for every binding to this Items list, so the
            // filter applies to all of them.
            ItemsView = CollectionViewSource.GetDefaultView(Items);
            // A context is hidden while IsEnabled is false. Items is a plain List that raises no
            // change events, so the filter is evaluated again only when the view is refreshed.
            ItemsView.Filter = e => ((NavigateContext)e).IsEnabled;
            // Entries start disabled; the first update enables those allowed without a connection.
            Update();
        }

        /// <summary>
        /// Every context shares ActiveExecute and the logger.
        /// </summary>
        private NavigateContext Context(params NavigateModel[] items) =>
            new NavigateContext(ActiveExecute, items, _logger);

        /// <summary>
        /// Passes null for the four NavigateModel arguments this menu leaves unset. Callers use
        /// named arguments such as allowDeviceType: to skip the device group.
        /// </summary>
        private static NavigateModel Item(string title, string viewName, ConnectionTypeEnum[] allowConnectionType = null,
            DeviceGroupEnum[] allowDeviceGroup = null, UsersEnum[] allowUsers = null, DeviceTypeEnum[] allowDeviceType = null) =>
            new NavigateModel(title, viewName, null, null, null, allowUsers, null, allowConnectionType, allowDeviceGroup, allowDeviceType);

        /// <summary>
        /// The archives module registers one view per device group, named "Group.ArchivesXView"
        /// after the DeviceGroupEnum name; each archive gets one entry per group, enabled only for a
        /// device of that group, so one title shows once.
        /// </summary>
        private IEnumerable<NavigateModel> Archives()
        {
            // The four groups that have daily, monthly and custom archives.
            var all = new[] { DeviceGroupEnum.GasPitot, DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic, DeviceGroupEnum.LiquidCoriolis };
            // Each row gives the archive's title, its view suffix and the device groups that have
            // it.
            var archives = new (string Title, string ViewName, DeviceGroupEnum[] DeviceGroups)[]
            {
                (Resources.MinuteArchive, "ArchivesMinuteView", new[] { DeviceGroupEnum.GasPitot, DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic }),
                (Resources.HourArchive, "ArchivesHourView", new[] { DeviceGroupEnum.GasPitot, DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic }),
                (Resources.TwoHourArchive, "ArchivesTwoHourView", new[] { DeviceGroupEnum.LiquidCoriolis }),
                (Resources.ArchiveReplaceable, "ArchivesShiftView", new[] { DeviceGroupEnum.LiquidCoriolis }),
                (Resources.DailyArchive, "ArchivesDayView", all),
                (Resources.MonthlyArchive, "ArchivesMonthView", all),
                (Resources.UserArchive, "ArchivesCustomView", all),
                (Resources.Consist, "ArchivesConsistView", new[] { DeviceGroupEnum.GasUltraSonic, DeviceGroupEnum.LiquidUltraSonic }),
            };
            // Gives one entry per archive and group: the minute archive, with three groups, yields
            // GasPitot.ArchivesMinuteView, GasUltraSonic.ArchivesMinuteView and
            // LiquidUltraSonic.ArchivesMinuteView, and all rows give 3+3+1+1+4+4+4+2 = 22 entries.
            // The prefix is the enum member's name, so renaming a DeviceGroupEnum member changes
            // the view name. ToList builds the models once.
            return archives.SelectMany(archive => archive.DeviceGroups.Select(group =>
                Item(archive.Title, $"{group}.{archive.ViewName}", OnLine, new[] { group }))).ToList();
        }
    }
}
