using Prism.Mvvm;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Базовая модель: идентификатор записи и уведомление об изменении свойств.
    /// </summary>
    public abstract class BaseModel : BindableBase
    {
        private int _Id;

        /// <summary>
        /// Идентификатор записи в БД.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { SetProperty(ref _Id, value); }
        }
    }
}
