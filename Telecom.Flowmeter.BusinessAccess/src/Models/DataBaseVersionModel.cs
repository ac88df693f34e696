using System;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Версия базы данных
    /// </summary>
    public class DataBaseVersionModel : BaseModel
    {
        /// <summary>
        /// Хэш
        /// </summary>
        public Guid Hash { get; set; }

        /// <summary>
        /// Дата создания данной версии БД
        /// </summary>
        public DateTimeOffset Created { get; set; }
    }
}
