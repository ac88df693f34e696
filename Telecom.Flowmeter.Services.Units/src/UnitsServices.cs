/*
 * Defines the integer codes that identify every unit of measure, grouped by physical quantity, and
 * the service contract for unit captions and conversions. The codes are what converters receive as
 * unitsValueCode and compare with UnitsValueModel.Id; the temperature converter imports the
 * Temperature group under an alias and branches on it. Across all groups, codes 1 through 185 each
 * appear exactly once. The declaration order does not follow the numbering, so a new unit takes
 * 186 rather than the number after its own group's last entry.
 */
using System;
using System.Runtime;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Units.Converters;

namespace Telecom.Flowmeter.Services.Units
{
    /// <summary>
    /// Each code is a static get-only property with an initializer, so it is read-only but not a
    /// compile-time constant. Code that branches on these values must use if comparisons, since
    /// they cannot serve as switch case labels.
    /// </summary>
    public static class UnitsValues
    {
        /// <summary>
        /// Length units, codes 1 to 9, starting with the meter at 1.
        /// </summary>
        public static class Distance
        {
            public static int Meter { get; } = 1;
            public static int Millimeter { get; } = 2;
            public static int Kilometer { get; } = 3;
            public static int Centimeter { get; } = 4;
            public static int Micrometer { get; } = 5;
            public static int Inch { get; } = 6;
            public static int Foot { get; } = 7;
            public static int Yard { get; } = 8;
            public static int Mile { get; } = 9;
        }

        /// <summary>
        /// Volume units take codes 16 to 24, even though they are declared before Area, whose codes
        /// 10 to 15 sit between Distance and Volume.
        /// </summary>
        public static class Volume
        {
            public static int CubicMeter { get; } = 16;
            public static int CubicKilometer { get; } = 17;
            public static int CubicCentimeter { get; } = 18;
            public static int CubicMillimeter { get; } = 19;
            public static int Liter { get; } = 20;
            public static int Centiliter { get; } = 21;
            public static int MilliLiter { get; } = 22;
            public static int CubicFoot { get; } = 23;
            public static int CubicInch { get; } = 24;
        }

        /// <summary>
        /// Six area units with codes 10 to 15; a new area unit cannot extend this range without
        /// colliding with Volume at 16.
        /// </summary>
        public static class Area
        {
            public static int SquareMeter { get; } = 10;
            public static int SquareKilometer { get; } = 11;
            public static int SquareMillimeter { get; } = 12;
            public static int SquareCentimeter { get; } = 13;
            public static int SquareInch { get; } = 14;
            public static int SquareFoot { get; } = 15;
        }

        /// <summary>
        /// Mass units, codes 25 to 29, directly after Volume's 24 and before Temperature's 30.
        /// </summary>
        public static class Mass
        {
            public static int Kilogram { get; } = 25;
            public static int Gram { get; } = 26;
            public static int MilliGram { get; } = 27;
            public static int Ton { get; } = 28;
            public static int MicroGram { get; } = 29;
        }

        /// <summary>
        /// Force codes 62 to 67 continue after Angle's 61, although Angle is declared much further
        /// down.
        /// </summary>
        public static class Force
        {
            public static int Newton { get; } = 62;
            public static int KiloNewton { get; } = 63;
            public static int MilliNewton { get; } = 64;
            public static int PoundForce { get; } = 65;
            public static int OunceForce { get; } = 66;
            public static int MegaNewton { get; } = 67;
        }

        /// <summary>
        /// Power codes 68 to 72, followed in numbering by Density at 73.
        /// </summary>
        public static class Power
        {
            public static int Watt { get; } = 68;//ВТ
            public static int MegaWatt { get; } = 69;//МВТ
            public static int KiloWatt { get; } = 70;
            public static int MilliWatt { get; } = 71;
            public static int VoltAmpere { get; } = 72;//BA
        }

