using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Интерфейс для менеджера в режиме разработчика.
    /// </summary>
    public interface IManagerDevelopmentConnections : IManagerBase<DevelopmentConnectionModel>
    {
        /// <summary>
        /// Получить модель по умолчанию в режиме разработчика.
        /// </summary>
        /// <returns>Модель.</returns>
        DevelopmentConnectionModel GetDefault();
    }
}
