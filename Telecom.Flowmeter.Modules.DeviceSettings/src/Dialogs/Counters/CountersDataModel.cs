using System.Threading.Tasks;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Models;
using CommonServiceLocator;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Counters
{
    /// <summary>
    /// Описывает модель представления данных об установке одного счетчика.
    /// </summary>
    public class CountersDataModel : BindableBase
    {
        #region Private fields

        /// <summary>
        /// Holds the counter's value, its owner label and its units, bound to the view through
        /// BindableBase notifications.
        /// </summary>
        private string _Label;
        private double _Value;
        private readonly RegisterModel _register;
        private UnitsValueModel _UnitsValue;
        /// <summary>
        /// Both services are shared by all instances and are resolved once in the static
        /// constructor.
        /// </summary>
        private static readonly IUnitsService _unitsService;
        private static readonly IModbus _modbusService;

        #endregion
        #region Constructor

        /// <summary>
        /// Инициализирует поля статического класса.
        /// </summary>
        static CountersDataModel()
        {
            // Runs on the first use of the type. The service locator must already be configured at
            // that point, otherwise type initialization fails and later uses of the class fail as
            // well.
            _modbusService = ServiceLocator.Current.GetInstance<IModbus>();
            _unitsService = ServiceLocator.Current.GetInstance<IUnitsService>();
        }
        
        /// <summary>
        /// Создает экземпляр модели представления типа 
        /// <see cref="CountersDataModel"/>.
        /// </summary>
        /// <param name="label">Имя владельца счетчика.</param>
        /// <param name="register">Параметр прибора.</param>
        public CountersDataModel(string label, RegisterModel register)
        {
            _register = register;
            Label = label;
            // The units caption is taken once, when the model is created. Later changes to the
            // units are not picked up here unless UnitsValue is set again.
            UnitsValue = _unitsService.GetCaption(_register);
        }
        
        #endregion
        #region Public properties

        /// <summary>
        /// Возвращает или задает установки единиц для параметра прибора.
        /// </summary>
        public UnitsValueModel UnitsValue
        {
            get => _UnitsValue;
            set => SetProperty(ref _UnitsValue, value);
        }
        
        /// <summary>
        /// Возвращает владельца счетчика.
        /// </summary>
        public string Label
        {
            get => _Label;
            private set => SetProperty(ref _Label, value);
        }

        /// <summary>
        /// Возвращает или задает текущее значение счетчика.
        /// </summary>
        public double Value
        {
            get => _Value;
            set => SetProperty(ref _Value, value);
        }
        
        #endregion
        #region Public methods

        /// <summary>
        /// Асинхронно читает значение счетчика из прибора.
        /// </summary>
        /// <param name="counters">
        /// Экземпляр модели представления данных об установке одного счетчика.
        /// </param>
        public static async Task ReadAsync(CountersDataModel counters)
        {
            // A null model or a model without a register is ignored, and Value keeps its previous
            // value.
            if (counters?._register == null) { return; }
            // убеждаемся, что регистр прочитан
            if (!counters._register.ReadRealTime)
            {
                // When ReadRealTime is false, the register is read from the device first, so the
                // value below is computed from a current reading.
                await counters._register.ReadAsync(null);
            }
            // читаем значения регистра
            counters.Value = _unitsService.GetUnitsValue(counters._register);
        }

        #endregion
    }
}