        /// <summary>
        /// Codes 30 to 32 are the only ones TemperatureUnitsConvert recognises. Its ToCelsius and
        /// FromCelsius throw NotSupportedException for any other code, since these scales differ by
        /// an offset and not just a factor.
        /// </summary>
        public static class Temperature
        {
            public static int Celsius { get; } = 30;
            public static int Kelvin { get; } = 31;
            public static int Fahrenheit { get; } = 32;
        }

        /// <summary>
        /// Sixteen pressure units with codes 33 to 48, running from just after Temperature up to
        /// Speed at 49.
        /// </summary>
        public static class Pressure
        {
            public static int Pascal { get; } = 33;
            public static int KiloPascal { get; } = 34;
            public static int MegaPascal { get; } = 35;
            public static int NewtonPerSquareMeter { get; } = 36;
            public static int NewtonPerSquareCentimeter { get; } = 37;
            public static int Bar { get; } = 38;
            public static int MilliBar { get; } = 39;
            public static int KilogramForcePerSquareMeter { get; } = 40;
            public static int HectoPascal { get; } = 41;
            public static int DecaPascal { get; } = 42;
            public static int KilogramForcePerSquareCentimeter { get; } = 43;
            public static int PhysicalAtmosphere { get; } = 44;
            public static int Torr { get; } = 45;
            public static int PoundPerSquareFoot { get; } = 46;
            public static int PoundPerSquareInch { get; } = 47;
            public static int OuncePerSquareInch { get; } = 48;
        }

        /// <summary>
        /// Speed codes 49 to 58; the next number, 59, belongs to Angle.
        /// </summary>
        public static class Speed
        {
            public static int MetersPerSecond { get; } = 49;
            public static int KilometersPerHour { get; } = 50;
            public static int KilometersPerSecond { get; } = 51;
            public static int MetersPerMinute { get; } = 52;
            public static int MilesPerSecond { get; } = 53;
            public static int MilesPerHour { get; } = 54;
            public static int Knot { get; } = 55;
            public static int FootPerSecond { get; } = 56;
            public static int FootPerMinute { get; } = 57;
            public static int FootPerHour { get; } = 58;
        }

        /// <summary>
        /// Density codes 73 to 90, eighteen entries, directly after Power and before FlowRateVolume
        /// at 91.
        /// </summary>
        public static class Density
        {
            public static int KilogramPerCubicMeter {get; } = 73;
            public static int TonnePerCubicMeter {get; } = 74;
            public static int GramPerCubicMeter {get; } = 75;
            public static int KilogramPerCubicCentimeter {get; } = 76;
            public static int KilogramPerCubicDecimeter {get; } = 77;
            public static int KilogramPerCubicMillimeter {get; } = 78;
            public static int GramPerCubicCentimeter {get; } = 79;
            public static int GramPerCubicDecimeter {get; } = 80;
            public static int GramPerCubicMillimeter {get; } = 81;
            public static int MilligramPerCubicMeter {get; } = 82;
            public static int MilligramPerCubicCentimeter {get; } = 83;
            public static int MilligramPerCubicDecimeter {get; } = 84;
            public static int PounPerCubicFoot {get; } = 85;
            public static int PounPerCubicInch {get; } = 86;
            public static int PoundPerCubicYard {get; } = 87;
            public static int OuncePerCubicYard {get; } = 88;
            public static int OuncePerCubicFoot {get; } = 89;
            public static int OuncePerCubicInch { get; } = 90;
        }

        /// <summary>
        /// Acceleration codes 149 to 154 come after FlowRateMass's 148 in numbering, even though
        /// this group is declared before Angle and Time.
        /// </summary>
        public static class Acceleration
        {
            public static int MeterPerSecondSquared {get; } = 149;
            public static int KilometerPerSecondSquared {get; } = 150;
            public static int MillimeterPerSecondSquared {get; } = 151;
            public static int MilePerSecondSquared {get; } = 152;
            public static int FootPerSecondSquared {get; } = 153;
            public static int InchPerSecondSquared { get; } = 154;
        }

