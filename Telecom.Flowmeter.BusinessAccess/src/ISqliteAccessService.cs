/*
 * Single access point to the stored data, with one manager per area. The areas run from users,
 * units and devices through registers, archives, event logs and firmware to device data writing
 * tasks and diagnostic sessions. A generic Mapper converts one model type into another. As an
 * IDisposable, the service is disposed by whoever creates it, after which its managers are not to
 * be used.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Managers;

namespace Telecom.Flowmeter.BusinessAccess
{
    public interface ISqliteAccessService : IDisposable
    {
        /// <summary>
        /// Converts a TModel into a TResult; both type arguments must be written out at the call,
        /// since TResult cannot be inferred from the argument.
        /// </summary>
        TResult Mapper<TModel, TResult>(TModel model);
        IManagerUsers Users { get; }
        IManagerUnitModes UnitModes { get; }
        IManagerUnits Units { get; }
        IManagerUnitsDefaults UnitsDefaults { get; }
        IManagerUnitValues UnitValues { get; }
        IManagerGroups Groups { get; }
        IManagerDevices Devices { get; }
        IManagerDeviceTypes DeviceTypes { get; }
        IManagerRegisterProfiles RegisterProfiles { get; }
        IManagerRegisters Registers { get; }
        IManagerRegisterCodes RegisterCodes { get; }
        IManagerConfigurationSets ConfigurationSets { get; }
        IManagerDevelopmentConnections DevelopmentConnections { get; }
        IManagerRegisterCategories RegisterCategories { get; }
        IManagerChartsScaleSettings ChartsScaleSettings { get; }
        IManagerArchiveTypes ArchiveTypes { get; }
        /// <summary>
        /// Archive records are kept per device family, matching the separate RENTERA100 and UZS record
        /// layouts.
        /// </summary>
        IManagerLogArchivesRENTERA100 LogArchivesRENTERA100 { get; }
        IManagerLogArchivesUZS LogArchivesUZS { get; }
        IManagerLogRegisters LogRegisters { get; }
        IManagerLogEvents LogEvents { get; }
        /// <summary>
        /// Event lookups each have their own manager next to LogEvents: directions, messages,
        /// status layouts, diagnostic messages and groups, severities and sources.
        /// </summary>
        IManagerEventDirections EventDirections { get; }
        IManagerEventMessages EventMessages { get; }
        IManagerEventStatusLayouts EventStatusLayouts { get; }
        IManagerEventDiagMessages EventDiagMessages { get; }
        IManagerEventDiagGroups EventDiagGroups { get; }
        IManagerEventSeverities EventSeverities { get; }
        IManagerEventSources EventSources { get; }
        IManagerDataBaseVersions DataBaseVersions { get; }
        IManagerFirmWares FirmWares { get; }
        /// <summary>
        /// Writing tasks, their fragments and their results are kept by three separate managers,
        /// with launch types and statuses beside them.
        /// </summary>
        IManagerDeviceDataWritingTasks DeviceDataWritingTasks { get; }
        IManagerDeviceDataWritingFragments DeviceDataWritingFragments { get; }
        IManagerDeviceDataWritingResults DeviceDataWritingResults { get; }
        IManagerDeviceDataWritingLaunchTypes DeviceDataWritingLaunchTypes { get; }
        IManagerDeviceDataWritingStatuses DeviceDataWritingStatuses { get; }
        IManagerSessions Sessions { get; }
        IManagerSessionDetails SessionDetails { get; }
        IManagerDiagnosticSessions DiagnosticSessions { get; }
    }
}
