using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Models
{
    /// <summary>
    /// Класс - представление разъема для подключения (для использования в ViewModels)
    /// </summary>
    internal class Junction : BindableBase
    {
        private bool _isEnabled;

        /// <summary>
        /// Тип подключения
        /// </summary>
        public JunctionType JunctionType { get; private set; }

        /// <summary>
        /// Имя для отображения
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Each type maps to a fixed short label. A value that is not listed gives null.
                switch (JunctionType)
                {
                    case JunctionType.AnalogIn:
                        return GetDisplayName("AI");

                    case JunctionType.AnalogOut:
                        return GetDisplayName("AO");

                    case JunctionType.Ethernet:
                        return GetDisplayName("ETH");

                    case JunctionType.NotUsed:
                        return GetDisplayName("NU");

                    case JunctionType.PowerIn:
                        return GetDisplayName("PowerIn");

                    case JunctionType.PulseIn:
                        return GetDisplayName("PI");

                    case JunctionType.PulseOut:
                        return GetDisplayName("PO");

                    case JunctionType.Rs485:
                        return GetDisplayName("RS485");

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// With a port, the label gets a slash and the number: AnalogIn with port 2 gives "AI/2".
        /// Without a port, the label stands alone.
        /// </summary>
        private string GetDisplayName(string junctionType) => PortNumber.HasValue
                                                                ? $"{junctionType}/{PortNumber}"
                                                                : junctionType;

        /// <summary>
        /// Номер порта
        /// </summary>
        public int? PortNumber { get; private set; }

        /// <summary>
        /// Включение конфигурации для выходов
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            // Prism's SetProperty raises PropertyChanged only when the value differs, so bound
            // views update only on real changes.
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// Конструктор для разъемов без портов
        /// </summary>
        /// <param name="type">Тип разъема</param>
        public Junction(JunctionType type)
        {
            // A call with only the type binds here, because C# prefers the overload with no
            // omitted optional parameter.
            JunctionType = type;
        }

        /// <summary>
        /// Конструктор для разъемов с портами
        /// </summary>
        /// <param name="type">Тип разъема</param>
        /// <param name="portNumber">Номер порта</param>
        public Junction(JunctionType type, int? portNumber = default) : this(type)
        {
            // A null or omitted port leaves PortNumber null, the same as the one-argument
            // constructor.
            PortNumber = portNumber;
        }
    }
}
