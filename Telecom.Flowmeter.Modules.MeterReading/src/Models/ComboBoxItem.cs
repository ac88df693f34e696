/*
 * Pairs a series type with a display name, both set in the constructor and writable afterwards.
 */
using Telecom.Flowmeter.Modules.MeterReading.Enums;

namespace Telecom.Flowmeter.Modules.MeterReading.Models
{
    class ComboBoxItem
    {
        public ComboBoxItem(SeriesTypeEnum seriesType, string name)
        {
            SeriesType = seriesType;
            Name = name;
        }
        public SeriesTypeEnum SeriesType { get; set; }
        public string Name { get; set; }
    }
}
