using System.IO.Ports;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Настройки подключения к прибору
    /// </summary>
    public sealed class DevelopmentConnectionModel : BaseModel
    {
        #region Поля

        /// <summary>
        /// Адрес прибора
        /// </summary>
        private byte _Address = default(byte);

        /// <summary>
        /// Порт  - COM1, COM2, ... UDP1, UDP2 ....
        /// </summary>
        private string _Port = default(string);

        /// <summary>
        /// Таймаут приема (в мс)
        /// </summary>
        private int _Timeout = default(int);

        /// <summary>
        /// Скорость обмена с прибором
        /// </summary>
        private int _BaudRate = default(int);

        /// <summary>
        /// Кол-во бит данных
        /// </summary>
        private int _DataBits = default(int);

        /// <summary>
        /// Протокол
        /// </summary>
        private ProtocolEnum _Protocol;

        /// <summary>
        /// Проверка четности
        /// </summary>
        private Parity _Parity;

        /// <summary>
        /// Кол-во стоп-бит
        /// </summary>
        private StopBits _StopBits;

        #endregion

        #region Свойства

        /// <summary>
        /// Порт  - COM1, COM2, ... UDP1, UDP2 ....
        /// </summary>
        public string Port
        {
            // Text name of the port, e.g. a serial port name or a UDP channel name as listed in
            // the field comment.
            get { return _Port; }

            set { SetProperty(ref _Port, value); }
        }

        /// <summary>
        /// Таймаут приема (в мс)
        /// </summary>
        public int Timeout
        {
            // Receive timeout in milliseconds; zero is the default when nothing is assigned.
            get { return _Timeout; }
            set { SetProperty(ref _Timeout, value); }
        }

        /// <summary>
        /// Адрес прибора
        /// </summary>
        public byte Address
        {
            // Device address on the bus, limited by the type to 0..255.
            get { return _Address; }

            set { SetProperty(ref _Address, value); }
        }

        /// <summary>
        /// Скорость обмена с прибором
        /// </summary>
        public int BaudRate
        {
            // Serial line settings; meaningful only for serial ports, and no range checks are done
            // here.
            get { return _BaudRate; }
            set { SetProperty(ref _BaudRate, value); }
        }

        /// <summary>
        /// Кол-во бит данных
        /// </summary>
        public int DataBits
        {
            get { return _DataBits; }
            set { SetProperty(ref _DataBits, value); }
        }

        /// <summary>
        /// Протокол
        /// </summary>
        public ProtocolEnum Protocol
        {
            get { return _Protocol; }
            set { SetProperty(ref _Protocol, value); }
        }

        /// <summary>
        /// Проверка четности
        /// </summary>
        public Parity Parity
        {
            get { return _Parity; }
            set { SetProperty(ref _Parity, value); }
        }

        /// <summary>
        /// Кол-во стоп-бит
        /// </summary>
        public StopBits StopBits
        {
            get { return _StopBits; }
            set { SetProperty(ref _StopBits, value); }
        }

        #endregion
    }
}
