using System.Threading.Tasks;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration.Models;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration
{
    /// <summary>
    /// Callers show UpdateDataBase's result to the user through UpdateStateModel.Message, which is
    /// derived from State alone.
    /// </summary>
    public interface IUpdateDataBaseMigrationService
    {
        /// <summary>
        /// Проверить актуальность базы данных и обновить программу при наличии новых обновлений
        /// </summary>
        /// <returns>Состояние обновления (см. UpdateStateModel.Message)</returns>
        Task<UpdateStateModel> UpdateDataBase();

        /// <summary>
        /// Проверить базу данных на соответствие версий
        /// </summary>
        /// <returns>true - Если актуальная база данных</returns>
        Task<bool> HasActualDataBase();
    }
}
