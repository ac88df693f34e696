namespace Telecom.Flowmeter.Modules.Splitter.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.Splitter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Закрыть.
        /// </summary>
        public static string ButtonClose {
            get {
                return ResourceManager.GetString("ButtonClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общая настройка.
        /// </summary>
        public static string ButtonCommonConfigure {
            get {
                return ResourceManager.GetString("ButtonCommonConfigure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считать.
        /// </summary>
        public static string ButtonRead {
            get {
                return ResourceManager.GetString("ButtonRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записать.
        /// </summary>
        public static string ButtonWrite {
            get {
                return ResourceManager.GetString("ButtonWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес устройства.
        /// </summary>
        public static string DeviceBusAddress {
            get {
                return ResourceManager.GetString("DeviceBusAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия ПО.
        /// </summary>
        public static string DeviceFirmwareVersion {
            get {
                return ResourceManager.GetString("DeviceFirmwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заводской номер.
        /// </summary>
        public static string DeviceSerialNumber {
            get {
                return ResourceManager.GetString("DeviceSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип УК.
        /// </summary>
        public static string DeviceType {
            get {
                return ResourceManager.GetString("DeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация об устройстве.
        /// </summary>
        public static string LabelDeviceInfo {
            get {
                return ResourceManager.GetString("LabelDeviceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Контрольная сумма ПО.
        /// </summary>
        public static string LabelFirmwareChecksum {
            get {
                return ResourceManager.GetString("LabelFirmwareChecksum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная информация.
        /// </summary>
        public static string LabelGeneralInfo {
            get {
                return ResourceManager.GetString("LabelGeneralInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основные параметры.
        /// </summary>
        public static string LabelGeneralSettings {
            get {
                return ResourceManager.GetString("LabelGeneralSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порт мастера 1.
        /// </summary>
        public static string LabelMaster1Port {
            get {
                return ResourceManager.GetString("LabelMaster1Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порт мастера 2.
        /// </summary>
        public static string LabelMaster2Port {
            get {
                return ResourceManager.GetString("LabelMaster2Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки.
        /// </summary>
        public static string LabelSettings {
            get {
                return ResourceManager.GetString("LabelSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключенное УК.
        /// </summary>
        public static string LabelSlavePort {
            get {
                return ResourceManager.GetString("LabelSlavePort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на После записи настроек требуется перезагрузка устройства.
        ///
        ///Выполнить операции сейчас?.
        /// </summary>
        public static string MessageConfirmWriteWithReconnectAction {
            get {
                return ResourceManager.GetString("MessageConfirmWriteWithReconnectAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось получить параметры устройства.
        /// </summary>
        public static string MessageErrorRequestData {
            get {
                return ResourceManager.GetString("MessageErrorRequestData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка обмена с устройством.
        /// </summary>
        public static string MessageExchangeError {
            get {
                return ResourceManager.GetString("MessageExchangeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обмен выполнен успешно.
        /// </summary>
        public static string MessageExchangeSuccess {
            get {
                return ResourceManager.GetString("MessageExchangeSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание, без корректного выбора портов могут возникнуть проблемы со связью по внутренней шине Modbus.
        ///
        ///Установите корректную настройку Boкруг Wi-Fi модуля перед отключением..
        /// </summary>
        public static string MessagePortSelectionAttention {
            get {
                return ResourceManager.GetString("MessagePortSelectionAttention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для изменения порта мастера выберите новый порт в списке..
        /// </summary>
        public static string MessagePortSelectionChoice {
            get {
                return ResourceManager.GetString("MessagePortSelectionChoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось переподключиться к устройству.
        /// </summary>
        public static string MessageReconnectFailed {
            get {
                return ResourceManager.GetString("MessageReconnectFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось сохранить параметры устройства в базу данных.
        /// </summary>
        public static string MessageSaveDatabaseFailed {
            get {
                return ResourceManager.GetString("MessageSaveDatabaseFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Делитель.
        /// </summary>
        public static string ModuleTitle {
            get {
                return ResourceManager.GetString("ModuleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство не отвечает.
        ///
        ///Проверьте подключение устройства.
        /// </summary>
        public static string StatusDeviceMasterNotRespond {
            get {
                return ResourceManager.GetString("StatusDeviceMasterNotRespond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общая настройка.
        /// </summary>
        public static string TitleCommonConfigure {
            get {
                return ResourceManager.GetString("TitleCommonConfigure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подтверждение записи.
        /// </summary>
        public static string TitleConfirmWriteAction {
            get {
                return ResourceManager.GetString("TitleConfirmWriteAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        public static string TitleError {
            get {
                return ResourceManager.GetString("TitleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор порта.
        /// </summary>
        public static string TitlePortSelectionDialog {
            get {
                return ResourceManager.GetString("TitlePortSelectionDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание.
        /// </summary>
        public static string TitleWarning {
            get {
                return ResourceManager.GetString("TitleWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость передачи данных.
        /// </summary>
        public static string UartBaudRate {
            get {
                return ResourceManager.GetString("UartBaudRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Биты данных.
        /// </summary>
        public static string UartDataBits {
            get {
                return ResourceManager.GetString("UartDataBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Контроль четности.
        /// </summary>
        public static string UartParity {
            get {
                return ResourceManager.GetString("UartParity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Четный.
        /// </summary>
        public static string UartParityEven {
            get {
                return ResourceManager.GetString("UartParityEven", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string UartParityNone {
            get {
                return ResourceManager.GetString("UartParityNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нечетный.
        /// </summary>
        public static string UartParityOdd {
            get {
                return ResourceManager.GetString("UartParityOdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоп биты.
        /// </summary>
        public static string UartStopBits {
            get {
                return ResourceManager.GetString("UartStopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Один.
        /// </summary>
        public static string UartStopBitsOne {
            get {
                return ResourceManager.GetString("UartStopBitsOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Два.
        /// </summary>
        public static string UartStopBitsTwo {
            get {
                return ResourceManager.GetString("UartStopBitsTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Таймаут.
        /// </summary>
        public static string UartTimeout {
            get {
                return ResourceManager.GetString("UartTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Символы ожидания.
        /// </summary>
        public static string UartWaitSymbols {
            get {
                return ResourceManager.GetString("UartWaitSymbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестно.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
    }
}
