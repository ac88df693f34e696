using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Models
{
    /// <summary>
    /// Single instance that holds the input limits and patterns for settings. Every value is a
    /// fixed getter. Each Type string is the full runtime type name of the matching Max value:
    /// "System.Double" for currents and pulse frequency, "System.UInt16" for HART address, UZS
    /// pulse frequency and update time, "System.UInt32" for pulse factor, and "System.Single" for
    /// fixed frequency. If a limit's declared type changes, its Type string changes too. The
    /// general 4-20mA range, 3.8 to 21.0, spans both the Low and High ranges. NumericPattern
    /// accepts 1 to 20 plain digits, with no sign. FloatPattern accepts a single digit, or two or
    /// more digits with an optional dot between them, each with an optional minus: "-5", "12" and
    /// "1.25" match. ".5", "5.", "1,5" and "1e3" do not.
    /// </summary>
    internal sealed class ConstantsRangeValues
    {
        #region Singleton

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode is thread-safe, so concurrent first access still
        /// creates only one instance.
        /// </summary>
        private static readonly Lazy<ConstantsRangeValues> lazy = new Lazy<ConstantsRangeValues>(() => new ConstantsRangeValues());

        #endregion Singleton

        #region Общие значения

        /// <summary>
        /// Минимальное значения тока для конфигурации 4-20mA Low
        /// </summary>
        public double MinCurrent4to20mALow => 3.8;

        /// <summary>
        /// Максимальное значения тока для конфигурации 4-20mA Low
        /// </summary>
        public double MaxCurrent4to20mALow => 4.2;

        /// <summary>
        /// Минимальное значение тока для конфигурации 4-20mA High
        /// </summary>
        public double MinCurrent4to20mAHigh => 19.0;

        /// <summary>
        /// Максимальное значение тока для конфигурации 4-20mA High
        /// </summary>
        public double MaxCurrent4to20mAHigh => 21.0;

        /// <summary>
        /// Минимальное значение тока для конфигурации 4-20mA
        /// </summary>
        public double MinCurrent4to20mA => 3.8;

        /// <summary>
        /// Максимальное значение тока для конфигурации 4-20mA
        /// </summary>
        public double MaxCurrent4to20mA => 21.0;

        /// <summary>
        /// Минимальное значение для сетевого адреса HART
        /// </summary>
        public ushort MinHARTAddress => 0;

        /// <summary>
        /// Максимальное значение для сетевого адреса HART
        /// </summary>
        public ushort MaxHARTAddress => 63;

        /// <summary>
        /// Минимальное значение для Pulse Factor
        /// </summary>
        public uint MinPulseFactor => 0;

        /// <summary>
        /// Максимальное значение для Pulse Factor
        /// </summary>
        public uint MaxPulseFactor => 100000;

        /// <summary>
        /// Минимальное значение для Pulse Frequency
        /// </summary>
        public double MinPulseFrequency => 0d;

        /// <summary>
        /// Максимальное значение для Pulse Frequency
        /// </summary>
        public double MaxPulseFrequency => 10000d;



        /// <summary>
        /// Минимальное значение для Pulse Frequency УЗС счетчика
        /// </summary>
        public ushort UZSMinPulseFrequency => 100;

        /// <summary>
        /// Максимальное значение для Pulse Frequency УЗС счетчика
        /// </summary>
        public ushort UZSMaxPulseFrequency => 10000;
        /// <summary>
        /// Минимальное значение для Analog Out Update Time УЗС счетчика
        /// </summary>
        public ushort UZSMinAnalogOutUpdateTime => 1;

        /// <summary>
        /// Максимальное значение для Analog Out Update Time УЗС счетчика
        /// </summary>
        public ushort UZSMaxAnalogOutUpdateTime => 500;

        /// <summary>
        /// Минимальное значение для Fixed Frequency УЗС счетчика.
        /// </summary>
        public float MinFixedFrequency => -10000;

        /// <summary>
        /// Максимальное значение для Fixed Frequency УЗС счетчика. 
        /// </summary>
        public float MaxFixedFrequency => 10_000;

        /// <summary>
        /// Тип значения для 4to20mA Low
        /// </summary>
        public string TypeCurrent4to20mALow => MaxCurrent4to20mALow.GetType().FullName;

        /// <summary>
        /// Тип значения для 4to20mA High
        /// </summary>
        public string TypeCurrent4to20mAHigh => MaxCurrent4to20mAHigh.GetType().FullName;

        /// <summary>
        /// Тип значения для 4to20mA
        /// </summary>
        public string TypeCurrent4to20mA => MaxCurrent4to20mA.GetType().FullName;

        /// <summary>
        /// Тип значения для HART Address
        /// </summary>
        public string TypeHARTAddress => MaxHARTAddress.GetType().FullName;

        /// <summary>
        /// Тип значения для Pulse Factor
        /// </summary>
        public string TypePulseFactor => MaxPulseFactor.GetType().FullName;

        /// <summary>
        /// Тип значения для Pulse Frequency
        /// </summary>
        public string TypePulseFrequency => MaxPulseFrequency.GetType().FullName;
        /// <summary>
        /// Тип значения для Pulse Frequency Hz УЗС счетчика
        /// </summary>
        public string UZSTypePulseFrequency => UZSMaxPulseFrequency.GetType().FullName;

        /// <summary>
        /// Тип значения для Analog Out Update Time УЗС счетчика
        /// </summary>
        public string UZSTypeAnalogOutUpdateTime => UZSMaxAnalogOutUpdateTime.GetType().FullName;

        /// <summary>
        /// Тип значения для Fixed Frequency.
        /// </summary>
        public string TypeFixedFrequency => MaxFixedFrequency.GetType().FullName;

        /// <summary>
        /// Шаблон набора цифр
        /// </summary>
        public string NumericPattern => @"^\d{1,20}$";

        /// <summary>
        /// Шаблон набора вещественных чисел
        /// </summary>
        public string FloatPattern => @"^-?\d$|^-?\d+\.?\d+$";

        #endregion

        /// <summary>
        /// Singleton
        /// </summary>
        public static ConstantsRangeValues Instance => lazy.Value;

        /// <summary>
        /// Private конструктор для инициализации диапазонов
        /// </summary>
        private ConstantsRangeValues() { }
    }
}