        /// <summary>
        /// Angle codes 59 to 61 sit numerically between Speed and Force.
        /// </summary>
        public static class Angle
        {
            public static int Radian { get; } = 59;
            public static int Degree { get; } = 60;
            public static int Grad { get; } = 61;
        }

        /// <summary>
        /// Time codes 155 to 159 continue from Acceleration.
        /// </summary>
        public static class Time
        {
            public static int Second { get; } = 155;
            public static int Minute { get; } = 156;
            public static int Hour { get; } = 157;
            public static int Day { get; } = 158;
            public static int MilliSecond { get; } = 159;
        }

        /// <summary>
        /// Frequency codes 160 to 164, followed by MolarMass at 165.
        /// </summary>
        public static class Frequency
        {
            public static int Herz { get; } = 160;
            public static int KiloHerz { get; } = 161;
            public static int MegaHerz { get; } = 162;
            public static int GigaHerz { get; } = 163;
            public static int MilliHerz { get; } = 164;
        }

        /// <summary>
        /// Molar mass codes 165 to 167.
        /// </summary>
        public static class MolarMass
        {
            public static int GramPerMol { get; } = 165;
            public static int KilogramPerMole { get; } = 166;
            public static int MilliGramPerMole { get; } = 167;
        }

        /// <summary>
        /// Voltage codes 168 to 171, followed by Amperage at 172.
        /// </summary>
        public static class Voltage
        {
            public static int Volt { get; } = 168;//B
            public static int KiloVolt { get; } = 169;//kB
            public static int MegaVolt { get; } = 170;//MB
            public static int MilliVolt { get; } = 171;//mB
        }

        /// <summary>
        /// Amperage codes 172 to 176.
        /// </summary>
        public static class Amperage
        {
            public static int Ampere { get; } = 172;
            public static int MiliAmpere { get; } = 173;
            public static int KiloAmpere { get; } = 174;
            public static int MegaAmpere { get; } = 175;
            public static int MicroAmpere { get; } = 176;
        }

        /// <summary>
        /// Volumetric flow codes 91 to 123, the largest group with 33 entries, numbered right after
        /// Density though declared after Amperage.
        /// </summary>
        public static class FlowRateVolume
        {
            public static int CubicMeterPerSecond { get; } = 91;
            public static int CubicMeterPerMinute { get; } = 92;
            public static int CubicMeterPerHour { get; } = 93;
            public static int CubicMeterPerDay { get; } = 94;
            public static int CubicMeterPerYear { get; } = 95;
            public static int LiterPerSecond { get; } = 96;
            public static int LiterPerMinute { get; } = 97;
            public static int LiterPerHour { get; } = 98;
            public static int LiterPerDay { get; } = 99;
            public static int LiterPerYear { get; } = 100;
            public static int CubicCentimeterPerSecond { get; } = 101;
            public static int CubicCentimeterPerMinute { get; } = 102;
            public static int CubicCentimeterPerHour { get; } = 103;
            public static int CubicFootPerSecond { get; } = 104;
            public static int CubicFootPerMinute { get; } = 105;
            public static int CubicFootPerHour { get; } = 106;
            public static int CubicFootPerDay { get; } = 107;
            public static int CubicFootPerYear { get; } = 108;
            public static int CubicInchPerSecond { get; } = 109;
            public static int CubicInchPerMinute { get; } = 110;
            public static int CubicInchPerHour { get; } = 111;
            public static int CubicInchPerDay { get; } = 112;
            public static int CubicInchPerYear { get; } = 113;
            public static int AcreFootPerSecond { get; } = 114;
            public static int AcreFootPerMinute { get; } = 115;
            public static int AcreFootPerHour { get; } = 116;
            public static int AcreFootPerDay { get; } = 117;
            public static int AcreFootPerYear { get; } = 118;
            public static int USGalonPerSecond { get; } = 119;
            public static int USGalonPerMinute { get; } = 120;
            public static int USGalonPerHour { get; } = 121;
            public static int USGalonPerDay { get; } = 122;
            public static int USGalonPerYear { get; } = 123;
        }

