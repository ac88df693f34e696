using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс для менеджера установок масшатба графиков.
    /// </summary>
    public interface IManagerChartsScaleSettings : IManagerBase<ChartsScaleSettingModel>
    {
        /// <summary>
        /// Получить установки масшатба графика по типу графика.
        /// </summary>
        /// <param name="chartType">Тип графика.</param>
        /// <returns>Уставки масштаба графика.</returns>
        ChartsScaleSettingModel GetByChartType(ChartTypeEnum chartType);
    }
}
