namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.SnapshotRegisters.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Открыть.
        /// </summary>
        public static string ButtonOpen {
            get {
                return ResourceManager.GetString("ButtonOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прочитать значение.
        /// </summary>
        public static string ButtonReadValue {
            get {
                return ResourceManager.GetString("ButtonReadValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновить.
        /// </summary>
        public static string ButtonRefresh {
            get {
                return ResourceManager.GetString("ButtonRefresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить.
        /// </summary>
        public static string ButtonSave {
            get {
                return ResourceManager.GetString("ButtonSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запись.
        /// </summary>
        public static string ButtonWrite {
            get {
                return ResourceManager.GetString("ButtonWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записать значение.
        /// </summary>
        public static string ButtonWriteValue {
            get {
                return ResourceManager.GetString("ButtonWriteValue", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Снимок регистров (*.sr)|*.sr.
        /// </summary>
        public static string FileTypeSnapshot {
            get {
                return ResourceManager.GetString("FileTypeSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дельта по адресу.
        /// </summary>
        public static string HeaderDifferenceByAddress {
            get {
                return ResourceManager.GetString("HeaderDifferenceByAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дельта по значению.
        /// </summary>
        public static string HeaderDifferenceByValue {
            get {
                return ResourceManager.GetString("HeaderDifferenceByValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адр в файле.
        /// </summary>
        public static string HeaderRegisterAddressInFile {
            get {
                return ResourceManager.GetString("HeaderRegisterAddressInFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адр в инструменте.
        /// </summary>
        public static string HeaderRegisterAddressOnDevice {
            get {
                return ResourceManager.GetString("HeaderRegisterAddressOnDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание.
        /// </summary>
        public static string HeaderRegisterName {
            get {
                return ResourceManager.GetString("HeaderRegisterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Знач в файле.
        /// </summary>
        public static string HeaderRegisterValueInFile {
            get {
                return ResourceManager.GetString("HeaderRegisterValueInFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Знач в инструменте.
        /// </summary>
        public static string HeaderRegisterValueOnDevice {
            get {
                return ResourceManager.GetString("HeaderRegisterValueOnDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Состояние.
        /// </summary>
        public static string HeaderState {
            get {
                return ResourceManager.GetString("HeaderState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прошивка.
        /// </summary>
        public static string LabelDeviceFirmware {
            get {
                return ResourceManager.GetString("LabelDeviceFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        public static string LabelDeviceSerialNumber {
            get {
                return ResourceManager.GetString("LabelDeviceSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип прибора.
        /// </summary>
        public static string LabelDeviceType {
            get {
                return ResourceManager.GetString("LabelDeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прошивка.
        /// </summary>
        public static string LabelFileDeviceFirmware {
            get {
                return ResourceManager.GetString("LabelFileDeviceFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип прибора.
        /// </summary>
        public static string LabelFileDeviceType {
            get {
                return ResourceManager.GetString("LabelFileDeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Путь к файлу.
        /// </summary>
        public static string LabelFilePath {
            get {
                return ResourceManager.GetString("LabelFilePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        public static string LabelFileSerialNumber {
            get {
                return ResourceManager.GetString("LabelFileSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойства регистра.
        /// </summary>
        public static string LabelProperties {
            get {
                return ResourceManager.GetString("LabelProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        public static string LabelRegAddress {
            get {
                return ResourceManager.GetString("LabelRegAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание.
        /// </summary>
        public static string LabelRegDesc {
            get {
                return ResourceManager.GetString("LabelRegDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение.
        /// </summary>
        public static string LabelRegIsReadOnly {
            get {
                return ResourceManager.GetString("LabelRegIsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры регистра.
        /// </summary>
        public static string LabelRegisterParameters {
            get {
                return ResourceManager.GetString("LabelRegisterParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное значение.
        /// </summary>
        public static string LabelRegMaxValue {
            get {
                return ResourceManager.GetString("LabelRegMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальное значение.
        /// </summary>
        public static string LabelRegMinValue {
            get {
                return ResourceManager.GetString("LabelRegMinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя.
        /// </summary>
        public static string LabelRegName {
            get {
                return ResourceManager.GetString("LabelRegName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип.
        /// </summary>
        public static string LabelRegType {
            get {
                return ResourceManager.GetString("LabelRegType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение.
        /// </summary>
        public static string LabelRegValue {
            get {
                return ResourceManager.GetString("LabelRegValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрано {0}.
        /// </summary>
        public static string LabelSelectedCount {
            get {
                return ResourceManager.GetString("LabelSelectedCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рекомендуемый выбор может привести к нарушению связи..
        /// </summary>
        public static string MessageChangeValueCommunicationRegister {
            get {
                return ResourceManager.GetString("MessageChangeValueCommunicationRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рекомендуемый выбор может привести к смене прибора или нарушению работы..
        /// </summary>
        public static string MessageChangeValueDeviceTypeRegister {
            get {
                return ResourceManager.GetString("MessageChangeValueDeviceTypeRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заметьте: Запись некоторых параметров может привести к потере работоспособности прибора!
        ///Продолжить?.
        /// </summary>
        public static string MessageConfirmWriteAction {
            get {
                return ResourceManager.GetString("MessageConfirmWriteAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возникли проблемы во время обновления..
        /// </summary>
        public static string MessageErrorOccurredDuringUpdate {
            get {
                return ResourceManager.GetString("MessageErrorOccurredDuringUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл успешно открыт..
        /// </summary>
        public static string MessageOpenedSuccessfully {
            get {
                return ResourceManager.GetString("MessageOpenedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла ошибка при открытии файла! Файл поврежден..
        /// </summary>
        public static string MessageOpenFailed {
            get {
                return ResourceManager.GetString("MessageOpenFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменен..
        /// </summary>
        public static string MessageRegisterChanged {
            get {
                return ResourceManager.GetString("MessageRegisterChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не все параметры успешно записаны..
        /// </summary>
        public static string MessageRegistersWritedPartially {
            get {
                return ResourceManager.GetString("MessageRegistersWritedPartially", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все параметры успешно записаны.
        /// </summary>
        public static string MessageRegistersWritedSuccessfully {
            get {
                return ResourceManager.GetString("MessageRegistersWritedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл успешно сохранен..
        /// </summary>
        public static string MessageSavedSuccessfully {
            get {
                return ResourceManager.GetString("MessageSavedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла ошибка при сохранении файла!.
        /// </summary>
        public static string MessageSaveFailed {
            get {
                return ResourceManager.GetString("MessageSaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка обновления!.
        /// </summary>
        public static string MessageStateError {
            get {
                return ResourceManager.GetString("MessageStateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе....
        /// </summary>
        public static string MessageStateInProcess {
            get {
                return ResourceManager.GetString("MessageStateInProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прочитан..
        /// </summary>
        public static string MessageStateReaded {
            get {
                return ResourceManager.GetString("MessageStateReaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновлен..
        /// </summary>
        public static string MessageStateUpdated {
            get {
                return ResourceManager.GetString("MessageStateUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записан..
        /// </summary>
        public static string MessageStateWrited {
            get {
                return ResourceManager.GetString("MessageStateWrited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствует.
        /// </summary>
        public static string Missing {
            get {
                return ResourceManager.GetString("Missing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить в Excel.
        /// </summary>
        public static string SaveToExcel {
            get {
                return ResourceManager.GetString("SaveToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл {0} успешно сохранен.
        /// </summary>
        public static string SuccessSavedToExcel {
            get {
                return ResourceManager.GetString("SuccessSavedToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подтверждение действия.
        /// </summary>
        public static string TitleConfirmWriteAction {
            get {
                return ResourceManager.GetString("TitleConfirmWriteAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Снимок регистров.
        /// </summary>
        public static string TitleModule {
            get {
                return ResourceManager.GetString("TitleModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл {0} не сохранен.
        /// </summary>
        public static string UnsavedToExcel {
            get {
                return ResourceManager.GetString("UnsavedToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поддерживается ввод только целых чисел..
        /// </summary>
        public static string ValidationOnlyNumericValues {
            get {
                return ResourceManager.GetString("ValidationOnlyNumericValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поддерживается ввод только числовых значений: целых, десятичных на разделителе &lt; . &gt; или &lt; , &gt;..
        /// </summary>
        public static string ValidationOnlyNumericValuesFloat {
            get {
                return ResourceManager.GetString("ValidationOnlyNumericValuesFloat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длина строки не должна превышать {0}.
        /// </summary>
        public static string ValidationStringLengthMoreThan {
            get {
                return ResourceManager.GetString("ValidationStringLengthMoreThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