        /// <summary>
        /// Mass flow codes 124 to 148, 25 entries, continuing straight on from FlowRateVolume.
        /// </summary>
        public static class FlowRateMass
        {
            public static int KilogramPerSecond { get; } = 124;
            public static int KilogramPerMinute { get; } = 125;
            public static int KilogramPerHour { get; } = 126;
            public static int GramPerSecond { get; } = 127;
            public static int GramPerMinute { get; } = 128;
            public static int PoundPerHour { get; } = 129;
            public static int OuncePerHour { get; } = 130;
            public static int GramPerHour { get; } = 131;
            public static int KilogramPerDay { get; } = 132;
            public static int KilogramPerYear { get; } = 133;
            public static int GramPerDay { get; } = 134;
            public static int GramPerYear { get; } = 135;
            public static int TonnePerSecond { get; } = 136;
            public static int TonnePerMinute { get; } = 137;
            public static int TonnePerHour { get; } = 138;
            public static int TonnePerDay { get; } = 139;
            public static int TonnePerYear { get; } = 140;
            public static int PoundPerSecond { get; } = 141;
            public static int PoundPerMinute { get; } = 142;
            public static int PoundPerDay { get; } = 143;
            public static int PoundPerYear { get; } = 144;
            public static int OuncePerSecond { get; } = 145;
            public static int OuncePerMinute { get; } = 146;
            public static int OuncePerDay { get; } = 147;
            public static int OuncePerYear { get; } = 148;
        }

        /// <summary>
        /// Viscosity codes 177 to 185 end the numbering, so 185 is the highest code in use.
        /// </summary>
        public static class Viscosity
        {
            public static int PascalSecond { get; } = 177;
            public static int Poise { get; } = 178;
            public static int CentiPoise { get; } = 179;
            public static int GramPerSecondCentimeter { get; } = 180;
            public static int KilogramPerSecondMeter { get; } = 181;
            public static int NewtonSecondPerSquareMeter { get; } = 182;
            public static int PoundForceSecondPerSquareInch { get; } = 183;
            public static int DinaSecondPerSquareCentimeter { get; } = 184;
            public static int PoundPerFootSecond { get; } = 185;
        }
    }


    /// <summary>
    /// Contract for the units service; it extends IDisposable, so whoever creates an instance is
    /// responsible for calling Dispose.
    /// </summary>
    public interface IUnitsService : IDisposable
    {
        /// <summary>
        /// Holders of converted values or captions can subscribe here to learn when those results
        /// may no longer match the current units.
        /// </summary>
        event EventHandler UnitsChanged;
        /// <summary>
        /// Caption lookup by quantity; a caption is a UnitsValueModel, the same model whose Id the
        /// codes above match.
        /// </summary>
        UnitsValueModel GetCaption(UnitsEnum units);
        UnitsValueModel GetCaption(RegisterModel register);
        /// <summary>
        /// The nullable units parameter lets a caller pass a value without naming its quantity.
        /// </summary>
        double GetUnitsValue(UnitsEnum? units, double value);
        /// <summary>
        /// Takes only a register, so both the value and its units must come from the RegisterModel.
        /// </summary>
        double GetUnitsValue(RegisterModel register);
        /// <summary>
        /// Same signature as IUnitsConvert.ConvertFrom, which turns a value expressed in the given
        /// code into the currently displayed unit.
        /// </summary>
        double ConvertFrom(int unitsValueCode, double value);
        /// <summary>
        /// Same signature as IUnitsConvert.ConvertFromCurrentTo, the reverse direction: from the
        /// currently displayed unit into the given code.
        /// </summary>
        double ConvertFromCurrentTo(int unitsValueCode, double value);
        Caption Captions { get; }

    }
}
