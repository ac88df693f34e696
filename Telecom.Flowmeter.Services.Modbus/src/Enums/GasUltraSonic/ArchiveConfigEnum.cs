using System;

namespace Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic
{
    /// <summary>
    /// Bit mask, one bit per archive type. Several bits can be combined, for example 0x01|0x04 =
    /// 0x05 enables the minute and day archives.
    /// </summary>
    [Flags]
    public enum ArchiveConfigEnum:ushort
    {
        /// <summary>Включить минутный архив</summary>
        CyclicBitMinute = 0x01,
        /// <summary>Включить часовой архив</summary>
        CyclicBitHour = 0x02,
        /// <summary>Включить суточный архив</summary>
        CyclicBitDay = 0x04,
        /// <summary>Включить месячный архив</summary>
        CyclicBitMonth = 0x08,
        /// <summary>Включить пользовательский архив</summary>
        CyclicBitCustom = 0x10,
        /// <summary>Включить архив с сохранением каждые 2 часа</summary>
        CyclicBitTwoHour = 0x20,
        /// <summary>Включить архив с сохранением данных сменного начала</summary>
        CyclicBitShift = 0x40,
        /// <summary>Включить архив с сохранением данных сменного начала для консистентного объема</summary>
        CyclicBitConsist = 0x80
    }
}
