/*
 * Builds once, on first use of the class, fixed lookup tables for the screen. Each entry pairs a
 * display label with the raw numeric code the device uses, covering data types, measurement units,
 * unit groups and decimal-point formats. Labels come from localized Resources strings, from
 * DeviceValueConverter or from literal masks, and every code is stored exactly as written. The
 * unit list is built first and then regrouped into DictionaryUnits, so both hold the same
 * descriptor objects. All members are get-only, set only in the static constructor, and the flat
 * lists are exposed through read-only wrappers.
 */
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.ExternalDisplay.Enums;
using Telecom.Flowmeter.Modules.ExternalDisplay.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific
{
    /// <summary>
    /// Статический класс, инкапсулирующий статические коллекции типов и групп данных, используемые для отображения информации на экране
    /// </summary>
    internal static class ScreenDataCatalog
    {
        /// <summary>
        /// Four entries with codes 1 through 4, each labeled by DeviceValueConverter.RawToDataType
        /// for its code.
        /// </summary>
        public static ReadOnlyCollection<ItemDescriptor<ushort>> DataTypes { get; }
        /// <summary>
        /// Every known unit in a fixed order. Entries created without a group argument carry
        /// whatever Group the two-argument ItemDescriptor constructor sets.
        /// </summary>
        public static ReadOnlyCollection<ItemDescriptor<ushort, HartDataGroupEnum>> DataUnitsCatalog { get; }
        /// <summary>
        /// The unit groups as a flat list in a fixed order, independent of the order of units in
        /// DataUnitsCatalog.
        /// </summary>
        public static ReadOnlyCollection<ItemDescriptor<HartDataGroupEnum>> DataGroups { get; }
        /// <summary>
        /// Format masks paired with device codes. The codes are stored as written and are not
        /// computed from the masks.
        /// </summary>
        public static ReadOnlyCollection<ItemDescriptor<ushort>> DecimalPointPositions { get; }
        /// <summary>
        /// Units keyed by their Group. The dictionary itself is read-only, but each value is an
        /// ordinary List that callers could still modify.
        /// </summary>
        public static ReadOnlyDictionary<HartDataGroupEnum, List<ItemDescriptor<ushort, HartDataGroupEnum>>> DictionaryUnits { get; }

        /// <summary>
        /// If any resource lookup or conversion here throws, the runtime wraps it in a
        /// TypeInitializationException, and every later access to the class fails the same way.
        /// </summary>
        static ScreenDataCatalog()
        {
            var dataTypes = new List<ItemDescriptor<ushort>>();
            // Enumerable.Range(1, 4) yields 1, 2, 3 and 4, so the codes start at 1 rather than 0.
            // The int is cast to ushort only for the stored code.
            Enumerable.Range(1, 4).ForEach(e => dataTypes.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToDataType(e), (ushort)e)));
            DataTypes = dataTypes.AsReadOnly();

            // The first three entries have no group and the remaining nineteen do. Within a group,
            // entries keep the order written here, and DictionaryUnits preserves that order.
            DataUnitsCatalog = new List<ItemDescriptor<ushort, HartDataGroupEnum>>
            {
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitSpecificNone, (ushort)251),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitSpecificDecibel, (ushort)240),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitSpecificPercent, (ushort)57),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitTemperatureDegreesCelsius, (ushort)32, HartDataGroupEnum.Temperature),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitTemperatureDegreesFahrenheit, (ushort)33, HartDataGroupEnum.Temperature),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitTemperatureDegreesRankine, (ushort)34, HartDataGroupEnum.Temperature),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitTemperatureKelvin, (ushort)35, HartDataGroupEnum.Temperature),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitPressureBars, (ushort)7, HartDataGroupEnum.Pressure),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitPressureMilliBars, (ushort)8, HartDataGroupEnum.Pressure),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitPressureKgPerSquareCm, (ushort)10, HartDataGroupEnum.Pressure),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitPressurePascals, (ushort)11, HartDataGroupEnum.Pressure),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitPressureKiloPascals, (ushort)12, HartDataGroupEnum.Pressure),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitPressureMegaPascals, (ushort)237, HartDataGroupEnum.Pressure),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitVolumetricFlowCubicMetersPerHour, (ushort)19, HartDataGroupEnum.VolumetricFlow),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitVolumetricFlowCubicMetersPerSecond, (ushort)28, HartDataGroupEnum.VolumetricFlow),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitVelocityMetersPerSecond, (ushort)21, HartDataGroupEnum.Velocity),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitVelocityMetersPerHour, (ushort)120, HartDataGroupEnum.Velocity),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitVolumeCubicMeters, (ushort)43, HartDataGroupEnum.Volume),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitMassFlowKgPerHour, (ushort)75, HartDataGroupEnum.MassFlow),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitMolarMassGramPerMol, (ushort)241, HartDataGroupEnum.MolarMassFlow),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitMassGram, (ushort)60, HartDataGroupEnum.Mass),
                new ItemDescriptor<ushort, HartDataGroupEnum>(Resources.UnitMassKg, (ushort)61, HartDataGroupEnum.Mass)
            }.AsReadOnly();

            // This must run after DataUnitsCatalog is assigned. GroupBy keeps first-appearance
            // order and element order, so Temperature maps to codes 32, 33, 34 and 35, and
            // Pressure maps to 7, 8, 10, 11, 12 and 237. ToList gives each group its own list,
            // separate from DataUnitsCatalog, though the descriptors themselves are shared.
            DictionaryUnits = new ReadOnlyDictionary<HartDataGroupEnum, List<ItemDescriptor<ushort, HartDataGroupEnum>>>(DataUnitsCatalog
                .GroupBy(e => e.Group)
                .ToDictionary(e => e.Key, e => e.ToList()));

            // Eleven unsigned masks followed by eleven signed masks with a leading ±, making 22
            // entries.
            DecimalPointPositions = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>("X.XXX", (ushort)13),
                new ItemDescriptor<ushort>("XX.XX", (ushort)22),
                new ItemDescriptor<ushort>("XXX.X", (ushort)31),
                new ItemDescriptor<ushort>("XXXX", (ushort)40),
                new ItemDescriptor<ushort>("XXXX.X", (ushort)41),
                new ItemDescriptor<ushort>("XXXX.XX", (ushort)42),
                new ItemDescriptor<ushort>("XXXXX.X", (ushort)51),
                new ItemDescriptor<ushort>("XXXXXX.X", (ushort)61),
                new ItemDescriptor<ushort>("XXXXXXX.X", (ushort)71),
                new ItemDescriptor<ushort>("XXXXXXXX.X", (ushort)81),
                new ItemDescriptor<ushort>("XXXXXXXXX.X", (ushort)91),
                new ItemDescriptor<ushort>("±X.XXX", (ushort)269),
                new ItemDescriptor<ushort>("±XX.XX", (ushort)278),
                new ItemDescriptor<ushort>("±XXX.X", (ushort)287),
                new ItemDescriptor<ushort>("±XXXX", (ushort)296),
                new ItemDescriptor<ushort>("±XXXX.X", (ushort)297),
                new ItemDescriptor<ushort>("±XXXX.XX", (ushort)298),
                new ItemDescriptor<ushort>("±XXXXX.X", (ushort)307),
                new ItemDescriptor<ushort>("±XXXXXX.X", (ushort)317),
                new ItemDescriptor<ushort>("±XXXXXXX.X", (ushort)327),
                new ItemDescriptor<ushort>("±XXXXXXXX.X", (ushort)337),
                new ItemDescriptor<ushort>("±XXXXXXXXX.X", (ushort)347)
            }.AsReadOnly();

            // Nine groups, including Invalid, which is labeled with the DataGroupSpecific
            // resource.
            DataGroups = new List<ItemDescriptor<HartDataGroupEnum>>
            {
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupSpecific,
                    HartDataGroupEnum.Invalid),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupTemperature,
                    HartDataGroupEnum.Temperature),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupPressure,
                    HartDataGroupEnum.Pressure),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupVolumetricFlow,
                    HartDataGroupEnum.VolumetricFlow),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupVelocity,
                    HartDataGroupEnum.Velocity),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupVolume,
                    HartDataGroupEnum.Volume),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupMassFlow,
                    HartDataGroupEnum.MassFlow),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupMolarMassFlow,
                    HartDataGroupEnum.MolarMassFlow),
                new ItemDescriptor<HartDataGroupEnum>(Resources.DataGroupMass,
                    HartDataGroupEnum.Mass)
            }.AsReadOnly();
        }
    }
}
