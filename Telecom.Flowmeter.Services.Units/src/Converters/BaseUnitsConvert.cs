using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Units.Converters
{
    /// <summary>
    /// Базовый класс конвертеров единиц измерения.
    /// </summary>
    abstract class BaseUnitsConvert
    {
        /// <summary>
        /// Инициализирует класс.
        /// </summary>
        /// <param name="unitsMode">Режим единиц.</param>
        /// <param name="unitsDefault">Единица измерения используемая в устройстве.</param>
        public BaseUnitsConvert(UnitsModeModel unitsMode, UnitsDefaultModel unitsDefault, UnitsValueModel[] unitsValues)
        {
            // The arguments are stored as given; FactoryConverter passes the mode and default
            // found by First, so neither is null there.
            UnitsMode = unitsMode;
            UnitsDefault = unitsDefault;
            UnitsValues = unitsValues;
        }

        /// <summary>
        /// Возвращает или задаёт текущий режим единицы измерения.
        /// </summary>
        protected UnitsModeModel UnitsMode { get; set; }

        /// <summary>
        /// Возвращает или задаёт единицу измерения прошивки.
        /// </summary>
        protected UnitsDefaultModel UnitsDefault { get; set; }

        /// <summary>
        /// Возвращает или задаёт все доступные текущие единицы измерения
        /// </summary>
        protected UnitsValueModel[] UnitsValues { get; set; }

        /// <summary>
        /// Получает заголовок для указанного типа системы единиц.
        /// </summary>
        public UnitsValueModel GetCaption()
        {
            // In Default mode the caption is the unit stored in the device firmware's defaults; in
            // any other mode it is the unit the user selected in UnitsMode.
            if (UnitsMode.Mode == UnitsModeEnum.AsInDevice)
            {
                return UnitsDefault.UnitsValue;
            }
            else
            {
                return UnitsMode.UnitsValue;
            }
        }
    }
}
