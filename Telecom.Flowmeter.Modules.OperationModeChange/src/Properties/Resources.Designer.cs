namespace Telecom.Flowmeter.Modules.OperationModeChange.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените свой файл ResX и снова запустите ResGen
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.OperationModeChange.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Режим градинуровки.
        /// </summary>
        public static string CalibrationMode {
            get {
                return ResourceManager.GetString("CalibrationMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим градуировки.
        /// </summary>
        public static string CalibrationMode2 {
            get {
                return ResourceManager.GetString("CalibrationMode2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        public static string Cancel2 {
            get {
                return ResourceManager.GetString("Cancel2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переключиться на режим Эмуляция.
        /// </summary>
        public static string ChangeEmulation {
            get {
                return ResourceManager.GetString("ChangeEmulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы действительно хотите изменить режим работы устройства?.
        /// </summary>
        public static string ChangeModeDevice {
            get {
                return ResourceManager.GetString("ChangeModeDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расход СУ.
        /// </summary>
        public static string ConsumptionSC {
            get {
                return ResourceManager.GetString("ConsumptionSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расход РУ.
        /// </summary>
        public static string ConsumptionWC {
            get {
                return ResourceManager.GetString("ConsumptionWC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Погрешность объема ГУ.
        /// </summary>
        public static string CounterErrorVolumeOC {
            get {
                return ResourceManager.GetString("CounterErrorVolumeOC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Погрешность объема СУ.
        /// </summary>
        public static string CounterErrorVolumeSC {
            get {
                return ResourceManager.GetString("CounterErrorVolumeSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Массовый расход.
        /// </summary>
        public static string CounterMassFlow {
            get {
                return ResourceManager.GetString("CounterMassFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Массовый расход, погр..
        /// </summary>
        public static string CounterMassFlowError {
            get {
                return ResourceManager.GetString("CounterMassFlowError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объем ГУ.
        /// </summary>
        public static string CounterVolumeOC {
            get {
                return ResourceManager.GetString("CounterVolumeOC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объем СУ.
        /// </summary>
        public static string CounterVolumeSC {
            get {
                return ResourceManager.GetString("CounterVolumeSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плотность.
        /// </summary>
        public static string Density {
            get {
                return ResourceManager.GetString("Density", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приведенная плотность.
        /// </summary>
        public static string EmulatedCorrectedDensity {
            get {
                return ResourceManager.GetString("EmulatedCorrectedDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эмулированная плотность.
        /// </summary>
        public static string EmulatedDensity {
            get {
                return ResourceManager.GetString("EmulatedDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эмулируемый расход.
        /// </summary>
        public static string EmulatedFlowRate {
            get {
                return ResourceManager.GetString("EmulatedFlowRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эмулированный расход.
        /// </summary>
        public static string EmulatedFlowRate2 {
            get {
                return ResourceManager.GetString("EmulatedFlowRate2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость газа.
        /// </summary>
        public static string EmulatedGasVelocity {
            get {
                return ResourceManager.GetString("EmulatedGasVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Массовый расход.
        /// </summary>
        public static string EmulatedMassFlowRate {
            get {
                return ResourceManager.GetString("EmulatedMassFlowRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Молярная масса.
        /// </summary>
        public static string EmulatedMolarMass {
            get {
                return ResourceManager.GetString("EmulatedMolarMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эмулируемое давление.
        /// </summary>
        public static string EmulatedPressure {
            get {
                return ResourceManager.GetString("EmulatedPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость звука.
        /// </summary>
        public static string EmulatedSoundSpeed {
            get {
                return ResourceManager.GetString("EmulatedSoundSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эмулируемая температура.
        /// </summary>
        public static string EmulatedTemperature {
            get {
                return ResourceManager.GetString("EmulatedTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим Эмуляция.
        /// </summary>
        public static string EmulationMode {
            get {
                return ResourceManager.GetString("EmulationMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим эмуляции.
        /// </summary>
        public static string EmulationMode2 {
            get {
                return ResourceManager.GetString("EmulationMode2", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Массовый расход.
        /// </summary>
        public static string MassFlow {
            get {
                return ResourceManager.GetString("MassFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим.
        /// </summary>
        public static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор режима.
        /// </summary>
        public static string ModeSelection {
            get {
                return ResourceManager.GetString("ModeSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Молярная масса.
        /// </summary>
        public static string MolarMass {
            get {
                return ResourceManager.GetString("MolarMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры.
        /// </summary>
        public static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Давление.
        /// </summary>
        public static string Pressure {
            get {
                return ResourceManager.GetString("Pressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приведенная плотность.
        /// </summary>
        public static string ReducedDensity {
            get {
                return ResourceManager.GetString("ReducedDensity", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Сервисный режим.
        /// </summary>
        public static string ServiceMode {
            get {
                return ResourceManager.GetString("ServiceMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим сервиса.
        /// </summary>
        public static string ServiceMode2 {
            get {
                return ResourceManager.GetString("ServiceMode2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим Эмуляция.
        /// </summary>
        public static string SettingEmulMode {
            get {
                return ResourceManager.GetString("SettingEmulMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость звука.
        /// </summary>
        public static string SoundOfSpeed {
            get {
                return ResourceManager.GetString("SoundOfSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Температура.
        /// </summary>
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Принять.
        /// </summary>
        public static string ToAccept {
            get {
                return ResourceManager.GetString("ToAccept", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость газа.
        /// </summary>
        public static string VelocityOfGas {
            get {
                return ResourceManager.GetString("VelocityOfGas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим градинуровки.
        /// </summary>
        public static string WarningInfo {
            get {
                return ResourceManager.GetString("WarningInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рабочие часы.
        /// </summary>
        public static string WorkingHours {
            get {
                return ResourceManager.GetString("WorkingHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рабочий режим эксплуатации.
        /// </summary>
        public static string WorkingModeOperation {
            get {
                return ResourceManager.GetString("WorkingModeOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим работы.
        /// </summary>
        public static string WorkMode {
            get {
                return ResourceManager.GetString("WorkMode", resourceCulture);
            }
        }
    }
}
