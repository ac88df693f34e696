namespace Telecom.Flowmeter.Modules.EventLog.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ресурсов .ResX и снова запустите ResGen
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.EventLog.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Прочитать.
        /// </summary>
        public static string ButtonRead {
            get {
                return ResourceManager.GetString("ButtonRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Калькулятор.
        /// </summary>
        public static string Calculator {
            get {
                return ResourceManager.GetString("Calculator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создано.
        /// </summary>
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код события - перечень событий, произошедших с прибором в процессе его функционирования..
        /// </summary>
        public static string DescriptionEvents {
            get {
                return ResourceManager.GetString("DescriptionEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код прибора.
        /// </summary>
        public static string DeviceId {
            get {
                return ResourceManager.GetString("DeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код типа прибора.
        /// </summary>
        public static string DeviceType {
            get {
                return ResourceManager.GetString("DeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата создания записи прибором.
        /// </summary>
        public static string EntryDate {
            get {
                return ResourceManager.GetString("EntryDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер записи в памяти прибора.
        /// </summary>
        public static string EntryMemoryIndex {
            get {
                return ResourceManager.GetString("EntryMemoryIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер записи в энергонезависимой памяти прибора.
        /// </summary>
        public static string EntryRelativeNum {
            get {
                return ResourceManager.GetString("EntryRelativeNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Направление.
        /// </summary>
        public static string EventDirection {
            get {
                return ResourceManager.GetString("EventDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Журнал событий.
        /// </summary>
        public static string EventLog {
            get {
                return ResourceManager.GetString("EventLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сообщение.
        /// </summary>
        public static string EventMessage {
            get {
                return ResourceManager.GetString("EventMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на События.
        /// </summary>
        public static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Журнал событий.
        /// </summary>
        public static string Events1 {
            get {
                return ResourceManager.GetString("Events1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Важность.
        /// </summary>
        public static string EventSeverity {
            get {
                return ResourceManager.GetString("EventSeverity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Источник.
        /// </summary>
        public static string EventSource {
            get {
                return ResourceManager.GetString("EventSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все.
        /// </summary>
        public static string FilterAll {
            get {
                return ResourceManager.GetString("FilterAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр по событиям.
        /// </summary>
        public static string FilterByEvents {
            get {
                return ResourceManager.GetString("FilterByEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интерфейс №2.
        /// </summary>
        public static string Interface1 {
            get {
                return ResourceManager.GetString("Interface1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интерфейс №3.
        /// </summary>
        public static string Interface2 {
            get {
                return ResourceManager.GetString("Interface2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код направления события - определяет как и куда выдаётся информация о событии: в интерфейс передачи данных, в память, на дискретные выходы..
        /// </summary>
        public static string InvalidCodeDirectionCode {
            get {
                return ResourceManager.GetString("InvalidCodeDirectionCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код важности события - определяет степень важности события, например: 0-информационное, 1-предупреждение, 15-критическая ошибка..
        /// </summary>
        public static string InvalidCodeSeverityCode {
            get {
                return ResourceManager.GetString("InvalidCodeSeverityCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код источника события - определяет источник возникновения события, например: 1-результат измерений, 10-резерв, 15-служебное..
        /// </summary>
        public static string InvalidCodeSourceCode {
            get {
                return ResourceManager.GetString("InvalidCodeSourceCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все.
        /// </summary>
        public static string LabelAll {
            get {
                return ResourceManager.GetString("LabelAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автообновление.
        /// </summary>
        public static string LabelAutoUpdate {
            get {
                return ResourceManager.GetString("LabelAutoUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Контрольная сумма.
        /// </summary>
        public static string LabelCrcError {
            get {
                return ResourceManager.GetString("LabelCrcError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Направление.
        /// </summary>
        public static string LabelDirection {
            get {
                return ResourceManager.GetString("LabelDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коды.
        /// </summary>
        public static string LabelDisplayModeCodes {
            get {
                return ResourceManager.GetString("LabelDisplayModeCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расшифровка.
        /// </summary>
        public static string LabelDisplayModeMessages {
            get {
                return ResourceManager.GetString("LabelDisplayModeMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим работы.
        /// </summary>
        public static string LabelEventLogMode {
            get {
                return ResourceManager.GetString("LabelEventLogMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Событие.
        /// </summary>
        public static string LabelMessage {
            get {
                return ResourceManager.GetString("LabelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Важность.
        /// </summary>
        public static string LabelSeverity {
            get {
                return ResourceManager.GetString("LabelSeverity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Источник.
        /// </summary>
        public static string LabelSource {
            get {
                return ResourceManager.GetString("LabelSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автообновление журнала событий запущено.
        /// </summary>
        public static string MessageAutoReadStarted {
            get {
                return ResourceManager.GetString("MessageAutoReadStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автообновление журнала событий остановлено.
        /// </summary>
        public static string MessageAutoReadStopped {
            get {
                return ResourceManager.GetString("MessageAutoReadStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка очистки локальной базы данных журнала событий..
        /// </summary>
        public static string MessageErrorDbClear {
            get {
                return ResourceManager.GetString("MessageErrorDbClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение недоступно - дождитесь окончания обмена с устройством..
        /// </summary>
        public static string MessageErrorExchangeIsNotReady {
            get {
                return ResourceManager.GetString("MessageErrorExchangeIsNotReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индекс выходит за пределы.
        /// </summary>
        public static string MessageErrorIndexOutOfRange {
            get {
                return ResourceManager.GetString("MessageErrorIndexOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на недопустимые данные события.
        /// </summary>
        public static string MessageErrorInvalidEntryData {
            get {
                return ResourceManager.GetString("MessageErrorInvalidEntryData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при выборе записи из журнала - отсутствует подключение..
        /// </summary>
        public static string MessageErrorSelectEntryWhenSessionClosed {
            get {
                return ResourceManager.GetString("MessageErrorSelectEntryWhenSessionClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при запросе данных, повторите попытку позже..
        /// </summary>
        public static string MessageErrorWhenOpenSession {
            get {
                return ResourceManager.GetString("MessageErrorWhenOpenSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено значение в справочнике для кода направления: «{0}».
        /// </summary>
        public static string MessageEventLogErrorDirectionNotFound {
            get {
                return ResourceManager.GetString("MessageEventLogErrorDirectionNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено значение в справочнике для кода сообщения: «{0}».
        /// </summary>
        public static string MessageEventLogErrorMessageNotFound {
            get {
                return ResourceManager.GetString("MessageEventLogErrorMessageNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено значение в справочнике для кода важности: «{0}».
        /// </summary>
        public static string MessageEventLogErrorSeverityNotFound {
            get {
                return ResourceManager.GetString("MessageEventLogErrorSeverityNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено значение в справочнике для кода источника: «{0}».
        /// </summary>
        public static string MessageEventLogErrorSourceNotFound {
            get {
                return ResourceManager.GetString("MessageEventLogErrorSourceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Журнал событий близок к переполнению; считайте журнал до переполнения, чтобы не потерять данные, на дисплей..
        /// </summary>
        public static string MessageEventLogIsCloseToOverflow {
            get {
                return ResourceManager.GetString("MessageEventLogIsCloseToOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Журнал событий переполнен; дальнейшая регистрация событий прекращена; считайте записи и очистите журнал событий..
        /// </summary>
        public static string MessageEventLogIsOverflowed {
            get {
                return ResourceManager.GetString("MessageEventLogIsOverflowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на журнал событий был переинициализизирован заново..
        /// </summary>
        public static string MessageIsReinitialized {
            get {
                return ResourceManager.GetString("MessageIsReinitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступны новые записи в журнале событий, обновите локальную базу данных при помощи кнопки «Обновить».
        /// </summary>
        public static string MessageNewEntriesArrived {
            get {
                return ResourceManager.GetString("MessageNewEntriesArrived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новые записи не найдены.
        /// </summary>
        public static string MessageNewEntriesNotFound {
            get {
                return ResourceManager.GetString("MessageNewEntriesNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось получить значение.
        /// </summary>
        public static string MessageReadFail {
            get {
                return ResourceManager.GetString("MessageReadFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство.
        /// </summary>
        public static string Meter {
            get {
                return ResourceManager.GetString("Meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на №.
        /// </summary>
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата создания.
        /// </summary>
        public static string ParamCreatedDate {
            get {
                return ResourceManager.GetString("ParamCreatedDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата записи.
        /// </summary>
        public static string ParamDate {
            get {
                return ResourceManager.GetString("ParamDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string ParamDirection {
            get {
                return ResourceManager.GetString("ParamDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string ParamMessage {
            get {
                return ResourceManager.GetString("ParamMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порядковый номер записи.
        /// </summary>
        public static string ParamRelativeNum {
            get {
                return ResourceManager.GetString("ParamRelativeNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string ParamSeverity {
            get {
                return ResourceManager.GetString("ParamSeverity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string ParamSource {
            get {
                return ResourceManager.GetString("ParamSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №1.
        /// </summary>
        public static string Ray1 {
            get {
                return ResourceManager.GetString("Ray1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №2.
        /// </summary>
        public static string Ray2 {
            get {
                return ResourceManager.GetString("Ray2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №3.
        /// </summary>
        public static string Ray3 {
            get {
                return ResourceManager.GetString("Ray3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №4.
        /// </summary>
        public static string Ray4 {
            get {
                return ResourceManager.GetString("Ray4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №5.
        /// </summary>
        public static string Ray5 {
            get {
                return ResourceManager.GetString("Ray5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №6.
        /// </summary>
        public static string Ray6 {
            get {
                return ResourceManager.GetString("Ray6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №7.
        /// </summary>
        public static string Ray7 {
            get {
                return ResourceManager.GetString("Ray7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчик №8.
        /// </summary>
        public static string Ray8 {
            get {
                return ResourceManager.GetString("Ray8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить в Exсel.
        /// </summary>
        public static string SaveToExcel {
            get {
                return ResourceManager.GetString("SaveToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Журнал событий.
        /// </summary>
        public static string TitleModule {
            get {
                return ResourceManager.GetString("TitleModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0:g} Индекс в памяти:{1}.
        /// </summary>
        public static string ValueOutRange {
            get {
                return ResourceManager.GetString("ValueOutRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предупреждение.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
