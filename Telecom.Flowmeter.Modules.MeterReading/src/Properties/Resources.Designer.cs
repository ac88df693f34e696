namespace Telecom.Flowmeter.Modules.MeterReading.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.MeterReading.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу, с помощью которого выполняется поиск, используя этот класс ресурса со строгой типизацией.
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
        ///   Ищет локализованную строку, похожую на Абсолютная.
        /// </summary>
        public static string Absolute {
            get {
                return ResourceManager.GetString("Absolute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Давление абсолютное.
        /// </summary>
        public static string AbsolutePressure {
            get {
                return ResourceManager.GetString("AbsolutePressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Накопленная масса.
        /// </summary>
        public static string AccumulatedMass {
            get {
                return ResourceManager.GetString("AccumulatedMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Накопленный объём.
        /// </summary>
        public static string AccumulatedVolume {
            get {
                return ResourceManager.GetString("AccumulatedVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Накопительные графики.
        /// </summary>
        public static string AccumulativeCharts {
            get {
                return ResourceManager.GetString("AccumulativeCharts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на АРУ.
        /// </summary>
        public static string AGCTitle {
            get {
                return ResourceManager.GetString("AGCTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все каналы.
        /// </summary>
        public static string AllPath {
            get {
                return ResourceManager.GetString("AllPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Накопленная объём.
        /// </summary>
        public static string AmountVolume {
            get {
                return ResourceManager.GetString("AmountVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Накопленный объём реверса.
        /// </summary>
        public static string AmountVolumeReverse {
            get {
                return ResourceManager.GetString("AmountVolumeReverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Амплитуда тока возбуждения.
        /// </summary>
        public static string AmplitudeCurrentDriveCoil {
            get {
                return ResourceManager.GetString("AmplitudeCurrentDriveCoil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коэффициент асимметрии.
        /// </summary>
        public static string AsymmetryFactor {
            get {
                return ResourceManager.GetString("AsymmetryFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автомасштабирование.
        /// </summary>
        public static string Autoscaling {
            get {
                return ResourceManager.GetString("Autoscaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cредняя скорость газа.
        /// </summary>
        public static string AvgGasVelocity {
            get {
                return ResourceManager.GetString("AvgGasVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средний расход.
        /// </summary>
        public static string AvgPerformance {
            get {
                return ResourceManager.GetString("AvgPerformance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средняя скорость звука.
        /// </summary>
        public static string AvgSoundOfSpeed {
            get {
                return ResourceManager.GetString("AvgSoundOfSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие данные.
        /// </summary>
        public static string CommonData {
            get {
                return ResourceManager.GetString("CommonData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие параметры.
        /// </summary>
        public static string CommonParameters {
            get {
                return ResourceManager.GetString("CommonParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расход (н/у).
        /// </summary>
        public static string ConsumptionNC {
            get {
                return ResourceManager.GetString("ConsumptionNC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расход (р/у).
        /// </summary>
        public static string ConsumptionWC {
            get {
                return ResourceManager.GetString("ConsumptionWC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Резонансная частота Кориолиса.
        /// </summary>
        public static string CoriolisResonanceFrequency {
            get {
                return ResourceManager.GetString("CoriolisResonanceFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показания счётчиков.
        /// </summary>
        public static string CountersData {
            get {
                return ResourceManager.GetString("CountersData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользовательская шкала.
        /// </summary>
        public static string CustomScale {
            get {
                return ResourceManager.GetString("CustomScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Децибл.
        /// </summary>
        public static string Decibel {
            get {
                return ResourceManager.GetString("Decibel", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Информация об устройстве.
        /// </summary>
        public static string DeviceInfo {
            get {
                return ResourceManager.GetString("DeviceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Давление перепада.
        /// </summary>
        public static string DifferentialPressure {
            get {
                return ResourceManager.GetString("DifferentialPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пусто.
        /// </summary>
        public static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сдвиг профиля.
        /// </summary>
        public static string FlowProfileOffset {
            get {
                return ResourceManager.GetString("FlowProfileOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Усиление.
        /// </summary>
        public static string GainTitle {
            get {
                return ResourceManager.GetString("GainTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость газа.
        /// </summary>
        public static string GasOfSpeed {
            get {
                return ResourceManager.GetString("GasOfSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидродинамический коэффициент.
        /// </summary>
        public static string HydrodynamicCoefficient {
            get {
                return ResourceManager.GetString("HydrodynamicCoefficient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сигнал левой катушки.
        /// </summary>
        public static string LeftCoilSignal {
            get {
                return ResourceManager.GetString("LeftCoilSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Живой ноль.
        /// </summary>
        public static string LiveZeroTitle {
            get {
                return ResourceManager.GetString("LiveZeroTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка.
        /// </summary>
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Потери давления.
        /// </summary>
        public static string LossPressure {
            get {
                return ResourceManager.GetString("LossPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Над всеми.
        /// </summary>
        public static string Maximized {
            get {
                return ResourceManager.GetString("Maximized", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Точка измерения.
        /// </summary>
        public static string Mp {
            get {
                return ResourceManager.GetString("Mp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данных нету.
        /// </summary>
        public static string NoDataAvailable {
            get {
                return ResourceManager.GetString("NoDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция.
        /// </summary>
        public static string Operation {
            get {
                return ResourceManager.GetString("Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выходной ток.
        /// </summary>
        public static string OutputCurrent {
            get {
                return ResourceManager.GetString("OutputCurrent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Выходная частота.
        /// </summary>
        public static string OutputFrequency {
            get {
                return ResourceManager.GetString("OutputFrequency", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Путь.
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Путь #.
        /// </summary>
        public static string PathNumber {
            get {
                return ResourceManager.GetString("PathNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Значения путей.
        /// </summary>
        public static string PathValue {
            get {
                return ResourceManager.GetString("PathValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Расход.
        /// </summary>
        public static string Performance {
            get {
                return ResourceManager.GetString("Performance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Диаметр трубы с учётом температурного расширения.
        /// </summary>
        public static string PipeDiameterThermalExpansion {
            get {
                return ResourceManager.GetString("PipeDiameterThermalExpansion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Давление.
        /// </summary>
        public static string Pressure {
            get {
                return ResourceManager.GetString("Pressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Давление T1 & T2.
        /// </summary>
        public static string PressureTemperature {
            get {
                return ResourceManager.GetString("PressureTemperature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Давление рабочее.
        /// </summary>
        public static string PressureTitle {
            get {
                return ResourceManager.GetString("PressureTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Коэффициент профиля.
        /// </summary>
        public static string ProfileFactor {
            get {
                return ResourceManager.GetString("ProfileFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Индикация профиля.
        /// </summary>
        public static string ProfileIndication {
            get {
                return ResourceManager.GetString("ProfileIndication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Число Рейнольса.
        /// </summary>
        public static string ReynoldsNumber {
            get {
                return ResourceManager.GetString("ReynoldsNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сигнал правой катушки.
        /// </summary>
        public static string RightCoilSignal {
            get {
                return ResourceManager.GetString("RightCoilSignal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Сессионные данные.
        /// </summary>
        public static string SessionData {
            get {
                return ResourceManager.GetString("SessionData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Уровень шума сигнала.
        /// </summary>
        public static string SignalNoise {
            get {
                return ResourceManager.GetString("SignalNoise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скорость звука.
        /// </summary>
        public static string SoundOfSpeed {
            get {
                return ResourceManager.GetString("SoundOfSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скорость звука.
        /// </summary>
        public static string SoundVelocityTitle {
            get {
                return ResourceManager.GetString("SoundVelocityTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скорость звука.
        /// </summary>
        public static string SpeedOfSound {
            get {
                return ResourceManager.GetString("SpeedOfSound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скорость звука 2.
        /// </summary>
        public static string SpeedOfSound2 {
            get {
                return ResourceManager.GetString("SpeedOfSound2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Температура .
        /// </summary>
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Температура рабочая.
        /// </summary>
        public static string TemperatureTitle {
            get {
                return ResourceManager.GetString("TemperatureTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Время прохождения.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Задержка послед-й цифровой обработки.
        /// </summary>
        public static string TimeTdw {
            get {
                return ResourceManager.GetString("TimeTdw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Задержка старта последней цифровой обработки.
        /// </summary>
        public static string TimeTup {
            get {
                return ResourceManager.GetString("TimeTup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поверх всех.
        /// </summary>
        public static string TopMost {
            get {
                return ResourceManager.GetString("TopMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленная масса с учётом отрицательной погрешности.
        /// </summary>
        public static string TotalMassErrNeg {
            get {
                return ResourceManager.GetString("TotalMassErrNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленная масса с учётом положительной погрешности.
        /// </summary>
        public static string TotalMassErrPos {
            get {
                return ResourceManager.GetString("TotalMassErrPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленная масса с учётом отрицательной погрешности.
        /// </summary>
        public static string TotalMassNeg {
            get {
                return ResourceManager.GetString("TotalMassNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленная масса с учётом положительной погрешности.
        /// </summary>
        public static string TotalMassPos {
            get {
                return ResourceManager.GetString("TotalMassPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Общая скорость звука 1.
        /// </summary>
        public static string TotalSpeedSound1 {
            get {
                return ResourceManager.GetString("TotalSpeedSound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (НУ) с учётом отрицательной погрешности.
        /// </summary>
        public static string TotalVolumeErrNcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeErrNcNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (НУ) с учётом положительной погрешности.
        /// </summary>
        public static string TotalVolumeErrNcPos {
            get {
                return ResourceManager.GetString("TotalVolumeErrNcPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (ОУ) с учётом отрицательной погрешности.
        /// </summary>
        public static string TotalVolumeErrOcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeErrOcNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (ОУ) с учётом положительной погрешности.
        /// </summary>
        public static string TotalVolumeErrOcPos {
            get {
                return ResourceManager.GetString("TotalVolumeErrOcPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (НУ) с учётом отрицательной погрешности.
        /// </summary>
        public static string TotalVolumeNcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeNcNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (НУ) с учётом положительной погрешности.
        /// </summary>
        public static string TotalVolumeNcPos {
            get {
                return ResourceManager.GetString("TotalVolumeNcPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (ОУ) с учётом отрицательной погрешности.
        /// </summary>
        public static string TotalVolumeOcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeOcNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Накопленный объём (ОУ) с учётом положительной погрешности.
        /// </summary>
        public static string TotalVolumeOcPos {
            get {
                return ResourceManager.GetString("TotalVolumeOcPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Турбулентность.
        /// </summary>
        public static string Turbulence {
            get {
                return ResourceManager.GetString("Turbulence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Объёмный расход.
        /// </summary>
        public static string VelocityFlowRate {
            get {
                return ResourceManager.GetString("VelocityFlowRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скорость потока газа.
        /// </summary>
        public static string VelocityOfGas {
            get {
                return ResourceManager.GetString("VelocityOfGas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Объёмный расход (ОУ).
        /// </summary>
        public static string VolumeFlowActualCondition {
            get {
                return ResourceManager.GetString("VolumeFlowActualCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Объём (НУ).
        /// </summary>
        public static string VolumeFlowNormalCondition {
            get {
                return ResourceManager.GetString("VolumeFlowNormalCondition", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Объёмный расход.
        /// </summary>
        public static string VolumeFlowRate {
            get {
                return ResourceManager.GetString("VolumeFlowRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Объёмный расход.
        /// </summary>
        public static string VolumetricFlowRate {
            get {
                return ResourceManager.GetString("VolumetricFlowRate", resourceCulture);
            }
        }
    }
}
