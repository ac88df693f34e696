using System;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Процесс записи данных в прибор - фрагменты данных
    /// </summary>
    public class DeviceDataWritingFragmentModel : BaseModel
    {
        #region Поля

        /// <summary>
        /// Данные фрагмента
        /// </summary>
        private byte[] _Data = default(byte[]);

        /// <summary>
        /// Идентификатор процесса записи данных
        /// </summary>
        private int _TaskId = default(int);

        /// <summary>
        /// Длина фрагмента записи данных
        /// </summary>
        private int _Length = default(int);

        /// <summary>
        /// Процесс записи данных
        /// </summary>
        private DeviceDataWritingTaskModel _Task = default(DeviceDataWritingTaskModel);

        /// <summary>
        /// Дата и время создания фрагмента
        /// </summary>
        private DateTime _Created = default(DateTime);

        #endregion

        #region Свойства

        /// <summary>
        /// Дата и время создания фрагмента
        /// </summary>
        public DateTime Created 
        {
            get { return _Created; }
            set { SetProperty(ref _Created, value); }
        }

        /// <summary>
        /// Данные фрагмента
        /// </summary>
        public byte[] Data 
        {
            get { return _Data; }
            set { SetProperty(ref _Data, value); }
        }

        /// <summary>
        /// Идентификатор процесса записи данных
        /// </summary>
        public int TaskId 
        {
            // Foreign key of the writing task this fragment belongs to; kept separately from Task.
            get { return _TaskId; }
            set { SetProperty(ref _TaskId, value); }
        }

        /// <summary>
        /// Длина фрагмента записи данных
        /// </summary>
        public int Length 
        {
            // Stored independently of Data; nothing here keeps it equal to Data.Length.
            get { return _Length; }
            set { SetProperty(ref _Length, value); }
        }

        /// <summary>
        /// Процесс записи данных
        /// </summary>
        public DeviceDataWritingTaskModel Task 
        {
            get { return _Task; }
            set { SetProperty(ref _Task, value); }
        }
        #endregion
    }
}
