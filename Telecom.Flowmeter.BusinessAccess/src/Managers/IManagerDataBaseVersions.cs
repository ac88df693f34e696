using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// интерфейс менеджера для работы с версиями баз данных.
    /// </summary>
    public interface IManagerDataBaseVersions : IManagerBase<DataBaseVersionModel>
    {
        /// <summary>
        /// Returns the database version record for the database this manager works against.
        /// </summary>
        DataBaseVersionModel GetDataBaseVersion();
    }
}
