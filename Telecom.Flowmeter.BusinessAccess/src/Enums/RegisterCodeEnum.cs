namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    /// <summary>
    /// Коды регистров
    /// </summary>
    public enum RegisterCodeEnum
    {
        /// <summary>
        /// Тип прибора
        /// </summary>
        DeviceType = 1,

        /// <summary>
        /// Группа прибора
        /// </summary>
        DeviceGroup = 2,

        /// <summary>
        /// Серийный номер прибора
        /// </summary>
        SerialNumber = 3,

        /// <summary>
        /// Версия прошивки
        /// </summary>
        FirmwareVersion = 4,

        /// <summary>
        /// Серийный номер АЦП
        /// </summary>
        SerialNumberADC = 5,

        /// <summary>
        /// Контрольная сумма метрологии
        /// </summary>
        MetrologyCRC = 6,

        /// <summary>
        /// Контрольная сумма программы
        /// </summary>
        ProgramCRC = 7,

        /// <summary>
        /// Контрольная сумма параметров
        /// </summary>
        ParameterCRC = 8,

        /// <summary>
        /// Значения для эмулятора
        /// </summary>
        EmulSource = 9,

        /// <summary>
        /// Расход в рабочих условиях (эмулятор устаревший)
        /// </summary>
        EmulActualCondition = 10,

        /// <summary>
        /// Расход в стандартных условиях (эмулятор устаревший)
        /// </summary>
        EmulStandardCondition = 11,

        /// <summary>
        /// Скорость газа (эмулятор устаревший)
        /// </summary>
        EmulVelocityOfGas = 12,

        /// <summary>
        /// Скорость звука (эмулятор устаревший)
        /// </summary>
        EmulVelocityOfSound = 13,

        /// <summary>
        /// Молярная масса (эмулятор устаревший)
        /// </summary>
        EmulMolarMass = 14,

        /// <summary>
        /// Массовый расход (эмулятор устаревший)
        /// </summary>
        EmulFlowRateMass = 15,

        /// <summary>
        /// Плотность (эмулятор устаревший)
        /// </summary>
        EmulDensity = 16,

        /// <summary>
        /// Плотность в стенд. условиях (эмулятор устаревший)
        /// </summary>
        EmulNormDensity = 17,

        /// <summary>
        /// Температура газа (эмулятор устаревший)
        /// </summary>
        EmulTemperature = 18,

        /// <summary>
        /// Давление газа (эмулятор устаревший)
        /// </summary>
        EmulPressure = 19,

        /// <summary>
        /// Контрольная сумма карты регистров
        /// </summary>
        RegistersMapCrc = 20,

        /// <summary>
        /// Активировать способы измерения
        /// </summary>
        ActivateMethods = 21,

        /// <summary>
        /// Отключить лицензионный модуль передачи координат GPS/ГЛОНАСС
        /// </summary>
        DeactivateGPS = 22,

        /// <summary>
        /// Наличие лицензионного модуля «Передачи координат GPS/ГЛОНАСС»
        /// </summary>
        GPSOffLicense = 23,

        /// <summary>
        /// Текущая широта координат прибора
        /// </summary>
        GPSLatitude = 24,

        /// <summary>
        /// Текущая долгота координат прибора
        /// </summary>
        GPSLongitude = 25,

        /// <summary>
        /// Время действия координат прибора (сек)
        /// </summary>
        GPSValidity = 26,

        /// <summary>
        /// Широта центральной точки предполагаемого местоположения прибора
        /// </summary>
        RegionGPSLatitude = 27,

        /// <summary>
        /// Долгота центральной точки предполагаемого местоположения прибора
        /// </summary>
        RegionGPSLongitude = 28,

        /// <summary>
        /// Радиус зоны предполагаемого местоположения (в километрах)
        /// </summary>
        RegionGPSRadius = 29,

        /// <summary>
        /// Предельное значение допустимого удаления объекта
        /// </summary>
        RegionDistance = 30,

        /// <summary>
        /// Every value in this enum is a device register number, so renaming a member is harmless
        /// but changing its number makes the tool read or write a different register.
        /// </summary>
        IsExtendedRange = 31,

        /// <summary>
        /// Тип головного преобразователя
        /// </summary>
        HeadType = 32,

        /// <summary>
        /// Тип платы интерфейса
        /// </summary>
        InterfaceBoard = 33,

        SignalInqSpeedlevel = 34,

        /// <summary>
        /// Серийный номер платы электроники
        /// </summary>
        SerialNumberElectronics = 35,

        /// <summary>
        /// Полярность напряжения возбуждения датчиков
        /// </summary>
        TxPolarity = 36,

        HexSignalSpeedIncAB = 37,

        HexSignalSpeedIncBA = 38,

        DotsPerPeriod = 39,

        CentralDot = 40,

        /// <summary>
        /// Количество измерительных каналов
        /// </summary>
        NumberPaths = 41,

        /// <summary>
        /// Максимальное давление
        /// </summary>
        MaximumPressure = 42,

        /// <summary>
        /// Внутренний диаметр трубопровода
        /// </summary>
        InnerDiameter = 43,

        /// <summary>
        /// The codes jump from 43 to 44 here without an XML summary. Like every other member, this
        /// number is used as the register address as it stands.
        /// </summary>
        ThermalEnergy = 44,

        PhiPv = 45,

        Wmp = 46,

        PhiKs = 47,

        Pv = 48,

        TempCase = 49,

        /// <summary>
        /// Плотность воды при стандартных условиях
        /// </summary>
        WaterUserRo = 50,

        /// <summary>
        /// Плотность нефти/нефтепродукта при стандартных условиях
        /// </summary>
        OilProductUserRo = 51,

        /// <summary>
        /// Codes 53 to 55 are not defined, so the next member starts at 56. Casting 53, 54 or 55 to
        /// this enum gives a value that Enum.IsDefined reports as undefined.
        /// </summary>
        OilProductCase = 52,

        PipelineDiameter = 56,

        /// <summary>
        /// Разность давлений при нулевом расходе
        /// </summary>
        ZeroDifPressure = 57,

        /// <summary>
        /// Номер выбранного вычислителя
        /// </summary>
        CalculatorChoice = 58,

        /// <summary>
        /// Масса нефтепродукта при положительном расходе
        /// </summary>
        MassOilNettoPos = 59,

        /// <summary>
        /// Масса нефтепродукта при отрицательном расходе
        /// </summary>
        MassOilNettoNeg = 60,

        /// <summary>
        /// Ошибка нефтепродукта при отрицательном расходе
        /// </summary>
        ErrMassOilNettoNeg = 61,

        /// <summary>
        /// Ошибка нефтепродукта при положительном расходе
        /// </summary>
        ErrMassOilNettoPos = 62,

        /// <summary>
        /// Коэффициент усушки нефти
        /// </summary>
        DryCoefficient = 63,

        /// <summary>
        /// Количество ошибок на канале
        /// </summary>
        NumberErrorsOnChannel = 68,

        /// <summary>
        /// Минимум из скоростей звука по всем лучам
        /// </summary>
        MinimumSpeedSound = 69,

        /// <summary>
        /// Максимум из скоростей звука по всем лучам
        /// </summary>
        MaximalSpeedSound = 70,

        /// <summary>
        /// Codes 64 to 67 are not defined. The channel error counter comes next, at 68.
        /// </summary>
        ActualFrequency = 71,

        ActualCurrent = 72,

        DifferentialPressure = 73,

        Calibration_zero_Difpressure = 74,

        /// <summary>
        /// Температура ниже которой “Температура не в норме” и достоверность 0
        /// </summary>
        VeryLowTemperatureUpperLimit = 75,

        /// <summary>
        /// Температура ниже которой “Температура не в норме” и достоверность &lt;3
        /// </summary>
        LowTemperatureUpperLimit = 76,

        /// <summary>
        /// Температура выше которой “Температура не в норме” и достоверность &lt;3
        /// </summary>
        HighTemperatureUpperLimit = 77,

        /// <summary>
        /// Температура выше которой “Температура не в норме” и достоверность 0
        /// </summary>
        VeryHighTemperatureUpperLimit = 78,

        /// <summary>
        /// Скорость газа
        /// </summary>
        VelocityOfGas = 79,

        /// <summary>
        /// Частота возбуждения ниже которой “Частота не в норме” и достоверность 0
        /// </summary>
        VeryLowFrequency = 80,

        /// <summary>
        /// Частота возбуждения ниже которой “Частота не в норме” и достоверность &lt;3
        /// </summary>
        LowFrequency = 81,

        /// <summary>
        /// Частота возбуждения выше которой “Частота не в норме” и достоверность &lt;3
        /// </summary>
        HighFrequency = 82,

        /// <summary>
        /// Частота возбуждения выше которой “Частота не в норме” и достоверность 0
        /// </summary>
        VeryHighFrequency = 83,

        /// <summary>
        /// Половина периода возбуждения для всех каналов ниже которой “Полупериод возбуждения не в норме” и достоверность 0
        /// </summary>
        VeryLowTxHalfPeriod = 84,

        /// <summary>
        /// Половина периода возбуждения для всех каналов ниже которой “Полупериод возбуждения не в норме” и достоверность &lt;3
        /// </summary>
        LowTxHalfPeriod = 85,

        /// <summary>
        /// Половина периода возбуждения для всех каналов выше которой “Полупериод возбуждения не в норме” и достоверность &lt;3
        /// </summary>
        HighTxHalfPeriod = 86,

        /// <summary>
        /// Половина периода возбуждения для всех каналов выше которой “Полупериод возбуждения не в норме” и достоверность 0
        /// </summary>
        VeryHighTxHalfPeriod = 87,

        /// <summary>
        /// This member and the seven after it form two sets of four limits, numbered 88–91 and
        /// 92–95. Each set runs in the same VeryLow, Low, High, VeryHigh order as the documented
        /// half-period limits at 84–87.
        /// </summary>
        VeryLowRowTxHalfPeriodDamp = 88,

        LowRowTxHalfPeriodDamp = 89,

        HighRowTxHalfPeriodDamp = 90,

        VeryHighRowTxHalfPeriodDamp = 91,

        VeryLowDelayRowTxHalfPeriodDamp = 92,

        LowDelayRowTxHalfPeriodDamp = 93,

        HighDelayRowTxHalfPeriodDamp = 94,

        VeryHighDelayRowTxHalfPeriodDamp = 95,

        /// <summary>
        /// These four limits at 96–99 keep the same VeryLow, Low, High, VeryHigh order.
        /// SignalInqSpeedlevel at 34 shares their base name.
        /// </summary>
        VeryLowSignalInqSpeedlevel = 96,

        LowSignalInqSpeedlevel = 97,

        HighSignalInqSpeedlevel = 98,

        VeryHighSignalInqSpeedlevel = 99,

        /// <summary>
        /// Скорость звука
        /// </summary>
        SpeedOfSound = 100,

        /// <summary>
        /// Версия платы измерения
        /// </summary>
        BoardVersion = 101,

        /// <summary>
        /// Скорость по оси Ox
        /// </summary>
        VelocityAxial = 102,

        /// <summary>
        /// Скорость перпендикулярно оси Ox
        /// </summary>
        VelocityNoAxial = 103,

        /// <summary>
        /// Codes 106 to 119 are not defined, so the next member jumps to 120.
        /// </summary>
        SetPathNumber = 104,

        /// <summary>
        /// Массовый расход нефтепродукта в составе расхода жидкости после пересчета по давлению и температуре
        /// </summary>
        FlowRateOilNettoMass = 105,

        /// <summary>
        /// SNRA and SNRB are adjacent, at 120 and 121. AGCA and AGCB further down follow the same
        /// A-then-B pairing, at 200 and 201.
        /// </summary>
        SNRA = 120,

        SNRB = 121,

        /// <summary>
        /// Контрольная сумма прошивки
        /// </summary>
        FirmwareCheckSum = 122,

        /// <summary>
        /// Настройка записи в журнал событий
        /// </summary>
        EventLogConfig = 145,

        /// <summary>
        /// Считать из датчика сегменты графиков по выбранному датчику и параметру
        /// </summary>
        ReadSensorGraph = 146,

        /// <summary>
        /// Установить номер датчика для отображения графиков в Приборе
        /// </summary>
        SetSensorNumber = 147,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений массового расхода, используемых для усреднения
        /// </summary>
        FlowRateMassAverLim = 148,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений плотности, используемых для усреднения
        /// </summary>
        DensityAverLim = 149,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений температуры, используемых для усреднения
        /// </summary>
        TemperatureAverLim = 150,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений резонансной частоты, используемых для усреднения
        /// </summary>
        ResonantFrequencyAverLim = 151,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений разности фаз, используемых для усреднения
        /// </summary>
        PhaseDifferenceAverLim = 152,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений напряжения на приемных катушках 1, используемых для усреднения
        /// </summary>
        DetectCoilVoltage1AverLim = 153,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений напряжения на приемных катушках 2, используемых для усреднения
        /// </summary>
        DetectCoilVoltage2AverLim = 154,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений силы тока на возбуждающей катушке, используемых для усреднения
        /// </summary>
        DriveCoilCurrentAverLim = 155,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений добротности, используемых для усреднения
        /// </summary>
        QualityAverLim = 156,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений массового расхода, используемых для отображения
        /// </summary>
        FlowRateMassDispLim = 157,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений плотности, используемых для отображения
        /// </summary>
        DensityDispLim = 158,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений температуры, используемых для отображения
        /// </summary>
        TemperatureDispLim = 159,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений резонансной частоты, используемых для отображения
        /// </summary>
        ResonantFrequencyDispLim = 160,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений разности фаз, используемых для отображения
        /// </summary>
        PhaseDifferenceDispLim = 161,

        /// <summary>
        /// Относительная турбулентность потока
        /// </summary>
        RelativeTurbulence = 162,

        /// <summary>
        /// Признак аутентификации
        /// </summary>
        Authorization = 163,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений напряжения на приемных катушках 1, используемых для отображения
        /// </summary>
        DetectCoilVoltage1DispLim = 164,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений напряжения на приемных катушках 2, используемых для отображения
        /// </summary>
        DetectCoilVoltage2DispLim = 165,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений силы тока на возбуждающей катушке, используемых для отображения
        /// </summary>
        DriveCoilCurrentDispLim = 166,

        /// <summary>
        /// Верхняя граница диапазона допустимых значений добротности, используемых для отображения
        /// </summary>
        QualityDispLim = 167,

        /// <summary>
        /// Производительность датчика
        /// </summary>
        Performance = 182,

        /// <summary>
        /// Добротность
        /// </summary>
        Quality = 183,

        /// <summary>
        /// Мощность возбуждения
        /// </summary>
        ExcitationPower = 184,

        /// <summary>
        /// Нижняя граница диапазона абсолютных значений массового расхода, используемых для задания нуля
        /// </summary>
        ZeroSettingThresholdMin = 185,

        /// <summary>
        /// Codes 186 to 199 are not defined, so the next member jumps to 200.
        /// </summary>
        AGCA = 200,

        AGCB = 201,

        ThermalExpansionPipe = 202,

        /// <summary>
        /// Число Рейнольдса
        /// </summary>
        ReynoldsNumber = 203,

        /// <summary>
        /// Потери давления на измерительном участке
        /// </summary>
        LossPressure = 204,

        /// <summary>
        /// Температура газа
        /// </summary>
        Temperature = 208,

        /// <summary>
        /// Температура газа
        /// </summary>
        Temperature2 = 209,

        /// <summary>
        /// Плотность газа
        /// </summary>
        Density = 210,

        /// <summary>
        /// Мощность
        /// </summary>
        Power = 211,

        /// <summary>
        /// Массовый расход
        /// </summary>
        FlowRateMass = 212,

        /// <summary>
        /// The summaries of Temperature (208) and Temperature2 (209) are identical, so only the
        /// numbers tell the two registers apart.
        /// </summary>
        AvgFlowRateVolume = 213,

        ResonantFrequency = 214,

        DriveCoilCurrent = 215,

        /// <summary>
        /// Объемный расход газа
        /// </summary>
        VolumeFlowRate = 216,

        LiveZero = 217,

        DetectCoilVoltage1 = 218,

        DetectCoilVoltage2 = 219,

        /// <summary>
        /// Абсолютное давление
        /// </summary>
        AbsolutePressure = 220,

        ZeroSettingUserValue = 221,

        ZeroSettingForceWrite = 222,

        /// <summary>
        /// Перепад давления
        /// </summary>
        DifPressure = 223,

        PhaseDifference = 224,

        ExtPressure = 225,

        /// <summary>
        /// Действующее рабочее давление
        /// </summary>
        Pressure = 226,

        VolumeFlowActualCondition = 227,

        VolumeFlowNormalCondition = 228,

        /// <summary>
        /// The totals from 229 to 240 come in Pos/Neg pairs, with the positive member on the lower,
        /// odd-numbered code. Example: TotalVolumeOcPos is 229 and TotalVolumeOcNeg is 230.
        /// </summary>
        TotalVolumeOcPos = 229,

        TotalVolumeOcNeg = 230,

        TotalVolumeErrOcPos = 231,

        TotalVolumeErrOcNeg = 232,

        /// <summary>
        /// This normal-condition volume block, 233–236, has the same layout as the
        /// operating-condition block at 229–232. It is shifted by exactly 4.
        /// </summary>
        TotalVolumeNcPos = 233,

        TotalVolumeNcNeg = 234,

        TotalVolumeErrNcPos = 235,

        TotalVolumeErrNcNeg = 236,

        /// <summary>
        /// This mass block, 237–240, repeats the Pos, Neg, ErrPos, ErrNeg order used by both volume
        /// blocks above.
        /// </summary>
        TotalMassPos = 237,

        TotalMassNeg = 238,

        TotalMassErrPos = 239,

        TotalMassErrNeg = 240,

        /// <summary>
        /// Молярная масса
        /// </summary>
        MolarMass = 241,

        /// <summary>
        /// Массовый расход
        /// </summary>
        MassFlowRate = 242,

        /// <summary>
        /// Плотность при рабочих условиях
        /// </summary>
        DensityOc = 243,

        /// <summary>
        /// Плотность при стандартных условиях
        /// </summary>
        DensityNc = 244,

        Compressibility = 245,

        /// <summary>
        /// Момент времени для записи счетчиков
        /// </summary>
        CountersRecordTime = 246,

        /// <summary>
        /// Codes 247 and 248 are not defined.
        /// </summary>
        ProfileFactor = 249,

        AsymmetryFactor = 250,

        /// <summary>
        /// Есть предупреждение по уровню
        /// </summary>
        WarningAGC = 251,

        /// <summary>
        /// Есть предупреждение по производительности датчика
        /// </summary>
        WarningPerf = 252,

        /// <summary>
        /// Есть предупреждение по отношению сигнал/шум (значение меньше граничного)
        /// </summary>
        WarningSNR = 253,

        /// <summary>
        /// Есть предупреждение по турбулентности потока
        /// </summary>
        WarningTurb = 254,

        /// <summary>
        /// Есть ошибка по скорости звука
        /// </summary>
        WarningSOSDeviation = 255,

        /// <summary>
        /// Регистр 256: Имя прибора
        /// </summary>
        DeviceName = 256,

        /// <summary>
        /// Имя места установки
        /// </summary>
        Location = 262,

        /// <summary>
        /// TAG – изделия
        /// </summary>
        Tag = 285,

        /// <summary>
        /// Любая дополнительная информация
        /// </summary>
        Description = 286,

        /// <summary>
        /// These six daily totals run from 287 to 292. The three "Today" registers come first, and
        /// the matching "PreviousDay" register sits 3 higher. Example: TotalMassToday is 289 and
        /// TotalMassPreviousDay is 292.
        /// </summary>
        TotalVolumeOcToday = 287,

        TotalVolumeNcToday = 288,

        TotalMassToday = 289,

        TotalVolumeOcPreviousDay = 290,

        TotalVolumeNcPreviousDay = 291,

        TotalMassPreviousDay = 292,

        /// <summary>
        /// Codes 293 to 326 are not defined, so the block of control registers starts at 327.
        /// </summary>
        AuthControl = 327,

        /// <summary>
        /// Команды управления
        /// </summary>
        SystemControl = 328,

        /// <summary>
        /// Текущий режим прибора
        /// </summary>
        SystemMode = 329,

        /// <summary>
        /// Время RTC, шкала внешнего времени
        /// </summary>
        FlowmeterTime = 330,

        /// <summary>
        /// Codes 331 to 333 follow FlowmeterTime at 330. After them, the next member jumps to 340.
        /// </summary>
        NumberInterface = 331,

        Flowrate_factor = 332,

        VelosityFlowRate = 333,

        /// <summary>
        /// Задержка между моментом измерения по первому и второму каналу
        /// </summary>
        CrossTimeAB = 340,

        /// <summary>
        /// Задержка между моментом измерения по второму и первому каналу
        /// </summary>
        CrossTimeBA = 341,

        /// <summary>
        /// Codes 342 to 389 are not defined. Codes 390 and 391 come before the status block that
        /// starts at 401.
        /// </summary>
        DiagRow1CoeffRe = 390,

        PathStatus = 391,

        /// <summary>
        /// Статус электроники
        /// </summary>
        MeasurerStatus = 401,

        /// <summary>
        /// Статус вычислителя
        /// </summary>
        SolverStatus = 402,

        /// <summary>
        /// Статус первого интерфейса
        /// </summary>
        Interface1Status = 403,

        /// <summary>
        /// Статус второго интерфейса
        /// </summary>
        Interface2Status = 404,

        /// <summary>
        /// Диагностические сообщения - Предупреждения
        /// </summary>
        DiagnosisWarning = 406,

        /// <summary>
        /// Диагностические сообщения - Критические
        /// </summary>
        DiagnosisCritical = 407,

        /// <summary>
        /// Блокировка записи журнала событий - 1 - заблокирован
        /// </summary>
        EventLogLock = 410,

        /// <summary>
        /// Абсолютный номер текущей записи журнала событий - 1...максимум
        /// </summary>
        EventLogCurrentIndex = 411,

        /// <summary>
        /// Относительный номер записи журнала событий
        /// </summary>
        EventLogIndexToRead = 412,

        /// <summary>
        /// Абсолютный номер записи журнала событий (используется для чтения)
        /// </summary>
        DeviceEventIndex = 413,

        /// <summary>
        /// Номер записи
        /// </summary>
        DeviceEventRelativeNum = 414,

        /// <summary>
        /// Дата новой записи журнала событий - число секунд от начала эпохи
        /// </summary>
        DeviceEventDate = 415,

        /// <summary>
        /// Степень важности записи в журнале событий
        /// </summary>
        DeviceEventSeverity = 416,

        /// <summary>
        /// Сообщение
        /// </summary>
        DeviceEventMessage = 417,

        /// <summary>
        /// Источник записи в журнале событий
        /// </summary>
        DeviceEventSource = 418,

        /// <summary>
        /// Направление записи в журнале событий
        /// </summary>
        DeviceEventDirection = 419,

        /// <summary>
        /// Количество записей в журнале событий
        /// </summary>
        EventLogRelativeNum = 420,

        /// <summary>
        /// Блокировка записи журнала параметров - 1 - заблокирован
        /// </summary>
        EventLogRegLock = 430,

        /// <summary>
        /// Абсолютный номер текущей записи журнала параметров - 1...максимум
        /// </summary>
        EventLogRegCurrentIndex = 431,

        /// <summary>
        /// Относительный номер записи журнала параметров
        /// </summary>
        EventLogRegIndexToRead = 432,

        /// <summary>
        /// Абсолютный номер записи журнала параметров - 1...максимум
        /// </summary>
        JournalRegIndex = 433,

        /// <summary>
        /// Относительный номер записи журнала параметров
        /// </summary>
        JournalRegRelativeNum = 434,

        /// <summary>
        /// Дата новой записи журнала параметров - число секунд от начала эпохи
        /// </summary>
        JournalRegDate = 435,

        /// <summary>
        /// Номер регистра
        /// </summary>
        JournalRegRegisterNumber = 436,

        /// <summary>
        /// Старое значение
        /// </summary>
        JournalRegOldData = 437,

        /// <summary>
        /// Новое значение
        /// </summary>
        JournalRegNewData = 438,

        /// <summary>
        /// Пользователь внесший изменения
        /// </summary>
        JournalRegUserLogin = 439,

        /// <summary>
        /// Archive_MassFlow (446) and Archive_DifPressure (447) sit just before Archive_Type (448),
        /// not among the other archive value fields.
        /// </summary>
        Archive_MassFlow = 446,

        Archive_DifPressure = 447,

        /// <summary>
        /// Тип архива, данные по которому требуется прочитать
        /// </summary>
        Archive_Type = 448,

        /// <summary>
        /// Индекс записи в архиве
        /// </summary>
        Archive_DeviceIndex = 449,

        /// <summary>
        /// Относительный номер записи в архиве
        /// </summary>
        Archive_RelativeNum = 450,

        /// <summary>
        /// Статус
        /// </summary>
        Archive_Status = 451,

        /// <summary>
        /// Дата начала периода измерения
        /// </summary>
        Archive_Date = 452,

        /// <summary>
        /// Реальное время измерения в секундах
        /// </summary>
        Archive_MeasureTime = 453,

        /// <summary>
        /// Температура при рабочих условиях
        /// </summary>
        Archive_Temperature = 454,

        /// <summary>
        /// Давление при рабочих условиях
        /// </summary>
        Archive_Pressure = 455,

        /// <summary>
        /// Плотность при стандартных условиях
        /// </summary>
        Archive_NormDensity = 456,

        /// <summary>
        /// Объем газа при рабочих условиях, м3
        /// </summary>
        Archive_VolumeOperatingPos = 457,

        /// <summary>
        /// The archive totals from 457 to 462 are Pos/Neg pairs, with the negative direction on the
        /// even code. Only the Pos member of each pair carries a unit in its summary.
        /// </summary>
        Archive_VolumeOperatingNeg = 458,

        /// <summary>
        /// Объем газа при стандартных условиях, м3
        /// </summary>
        Archive_VolumeNormalizedPos = 459,

        /// <summary>
        /// This is the negative partner of Archive_VolumeNormalizedPos, one code higher.
        /// </summary>
        Archive_VolumeNormalizedNeg = 460,

        /// <summary>
        /// Масса газа, кг
        /// </summary>
        Archive_MassPos = 461,

        /// <summary>
        /// This is the negative partner of Archive_MassPos, one code higher.
        /// </summary>
        Archive_MassNeg = 462,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_CH4 = 463,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_C2H6 = 464,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_C3H8 = 465,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_iC4H10 = 466,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_nC4H10 = 467,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_iC5H12 = 468,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_nC5H12 = 469,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_C6H14 = 470,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_C7H16 = 471,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_C8H18 = 472,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_O2 = 473,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_N2 = 474,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_He = 475,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_H2 = 476,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_Ar = 477,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_CO2 = 478,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_CO = 479,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_C2H4 = 480,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_NH3 = 481,

        /// <summary>
        /// Концентрация газовых компонетов
        /// </summary>
        Archive_H2S = 482,

        /// <summary>
        /// Скорость газа
        /// </summary>
        Archive_VoG = 483,

        /// <summary>
        /// Скорость звука
        /// </summary>
        Archive_VoS = 484,

        /// <summary>
        /// Коэффициент производительности
        /// </summary>
        Archive_Performance = 485,

        /// <summary>
        /// Per-path archive values come in pairs from 486 to 493, with Path1 on the even code and
        /// Path2 on the next one.
        /// </summary>
        Archive_VoGPath1 = 486,

        Archive_VoGPath2 = 487,

        Archive_VoSPath1 = 488,

        Archive_VoSPath2 = 489,

        /// <summary>
        /// The SNR pair takes 490 and 491.
        /// </summary>
        Archive_SNRPath1 = 490,

        Archive_SNRPath2 = 491,

        /// <summary>
        /// Коэффициент усиления
        /// </summary>
        Archive_AGCPath1 = 492,

        /// <summary>
        /// This is the Path2 partner of Archive_AGCPath1, one code higher.
        /// </summary>
        Archive_AGCPath2 = 493,

        /// <summary>
        /// Накопленный объем при положительном расходе, погрешность реального счета
        /// </summary>
        Archive_ErrorVolumeOperatingPos = 494,

        /// <summary>
        /// Накопленный объем при отрицательном расходе, погрешность реального счета
        /// </summary>
        Archive_ErrorVolumeOperatingNeg = 495,

        /// <summary>
        /// Накопленный объем при положительном расходе газа с поправками, погрешность реального счета
        /// </summary>
        Archive_ErrorVolumeNormalizedPos = 496,

        /// <summary>
        /// Накопленный объем при отрицательном расходе газа с поправками, погрешность реального счета
        /// </summary>
        Archive_ErrorVolumeNormalizedNeg = 497,

        /// <summary>
        /// Накопленная масса газа при положительном расходе газа, погрешность реального счета
        /// </summary>
        Archive_ErrorMassPos = 498,

        /// <summary>
        /// Накопленная масса газа при отрицательном расходе газа, погрешность реального счета
        /// </summary>
        Archive_ErrorMassNeg = 499,

        /// <summary>
        /// Блокировка записи архива - 1 - заблокирован
        /// </summary>
        ArchiveLock = 500,

        /// <summary>
        /// Тип архива, данные по которому требуется прочитать
        /// </summary>
        ArchiveTypeToRead = 501,

        /// <summary>
        /// Индекс записи в архиве, данные по которой требуется прочитать
        /// </summary>
        ArchiveIndexToRead = 502,

        /// <summary>
        /// Настройка записи в архивы
        /// </summary>
        ArchiveConfig = 503,

        /// <summary>
        /// Время записи в архив, в секундах
        /// </summary>
        ArchiveRecordTime = 504,

        /// <summary>
        /// Шаг архива, в секундах
        /// </summary>
        ArchiveInterval = 505,

        /// <summary>
        /// Текущая позиция в минутном архиве, относительно нуля
        /// </summary>
        ArchiveCurrentIndexMinute = 506,

        /// <summary>
        /// Текущая позиция в часовом архиве, относительно нуля
        /// </summary>
        ArchiveCurrentIndexHour = 507,

        /// <summary>
        /// Текущая позиция в суточном архиве, относительно нуля
        /// </summary>
        ArchiveCurrentIndexDay = 508,

        /// <summary>
        /// Текущая позиция в месячном архиве, относительно нуля
        /// </summary>
        ArchiveCurrentIndexMonth = 509,

        /// <summary>
        /// Текущая позиция в архиве, относительно нуля, данные в котором можно задавать вручную
        /// </summary>
        ArchiveCurrentIndexCustom = 510,

        /// <summary>
        /// Текущая позиция в двухчасовом архиве, относительно нуля
        /// </summary>
        ArchiveCurrentIndexTwoHour = 519,

        /// <summary>
        /// Текущая позиция в сменном архиве, относительно нуля
        /// </summary>
        ArchiveCurrentIndexShift = 520,

        /// <summary>
        /// Динамическая вязкость
        /// </summary>
        Archive_ViscosityDyn = 511,

        /// <summary>
        /// Кинематическая вязкость
        /// </summary>
        Archive_ViscosityKin = 512,

        /// <summary>
        /// Codes 511 to 518 sit numerically between ArchiveCurrentIndexCustom (510) and
        /// ArchiveCurrentIndexTwoHour (519), even though they are declared after 520. Declaration
        /// order does not affect the values.
        /// </summary>
        Archive_FittingPosition = 513,

        /// <summary>
        /// This is one of the mass-fraction registers, which run from 514 to 518.
        /// </summary>
        Archive_w_Ballast = 514,

        /// <summary>
        /// Массовая доля воды, %
        /// </summary>
        Archive_w_H2O = 515,

        /// <summary>
        /// Массовая доля механических примесей, %
        /// </summary>
        Archive_w_MechImpurity = 516,

        /// <summary>
        /// Массовая доля хлористых солей в пересчете на NaCl, мг/л
        /// </summary>
        Archive_w_xCl = 517,

        /// <summary>
        /// Массовая доля серы, %
        /// </summary>
        Archive_w_S = 518,

        /// <summary>
        /// Принудительная перезапись времени RTC, шкала внешнего времени
        /// </summary>
        Field_FlowmeterTimeUpdate = 550,

        /// <summary>
        /// Протокол для порта1
        /// </summary>
        Field_RS485Port1Protocol = 551,

        /// <summary>
        /// Адрес для порта1
        /// </summary>
        Field_RS485Port1Address = 552,

        /// <summary>
        /// Конфигурация для порта1
        /// </summary>
        Field_RS485Port1Config = 553,

        /// <summary>
        /// Протокол для порта2
        /// </summary>
        Field_RS485Port2Protocol = 554,

        /// <summary>
        /// Адрес для порта2
        /// </summary>
        Field_RS485Port2Address = 555,

        /// <summary>
        /// Конфигурация для порта2
        /// </summary>
        Field_RS485Port2Config = 556,

        /// <summary>
        /// Codes 557 to 562 are not defined, so the UART port block starts at 563. It uses the same
        /// Protocol, Address, Config order as the RS-485 ports above.
        /// </summary>
        Field_UARTPort1Protocol = 563,

        Field_UARTPort1Address = 564,

        Field_UARTPort1Config = 565,

        /// <summary>
        /// Codes 566 to 568 are not defined. Each pulse output takes five codes in the order
        /// Parameter, Mode, Factor, MaxFrequency, TestFrequency. Output 1 uses 569–573 and output 2
        /// uses 574–578.
        /// </summary>
        Field_PulseOut1Parameter = 569,

        /// <summary>
        /// Режим работы импульсного выхода
        /// </summary>
        Field_PulseOut1Mode = 570,

        /// <summary>
        /// This sits at offset 2 in the five-code block of pulse output 1.
        /// </summary>
        Field_PulseOut1Factor = 571,

        /// <summary>
        /// Максимальная генерируемая частота
        /// </summary>
        Field_PulseOut1MaxFrequency = 572,

        /// <summary>
        /// Установленная частота
        /// </summary>
        Field_PulseOut1TestFrequency = 573,

        /// <summary>
        /// This is the start of pulse output 2. It is exactly 5 codes after
        /// Field_PulseOut1Parameter.
        /// </summary>
        Field_PulseOut2Parameter = 574,

        /// <summary>
        /// Режим работы импульсного выхода
        /// </summary>
        Field_PulseOut2Mode = 575,

        /// <summary>
        /// This sits at offset 2 in the block of pulse output 2 (576 = 571 + 5).
        /// </summary>
        Field_PulseOut2Factor = 576,

        /// <summary>
        /// Максимальная генерируемая частота
        /// </summary>
        Field_PulseOut2MaxFrequency = 577,

        /// <summary>
        /// Установленная частота
        /// </summary>
        Field_PulseOut2TestFrequency = 578,

        /// <summary>
        /// Codes 579 to 583 are not defined. Each analog input takes ten codes: SensorType,
        /// SensorUnit, RangeLower, RangeUpper, ShiftCalibration, GainCalibration and four HART
        /// addresses. Input 1 uses 584–593.
        /// </summary>
        Field_AnalogIn1SensorType = 584,

        /// <summary>
        /// This sits at offset 1 in the analog input 1 block.
        /// </summary>
        Field_AnalogIn1SensorUnit = 585,

        /// <summary>
        /// Нижняя граница диапазона измеряемых значений
        /// </summary>
        Field_AnalogIn1RangeLower = 586,

        /// <summary>
        /// Верхняя граница диапазона измеряемых значений
        /// </summary>
        Field_AnalogIn1RangeUpper = 587,

        /// <summary>
        /// Калибровка - значение сдвига
        /// </summary>
        Field_AnalogIn1ShiftCalibration = 588,

        /// <summary>
        /// This sits at offset 5. The gain calibration comes right after the shift calibration at
        /// 588.
        /// </summary>
        Field_AnalogIn1GainCalibration = 589,

        /// <summary>
        /// The four HART address slots of analog input 1 are consecutive, at 590–593.
        /// </summary>
        Field_AnalogIn1HART1Address = 590,

        /// <summary>
        /// This is HART slot 2 of analog input 1.
        /// </summary>
        Field_AnalogIn1HART2Address = 591,

        /// <summary>
        /// This is HART slot 3 of analog input 1.
        /// </summary>
        Field_AnalogIn1HART3Address = 592,

        /// <summary>
        /// This is HART slot 4 of analog input 1, the last code of the block.
        /// </summary>
        Field_AnalogIn1HART4Address = 593,

        /// <summary>
        /// This is the start of analog input 2, exactly 10 codes after Field_AnalogIn1SensorType
        /// (594 = 584 + 10).
        /// </summary>
        Field_AnalogIn2SensorType = 594,

        /// <summary>
        /// This sits at offset 1 in the analog input 2 block.
        /// </summary>
        Field_AnalogIn2SensorUnit = 595,

        /// <summary>
        /// Нижняя граница диапазона измеряемых значений
        /// </summary>
        Field_AnalogIn2RangeLower = 596,

        /// <summary>
        /// Верхняя граница диапазона измеряемых значений
        /// </summary>
        Field_AnalogIn2RangeUpper = 597,

        /// <summary>
        /// Калибровка - значение сдвига
        /// </summary>
        Field_AnalogIn2ShiftCalibration = 598,

        /// <summary>
        /// This sits at offset 5 in the analog input 2 block.
        /// </summary>
        Field_AnalogIn2GainCalibration = 599,

        /// <summary>
        /// The HART slots of analog input 2 run from 600 to 603.
        /// </summary>
        Field_AnalogIn2HART1Address = 600,

        /// <summary>
        /// This is HART slot 2 of analog input 2.
        /// </summary>
        Field_AnalogIn2HART2Address = 601,

        /// <summary>
        /// This is HART slot 3 of analog input 2.
        /// </summary>
        Field_AnalogIn2HART3Address = 602,

        /// <summary>
        /// This is HART slot 4 of analog input 2, the last code of the block.
        /// </summary>
        Field_AnalogIn2HART4Address = 603,

        /// <summary>
        /// Each analog output takes eleven codes, from DeviceId to FixedCurrent. Output 1 uses
        /// 604–614 and output 2 uses 615–625. The SoftwareRevision registers of both outputs are
        /// not in these blocks; they sit at 633 and 634.
        /// </summary>
        Field_AnalogOut1DeviceId = 604,

        /// <summary>
        /// This sits at offset 1 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1DeviceRevision = 605,

        /// <summary>
        /// This sits at offset 2 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1HardwareRevision = 606,

        /// <summary>
        /// This sits at offset 3 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1AssemblyNumber = 607,

        /// <summary>
        /// This sits at offset 4 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1DynamicMapping = 608,

        /// <summary>
        /// This sits at offset 5 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1ManufacturerId = 609,

        /// <summary>
        /// This sits at offset 6 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1DeviceType = 610,

        /// <summary>
        /// This sits at offset 7 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1PollingAddress = 611,

        /// <summary>
        /// This sits at offset 8 in the analog output 1 block.
        /// </summary>
        Field_AnalogOut1ShiftCalibration = 612,

        /// <summary>
        /// This sits at offset 9 in the analog output 1 block. The fixed-current register comes
        /// next, at offset 10.
        /// </summary>
        Field_AnalogOut1GainCalibration = 613,

        /// <summary>
        /// Фиксированный ток
        /// </summary>
        Field_AnalogOut1FixedCurrent = 614,

        /// <summary>
        /// This is the start of analog output 2, exactly 11 codes after Field_AnalogOut1DeviceId
        /// (615 = 604 + 11).
        /// </summary>
        Field_AnalogOut2DeviceId = 615,

        /// <summary>
        /// This sits at offset 1 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2DeviceRevision = 616,

        /// <summary>
        /// This sits at offset 2 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2HardwareRevision = 617,

        /// <summary>
        /// This sits at offset 3 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2AssemblyNumber = 618,

        /// <summary>
        /// This sits at offset 4 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2DynamicMapping = 619,

        /// <summary>
        /// This sits at offset 5 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2ManufacturerId = 620,

        /// <summary>
        /// This sits at offset 6 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2DeviceType = 621,

        /// <summary>
        /// This sits at offset 7 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2PollingAddress = 622,

        /// <summary>
        /// This sits at offset 8 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2ShiftCalibration = 623,

        /// <summary>
        /// This sits at offset 9 in the analog output 2 block.
        /// </summary>
        Field_AnalogOut2GainCalibration = 624,

        /// <summary>
        /// Фиксированный ток
        /// </summary>
        Field_AnalogOut2FixedCurrent = 625,

        /// <summary>
        /// Глобальный MAC-адрес[0]
        /// </summary>
        Field_EthernetPort1MAC0 = 626,

        /// <summary>
        /// Глобальный MAC-адрес[1]
        /// </summary>
        Field_EthernetPort1MAC1 = 627,

        /// <summary>
        /// Глобальный MAC-адрес[2]
        /// </summary>
        Field_EthernetPort1MAC2 = 628,

        /// <summary>
        /// Тип зоны адресации (статическая/динамическая)
        /// </summary>
        Field_EthernetPort1Addressing = 629,

        /// <summary>
        /// IP-адрес
        /// </summary>
        Field_EthernetPort1StaticIP = 630,

        /// <summary>
        /// Маска сети
        /// </summary>
        Field_EthernetPort1NetMask = 631,

        /// <summary>
        /// Шлюз по умолчанию
        /// </summary>
        Field_EthernetPort1Gateway = 632,

        /// <summary>
        /// Версия ПО выхода аналогового HART 1
        /// </summary>
        Field_AnalogOut1SoftwareRevision = 633,

        /// <summary>
        /// Версия ПО выхода аналогового HART 2
        /// </summary>
        Field_AnalogOut2SoftwareRevision = 634,

        /// <summary>
        /// Нижняя граница диапазона объемного расхода в рабочих условиях
        /// </summary>
        Field_DataRangeVolumeFlowOperatingLower = 640,

        /// <summary>
        /// Верхняя граница диапазона объемного расхода в рабочих условиях
        /// </summary>
        Field_DataRangeVolumeFlowOperatingUpper = 641,

        /// <summary>
        /// Нижняя граница диапазона объемного расхода в стандартных условиях
        /// </summary>
        Field_DataRangeVolumeFlowNormalizedLower = 642,

        /// <summary>
        /// Верхняя граница диапазона объемного расхода в стандартных условиях
        /// </summary>
        Field_DataRangeVolumeFlowNormalizedUpper = 643,

        /// <summary>
        /// Нижняя граница диапазона скорости газа
        /// </summary>
        Field_DataRangeVoGLower = 644,

        /// <summary>
        /// Верхняя граница диапазона скорости газа
        /// </summary>
        Field_DataRangeVoGUpper = 645,

        /// <summary>
        /// Нижняя граница диапазона скорости звука
        /// </summary>
        Field_DataRangeVoSLower = 646,

        /// <summary>
        /// Верхняя граница диапазона скорости звука
        /// </summary>
        Field_DataRangeVoSUpper = 647,

        /// <summary>
        /// Нижняя граница диапазона молярной массы
        /// </summary>
        Field_DataRangeMolarMassLower = 648,

        /// <summary>
        /// Верхняя граница диапазона молярной массы
        /// </summary>
        Field_DataRangeMolarMassUpper = 649,

        /// <summary>
        /// Нижняя граница диапазона массового расхода
        /// </summary>
        Field_DataRangeMassFlowLower = 650,

        /// <summary>
        /// Верхняя граница диапазона массового расхода
        /// </summary>
        Field_DataRangeMassFlowUpper = 651,

        /// <summary>
        /// Нижняя граница диапазона плотности в рабочих условиях
        /// </summary>
        Field_DataRangeDensityOperatingLower = 652,

        /// <summary>
        /// Верхняя граница диапазона плотности в рабочих условиях
        /// </summary>
        Field_DataRangeDensityOperatingUpper = 653,

        /// <summary>
        /// Нижняя граница диапазона плотности в стандартных условиях
        /// </summary>
        Field_DataRangeDensityNormalizedLower = 654,

        /// <summary>
        /// Верхняя граница диапазона плотности в стандартных условиях
        /// </summary>
        Field_DataRangeDensityNormalizedUpper = 655,

        /// <summary>
        /// Нижняя граница диапазона температуры газа
        /// </summary>
        Field_DataRangeTemperatureLower = 656,

        /// <summary>
        /// Верхняя граница диапазона температуры газа
        /// </summary>
        Field_DataRangeTemperatureUpper = 657,

        /// <summary>
        /// Нижняя граница диапазона давления газа
        /// </summary>
        Field_DataRangePressureLower = 658,

        /// <summary>
        /// Верхняя граница диапазона давления газа
        /// </summary>
        Field_DataRangePressureUpper = 659,

        /// <summary>
        /// Разница между UTC и местным временем, минут
        /// </summary>
        Field_TimeZoneOffset = 660,

        /// <summary>
        /// This register sits between the time-zone offset (660) and the summer/winter time
        /// registers (662–664).
        /// </summary>
        Field_CorrectionByGps = 661,

        /// <summary>
        /// Летнее время (ДСТ вкл.)
        /// </summary>
        Field_SummerTime = 662,

        /// <summary>
        /// Зимнее время (ДСТ выкл.)
        /// </summary>
        Field_WinterTime = 663,

        /// <summary>
        /// Работа по летнему или зимнему времени
        /// </summary>
        Field_UseDst = 664,

        /// <summary>
        /// Язык интерфейса LCD
        /// </summary>
        LcdInt_Language = 665,

        /// <summary>
        /// The LCD settings run from 665 to 670. The per-screen parameter triples start at 671.
        /// </summary>
        LcdInt_ScreenRotationInterval = 666,

        /// <summary>
        /// This is one of the LCD settings, which run from 665 to 670.
        /// </summary>
        LcdInt_ScreenActivityTime = 667,

        /// <summary>
        /// Яркость подсветки LCD
        /// </summary>
        LcdInt_Brightness = 668,

        /// <summary>
        /// This is one of the LCD settings, which run from 665 to 670.
        /// </summary>
        LcdInt_IrdaBaudRate = 669,

        /// <summary>
        /// This is the last LCD setting before the screen triples start at 671.
        /// </summary>
        LcdInt_KeySoundState = 670,

        /// <summary>
        /// Параметр на 1 экран, 1 строке
        /// </summary>
        LcdInt_Screen1Line1ParamCode = 671,

        /// <summary>
        /// Тип регистра (32-битный, 16-битный )
        /// </summary>
        LcdInt_Screen1Line1ParamType = 672,

        /// <summary>
        /// Индексный адрес регистра
        /// </summary>
        LcdInt_Screen1Line1ParamAddress = 673,

        /// <summary>
        /// Each screen line takes three codes, in the order ParamCode, ParamType, ParamAddress. The
        /// code for screen s, line l is 671 + 3·(2·(s−1) + (l−1)). Example: screen 1, line 2 gives
        /// 671 + 3·1 = 674.
        /// </summary>
        LcdInt_Screen1Line2ParamCode = 674,

        /// <summary>
        /// Тип регистра (32-битный, 16-битный )
        /// </summary>
        LcdInt_Screen1Line2ParamType = 675,

        /// <summary>
        /// Индексный адрес регистра
        /// </summary>
        LcdInt_Screen1Line2ParamAddress = 676,

        /// <summary>
        /// By the same formula, screen 2, line 1 gives 671 + 3·2 = 677.
        /// </summary>
        LcdInt_Screen2Line1ParamCode = 677,

        /// <summary>
        /// Тип регистра (32-битный, 16-битный )
        /// </summary>
        LcdInt_Screen2Line1ParamType = 678,

        /// <summary>
        /// Индексный адрес регистра
        /// </summary>
        LcdInt_Screen2Line1ParamAddress = 679,

        /// <summary>
        /// Расчетный параметр на 2-ом экране, 2-ой строке
        /// </summary>
        LcdInt_Screen2Line2ParamCode = 680,

        /// <summary>
        /// Тип регистра (32-битный, 16-битный )
        /// </summary>
        LcdInt_Screen2Line2ParamType = 681,

        /// <summary>
        /// Индексный адрес регистра
        /// </summary>
        LcdInt_Screen2Line2ParamAddress = 682,

        /// <summary>
        /// Параметр на 3-ом экране, 1-ой строке
        /// </summary>
        LcdInt_Screen3Line1ParamCode = 683,

        /// <summary>
        /// Тип регистра (32-битный, 16-битный )
        /// </summary>
        LcdInt_Screen3Line1ParamType = 684,

        /// <summary>
        /// Индексный адрес регистра
        /// </summary>
        LcdInt_Screen3Line1ParamAddress = 685,

        /// <summary>
        /// Screen 3, line 2 gives 671 + 3·5 = 686, the last triple, which ends at 688.
        /// </summary>
        LcdInt_Screen3Line2ParamCode = 686,

        /// <summary>
        /// Тип регистра (32-битный, 16-битный )
        /// </summary>
        LcdInt_Screen3Line2ParamType = 687,

        /// <summary>
        /// Индексный адрес регистра
        /// </summary>
        LcdInt_Screen3Line2ParamAddress = 688,

        /// <summary>
        /// Динамический IP-адрес текущего интерфейса
        /// </summary>
        DynamicEthIp = 689,

        /// <summary>
        /// The dynamic Ethernet settings are three consecutive codes: IP at 689, mask at 690,
        /// gateway at 691.
        /// </summary>
        DynamicEthMask = 690,

        /// <summary>
        /// This is the last of the three dynamic Ethernet codes.
        /// </summary>
        DynamicEthGateway = 691,

        /// <summary>
        /// Codes 692 to 719 are not defined. The I/O state values run from 720 to 722.
        /// </summary>
        IoPulseInState = 720,

        /// <summary>
        /// Значение аналогового входа 1 в мА
        /// </summary>
        IoAnalogIn1Value = 721,

        /// <summary>
        /// Значение аналогового входа 2 в мА
        /// </summary>
        IoAnalogIn2Value = 722,

        /// <summary>
        /// Метод
        /// </summary>
        Calibration_Method = 800,

        /// <summary>
        /// Количество пробных точек полинома
        /// </summary>
        Calibration_CountPoints = 801,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X01 = 802,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X02 = 803,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X03 = 804,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X04 = 805,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X05 = 806,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X06 = 807,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X07 = 808,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X08 = 809,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X09 = 810,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X10 = 811,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X11 = 812,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X12 = 813,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X13 = 814,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X14 = 815,

        /// <summary>
        /// Значения независимых переменных для введения полинома для калибровки
        /// </summary>
        Calibration_InstanceSample_X15 = 816,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y01 = 817,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y02 = 818,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y03 = 819,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y04 = 820,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y05 = 821,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y06 = 822,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y07 = 823,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y08 = 824,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y09 = 825,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y10 = 826,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y11 = 827,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y12 = 828,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y13 = 829,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y14 = 830,

        /// <summary>
        /// Измерить зависимые переменные для введения полинома для калибровки
        /// </summary>
        Calibration_MeasureSample_Y15 = 831,

        /// <summary>
        /// The forward calibration points are addressed by index k from 1 to 15. X_k has code 801 +
        /// k and Y_k has code 816 + k. Example: X05 is 806 and Y05 is 821. Codes 832 to 839 are not
        /// defined.
        /// </summary>
        Calibration_AdjustFactor = 840,

        /// <summary>
        /// Реверсивное количество точек полинома
        /// </summary>
        Calibration_CountPoints_Revers = 850,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X01_Revers = 851,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X02_Revers = 852,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X03_Revers = 853,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X04_Revers = 854,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X05_Revers = 855,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X06_Revers = 856,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X07_Revers = 857,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X08_Revers = 858,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X09_Revers = 859,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X10_Revers = 860,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X11_Revers = 861,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X12_Revers = 862,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X13_Revers = 863,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X14_Revers = 864,

        /// <summary>
        /// Независимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_InstanceSample_X15_Revers = 865,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y01_Revers = 871,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y02_Revers = 872,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y03_Revers = 873,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y04_Revers = 874,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y05_Revers = 875,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y06_Revers = 876,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y07_Revers = 877,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y08_Revers = 878,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y09_Revers = 879,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y10_Revers = 880,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y11_Revers = 881,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y12_Revers = 882,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y13_Revers = 883,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y14_Revers = 884,

        /// <summary>
        /// Зависимые значения для ввода полинома для реверсивной калибровки
        /// </summary>
        Calibration_MeasureSample_Y15_Revers = 885,

        /// <summary>
        /// The reverse calibration points use a different layout from the forward ones. X_k has
        /// code 850 + k and Y_k has code 870 + k. Codes 866 to 870 are not defined. Example:
        /// X15_Revers is 865 and Y01_Revers is 871.
        /// </summary>
        LicenseMethod = 899,

        /// <summary>
        /// The calculation settings start at 900. VolumeCalcMethod and MassCalcMethod are adjacent.
        /// </summary>
        VolumeCalcMethod = 900,

        /// <summary>
        /// This is the mass counterpart of VolumeCalcMethod, one code higher.
        /// </summary>
        MassCalcMethod = 901,

        /// <summary>
        /// Плотность газа, кг/м3
        /// </summary>
        CalcDensity = 902,

        /// <summary>
        /// This register comes right after CalcDensity (902). The gas component fractions start at
        /// 904.
        /// </summary>
        CalcCompressibility = 903,

        /// <summary>
        /// Молярная доля метана, %
        /// </summary>
        FractionCH4 = 904,

        /// <summary>
        /// Объемная доля этана, %
        /// </summary>
        FractionC2H6 = 905,

        /// <summary>
        /// Объемная доля пропана, %
        /// </summary>
        FractionC3H8 = 906,

        /// <summary>
        /// Объемная доля изо-бутана, %
        /// </summary>
        FractionC4H10i = 907,

        /// <summary>
        /// Объемная доля н-бутана, %
        /// </summary>
        FractionC4H10n = 908,

        /// <summary>
        /// Объемная доля изо-пентана, %
        /// </summary>
        FractionC5H12i = 909,

        /// <summary>
        /// Объемная доля н-пентана, %
        /// </summary>
        FractionC5H12n = 910,

        /// <summary>
        /// Объемная доля н-гексана, %
        /// </summary>
        FractionC6H14 = 911,

        /// <summary>
        /// The component fractions run from 904 to 923, one code per component. C7 and C8 take 912
        /// and 913.
        /// </summary>
        FractionC7H16 = 912,

        /// <summary>
        /// This is the C8 fraction, right after C7 at 912.
        /// </summary>
        FractionC8H18 = 913,

        /// <summary>
        /// Объемная доля кислорода, %
        /// </summary>
        FractionO2 = 914,

        /// <summary>
        /// Объемная доля азота, %
        /// </summary>
        FractionN2 = 915,

        /// <summary>
        /// Объемная доля гелия, %
        /// </summary>
        FractionHe = 916,

        /// <summary>
        /// Объемная доля водорода, %
        /// </summary>
        FractionH2 = 917,

        /// <summary>
        /// Объемная доля аргона, %
        /// </summary>
        FractionAr = 918,

        /// <summary>
        /// Объемная доля углекислого газа, %
        /// </summary>
        FractionCO2 = 919,

        /// <summary>
        /// Объемная доля окиси углерода, %
        /// </summary>
        FractionCO = 920,

        /// <summary>
        /// Объемная доля этилена, %
        /// </summary>
        FractionC2H4 = 921,

        /// <summary>
        /// Объемная доля аммиака, %
        /// </summary>
        FractionNH3 = 922,

        /// <summary>
        /// Объемная доля сероводорода, %
        /// </summary>
        FractionH2S = 923,

        /// <summary>
        /// Формат для обработки влажного газа
        /// </summary>
        CalcHumidity = 924,

        /// <summary>
        /// Способ расчета для ввода содержания влаги
        /// </summary>
        CalcHumidityType = 925,

        /// <summary>
        /// This register sits between CalcHumidityType (925) and the dew-point temperature
        /// CalcHumidityT (927).
        /// </summary>
        CalcHumidityP = 926,

        /// <summary>
        /// Temperature of the dew point for calculation
        /// </summary>
        CalcHumidityT = 927,

        /// <summary>
        /// Postoyannaya plotnost'
        /// </summary>
        DensityConst = 928,

        /// <summary>
        /// Динамическая вязкость, (П×10-6)
        /// </summary>
        Viscosity = 929,

        /// <summary>
        /// Постоянная температура для расчета плотности
        /// </summary>
        TemperatureConst = 930,

        /// <summary>
        /// Постоянное давление для расчетов плотности
        /// </summary>
        PressureConst = 931,

        /// <summary>
        /// Атмосферное давление
        /// </summary>
        AmbientPressure = 932,

        /// <summary>
        /// Источник информации о температуре
        /// </summary>
        TemperatureSource = 933,

        /// <summary>
        /// Источник информации о давлении
        /// </summary>
        PressureSource = 934,

        /// <summary>
        /// This register comes right after the two source selectors at 933 and 934.
        /// </summary>
        CalcDensityZero = 935,

        /// <summary>
        /// Теплотворная способность
        /// </summary>
        CalcCalorific = 936,

        /// <summary>
        /// Степень сжатия при рабочих условиях
        /// </summary>
        CompressibilityFactor = 937,

        /// <summary>
        /// Степень сжатия в стандартных условиях
        /// </summary>
        CompressibilityFactorNorm = 938,

        /// <summary>
        /// The compressibility registers run from 937 to 939.
        /// </summary>
        CompressibilityRatio = 939,

        /// <summary>
        /// Способ определения плотности
        /// </summary>
        DensityNormMethod = 940,

        /// <summary>
        /// Коэффициент адиабаты газа
        /// </summary>
        Kappa = 941,

        /// <summary>
        /// This register is separate from Viscosity (929). The two have different codes, so each
        /// name refers to its own register.
        /// </summary>
        DynViscosity = 942,

        /// <summary>
        /// Скорость звука
        /// </summary>
        VosСalc = 943,

        /// <summary>
        /// Молярная масса, г/моль
        /// </summary>
        MolarMassConst = 944,

        /// <summary>
        /// Коэффициент адиабаты
        /// </summary>
        KappaConst = 945,

        /// <summary>
        /// Источник температуры для внутренних расчетов
        /// </summary>
        TemperatureCalc = 946,

        /// <summary>
        /// Температурная коррекция учитывает линейное расширение трубопровода
        /// </summary>
        TemperatureGeometryCorrection = 947,

        /// <summary>
        /// Давление, учитывая линейное расширение трубопровода
        /// </summary>
        PressureGeometryCorrection = 948,

        /// <summary>
        /// Постоянная температура для учета линейного расширения трубопровода
        /// </summary>
        TemperatureGeometryConst = 949,

        /// <summary>
        /// Тип головного преобразователя расхода
        /// </summary>
        SensorType = 950,

        /// <summary>
        /// Резонансная частота, кГц
        /// </summary>
        Frequency = 951,

        /// <summary>
        /// Полупериод сигналов возбуждения, в us
        /// </summary>
        TxHalfPeriod = 952,

        /// <summary>
        /// Like the other members, the sensor setup codes run consecutively from 950 to 963. Codes
        /// 964 to 967 are not defined.
        /// </summary>
        RowTxHalfPeriodDamp = 953,

        /// <summary>
        /// This code sits in the consecutive sensor setup run 950–963.
        /// </summary>
        DelayRowTxHalfPeriodDamp = 954,
        /// <summary>
        /// This code sits in the consecutive sensor setup run 950–963.
        /// </summary>
        ExactDiameter = 955,
        /// <summary>
        /// This code sits in the consecutive sensor setup run 950–963.
        /// </summary>
        Angle = 956,
        /// <summary>
        /// The member name is used as it stands, because renaming it would break every reference to
        /// it.
        /// </summary>
        Lenght = 957,
        /// <summary>
        /// The AB and BA hardware delays are adjacent, at 958 and 959. They mirror CrossTimeAB and
        /// CrossTimeBA at 340 and 341.
        /// </summary>
        CrossTimeHwDelayAB = 958,
        /// <summary>
        /// This is the BA partner of CrossTimeHwDelayAB, one code higher.
        /// </summary>
        CrossTimeHwDelayBA = 959,
        /// <summary>
        /// Codes 960 and 961 are paired constants: one for pressure and one for ambient pressure.
        /// </summary>
        PressureGeometryConst = 960,
        /// <summary>
        /// This is the ambient partner of PressureGeometryConst, one code higher.
        /// </summary>
        AmbPressureGeometryConst = 961,
        /// <summary>
        /// This code ends the consecutive sensor setup run that started at 950.
        /// </summary>
        ThermalExpansionCoeff = 962,
        /// <summary>
        /// The next member jumps to 968.
        /// </summary>
        CompresExpansionFactor = 963,
        /// <summary>
        /// The limit and algorithm settings run consecutively from 968 to 987.
        /// </summary>
        FlowCutoff = 968,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        MaxVelocity = 969,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        MaxVelJump = 970,
        /// <summary>
        /// MinVoS and MaxVoS are adjacent, at 971 and 972.
        /// </summary>
        MinVoS = 971,
        /// <summary>
        /// This is the upper partner of MinVoS, one code higher.
        /// </summary>
        MaxVoS = 972,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        RowMaxError = 973,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        RowMinSNR = 974,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        IntersectionNumber = 975,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        ShotPeriod = 976,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        SignalAverage = 977,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        RowAverage = 978,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        ReFuncNum = 979,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        IterationRe = 980,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        ParamMaxReErr = 981,
        /// <summary>
        /// TimeRatioUp and TimeRatioDown are adjacent, at 982 and 983.
        /// </summary>
        TimeRatioUp = 982,
        /// <summary>
        /// This is the Down partner of TimeRatioUp, one code higher.
        /// </summary>
        TimeRatioDown = 983,
        /// <summary>
        /// This code sits in the consecutive run 968–987.
        /// </summary>
        DebugAlgorithm = 984,
        /// <summary>
        /// SizeS1 and SizeS2 are adjacent, at 985 and 986.
        /// </summary>
        SizeS1 = 985,
        /// <summary>
        /// This is the S2 partner of SizeS1, one code higher.
        /// </summary>
        SizeS2 = 986,
        /// <summary>
        /// This is the last code of the run 968–987.
        /// </summary>
        ShotOrder = 987,

        /// <summary>
        /// This name differs from MetrologyCRC (6) only in letter case. Lookups by name that ignore
        /// case cannot tell the two registers apart.
        /// </summary>
        MetrologyCrc = 988,
        /// <summary>
        /// This register is separate from FirmwareVersion (4). The two names refer to different
        /// registers.
        /// </summary>
        FirmwareVersionString = 989,

        /// <summary>
        /// Коррекция температуры
        /// </summary>
        TemperatureCorrection = 990,

        /// <summary>
        /// Адитивная поправка перед измерением избыточного давления
        /// </summary>
        PressureCorrection = 991,

        /// <summary>
        /// The Clamp registers run from 3000 to 3010, with one code per setting.
        /// </summary>
        ClampKs = 3000,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampN_ref = 3001,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampScheme = 3002,
        /// <summary>
        /// ClampDistMin and ClampDistMax are adjacent, at 3003 and 3004.
        /// </summary>
        ClampDistMin = 3003,
        /// <summary>
        /// This is the upper partner of ClampDistMin, one code higher.
        /// </summary>
        ClampDistMax = 3004,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampTubeThickness = 3005,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampTubeMaterialVos = 3006,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampTubeMaterial = 3007,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampTs = 3008,
        /// <summary>
        /// This code sits in the Clamp run 3000–3010.
        /// </summary>
        ClampSensModel = 3009,
        /// <summary>
        /// This is the last code of the Clamp run.
        /// </summary>
        ClampRowRoughness = 3010,

        /// <summary>
        /// The UZS codes are not contiguous. Only the listed codes between 6000 and 6089 are
        /// defined, and the rest of that range has no name.
        /// </summary>
        UZS_HydrodynamicCoeff = 6000,
        /// <summary>
        /// The three current calibration points at 1, 4 and 20 mA are consecutive, at 6034–6036.
        /// </summary>
        UZS_CalibrationAt1ma = 6034,
        /// <summary>
        /// This is the 4 mA point, between the 1 mA and 20 mA points.
        /// </summary>
        UZS_CalibrationAt4ma = 6035,
        /// <summary>
        /// This is the 20 mA point, the last of the three.
        /// </summary>
        UZS_CalibrationAt20ma = 6036,
        /// <summary>
        /// The ranges come in Min/Max pairs: speed of sound at 6039–6040 and temperature at
        /// 6041–6042.
        /// </summary>
        UZS_RangeVoSMin = 6039,
        /// <summary>
        /// This is the Max partner of UZS_RangeVoSMin, one code higher.
        /// </summary>
        UZS_RangeVoSMax = 6040,
        /// <summary>
        /// This is the temperature Min, the start of the second range pair.
        /// </summary>
        UZS_RangeTemperatureMin = 6041,
        /// <summary>
        /// This is the temperature Max partner, one code higher.
        /// </summary>
        UZS_RangeTemperatureMax = 6042,
        /// <summary>
        /// Calibration point k takes two codes: Qe_k is 6041 + 2k and Qm_k is 6042 + 2k. Example:
        /// point 3 gives Qe3 = 6047 and Qm3 = 6048.
        /// </summary>
        UZS_CalibrationQe1 = 6043,
        /// <summary>
        /// This is Qm of point 1, which is 6042 + 2.
        /// </summary>
        UZS_CalibrationQm1 = 6044,
        /// <summary>
        /// This is Qe of point 2, which is 6041 + 4.
        /// </summary>
        UZS_CalibrationQe2 = 6045,
        /// <summary>
        /// This is Qm of point 2.
        /// </summary>
        UZS_CalibrationQm2 = 6046,
        /// <summary>
        /// This is Qe of point 3.
        /// </summary>
        UZS_CalibrationQe3 = 6047,
        /// <summary>
        /// This is Qm of point 3.
        /// </summary>
        UZS_CalibrationQm3 = 6048,
        /// <summary>
        /// This is Qe of point 4.
        /// </summary>
        UZS_CalibrationQe4 = 6049,
        /// <summary>
        /// This is Qm of point 4.
        /// </summary>
        UZS_CalibrationQm4 = 6050,
        /// <summary>
        /// This is Qe of point 5.
        /// </summary>
        UZS_CalibrationQe5 = 6051,
        /// <summary>
        /// This is Qm of point 5.
        /// </summary>
        UZS_CalibrationQm5 = 6052,
        /// <summary>
        /// This is Qe of point 6.
        /// </summary>
        UZS_CalibrationQe6 = 6053,
        /// <summary>
        /// This is Qm of point 6.
        /// </summary>
        UZS_CalibrationQm6 = 6054,
        /// <summary>
        /// This is Qe of point 7.
        /// </summary>
        UZS_CalibrationQe7 = 6055,
        /// <summary>
        /// This is Qm of point 7.
        /// </summary>
        UZS_CalibrationQm7 = 6056,
        /// <summary>
        /// This is Qe of point 8, which is 6041 + 16.
        /// </summary>
        UZS_CalibrationQe8 = 6057,
        /// <summary>
        /// This is Qm of point 8, the last Q pair.
        /// </summary>
        UZS_CalibrationQm8 = 6058,
        /// <summary>
        /// The eight K factors follow the Q pairs directly. K_k has code 6058 + k, so K1 is 6059
        /// and K8 is 6066.
        /// </summary>
        UZS_CalibrationK1 = 6059,
        /// <summary>
        /// This is K2.
        /// </summary>
        UZS_CalibrationK2 = 6060,
        /// <summary>
        /// This is K3.
        /// </summary>
        UZS_CalibrationK3 = 6061,
        /// <summary>
        /// This is K4.
        /// </summary>
        UZS_CalibrationK4 = 6062,
        /// <summary>
        /// This is K5.
        /// </summary>
        UZS_CalibrationK5 = 6063,
        /// <summary>
        /// This is K6.
        /// </summary>
        UZS_CalibrationK6 = 6064,
        /// <summary>
        /// This is K7.
        /// </summary>
        UZS_CalibrationK7 = 6065,
        /// <summary>
        /// This is K8, which is 6058 + 8.
        /// </summary>
        UZS_CalibrationK8 = 6066,

        /// <summary>
        /// The sensor A and B delays are adjacent, at 6075 and 6076.
        /// </summary>
        DelaySensorA = 6075,
        /// <summary>
        /// This is the B partner of DelaySensorA, one code higher.
        /// </summary>
        DelaySensorB = 6076,

        /// <summary>
        /// These three UZS settings are consecutive, at 6087–6089.
        /// </summary>
        UZS_AVGNumberCycles = 6087,
        /// <summary>
        /// This code sits in the UZS run 6087–6089.
        /// </summary>
        UZS_AGCCalibrationPeriod = 6088,
        /// <summary>
        /// This is the last code of the UZS run 6087–6089.
        /// </summary>
        UZS_MeasurementMode = 6089,

        /// <summary>
        /// The LC parameters are consecutive from 7000 to 7057. Each coefficient set numbers its
        /// members from 0, so the first member of a set has index 0.
        /// </summary>
        LC_Parameter_0_massflow = 7000,
        /// <summary>
        /// This is index 1 of the massflow set.
        /// </summary>
        LC_Parameter_1_massflow = 7001,
        /// <summary>
        /// This is index 2 of the massflow set.
        /// </summary>
        LC_Parameter_2_massflow = 7002,
        /// <summary>
        /// The temperature_mf_zero set uses indices 0–2, at 7003–7005.
        /// </summary>
        LC_Parameter_0_temperature_mf_zero = 7003,
        /// <summary>
        /// This is index 1 of the temperature_mf_zero set.
        /// </summary>
        LC_Parameter_1_temperature_mf_zero = 7004,
        /// <summary>
        /// This is index 2 of the temperature_mf_zero set.
        /// </summary>
        LC_Parameter_2_temperature_mf_zero = 7005,
        /// <summary>
        /// The density_tc coefficient sets a and b each have six members, indices 0–5. Set a uses
        /// 7006–7011 and set b uses 7012–7017. Set c has only three members, at 7052–7054.
        /// </summary>
        LC_Parameter_0_coef_a_density_tc = 7006,
        /// <summary>
        /// This is index 1 of density_tc set a.
        /// </summary>
        LC_Parameter_1_coef_a_density_tc = 7007,
        /// <summary>
        /// This is index 2 of density_tc set a.
        /// </summary>
        LC_Parameter_2_coef_a_density_tc = 7008,
        /// <summary>
        /// This is index 3 of density_tc set a.
        /// </summary>
        LC_Parameter_3_coef_a_density_tc = 7009,
        /// <summary>
        /// This is index 4 of density_tc set a.
        /// </summary>
        LC_Parameter_4_coef_a_density_tc = 7010,
        /// <summary>
        /// This is index 5 of density_tc set a, its last member.
        /// </summary>
        LC_Parameter_5_coef_a_density_tc = 7011,
        /// <summary>
        /// This is the start of density_tc set b, exactly 6 codes after set a.
        /// </summary>
        LC_Parameter_0_coef_b_density_tc = 7012,
        /// <summary>
        /// This is index 1 of density_tc set b.
        /// </summary>
        LC_Parameter_1_coef_b_density_tc = 7013,
        /// <summary>
        /// This is index 2 of density_tc set b.
        /// </summary>
        LC_Parameter_2_coef_b_density_tc = 7014,
        /// <summary>
        /// This is index 3 of density_tc set b.
        /// </summary>
        LC_Parameter_3_coef_b_density_tc = 7015,
        /// <summary>
        /// This is index 4 of density_tc set b.
        /// </summary>
        LC_Parameter_4_coef_b_density_tc = 7016,
        /// <summary>
        /// This is index 5 of density_tc set b, its last member.
        /// </summary>
        LC_Parameter_5_coef_b_density_tc = 7017,
        /// <summary>
        /// The density_pc sets a and b each have three members. Set a uses 7018–7020, set b uses
        /// 7021–7023, and set c comes later at 7055–7057.
        /// </summary>
        LC_Parameter_0_coef_a_density_pc = 7018,
        /// <summary>
        /// This is index 1 of density_pc set a.
        /// </summary>
        LC_Parameter_1_coef_a_density_pc = 7019,
        /// <summary>
        /// This is index 2 of density_pc set a.
        /// </summary>
        LC_Parameter_2_coef_a_density_pc = 7020,
        /// <summary>
        /// This is the start of density_pc set b.
        /// </summary>
        LC_Parameter_0_coef_b_density_pc = 7021,
        /// <summary>
        /// This is index 1 of density_pc set b.
        /// </summary>
        LC_Parameter_1_coef_b_density_pc = 7022,
        /// <summary>
        /// This is index 2 of density_pc set b.
        /// </summary>
        LC_Parameter_2_coef_b_density_pc = 7023,
        /// <summary>
        /// The mf_pc set starts at index 1, so it has no index 0 member. It uses 7024–7025.
        /// </summary>
        LC_Parameter_1_mf_pc = 7024,
        /// <summary>
        /// This is index 2 of the mf_pc set.
        /// </summary>
        LC_Parameter_2_mf_pc = 7025,
        /// <summary>
        /// The freq_mfc set uses indices 0–2, at 7026–7028.
        /// </summary>
        LC_Parameter_0_freq_mfc = 7026,
        /// <summary>
        /// This is index 1 of the freq_mfc set.
        /// </summary>
        LC_Parameter_1_freq_mfc = 7027,
        /// <summary>
        /// This is index 2 of the freq_mfc set.
        /// </summary>
        LC_Parameter_2_freq_mfc = 7028,
        /// <summary>
        /// The adaptive filter sets for phase, freq, mf and dens each use indices 0–2, at
        /// 7029–7040.
        /// </summary>
        LC_Parameter_0_phase_adapt_filter = 7029,
        /// <summary>
        /// This is index 1 of the phase adaptive filter set.
        /// </summary>
        LC_Parameter_1_phase_adapt_filter = 7030,
        /// <summary>
        /// This is index 2 of the phase adaptive filter set.
        /// </summary>
        LC_Parameter_2_phase_adapt_filter = 7031,
        /// <summary>
        /// This is the start of the freq adaptive filter set.
        /// </summary>
        LC_Parameter_0_freq_adapt_filter = 7032,
        /// <summary>
        /// This is index 1 of the freq adaptive filter set.
        /// </summary>
        LC_Parameter_1_freq_adapt_filter = 7033,
        /// <summary>
        /// This is index 2 of the freq adaptive filter set.
        /// </summary>
        LC_Parameter_2_freq_adapt_filter = 7034,
        /// <summary>
        /// This is the start of the mf adaptive filter set.
        /// </summary>
        LC_Parameter_0_mf_adapt_filter = 7035,
        /// <summary>
        /// This is index 1 of the mf adaptive filter set.
        /// </summary>
        LC_Parameter_1_mf_adapt_filter = 7036,
        /// <summary>
        /// This is index 2 of the mf adaptive filter set.
        /// </summary>
        LC_Parameter_2_mf_adapt_filter = 7037,
        /// <summary>
        /// This is the start of the dens adaptive filter set.
        /// </summary>
        LC_Parameter_0_dens_adapt_filter = 7038,
        /// <summary>
        /// This is index 1 of the dens adaptive filter set.
        /// </summary>
        LC_Parameter_1_dens_adapt_filter = 7039,
        /// <summary>
        /// This is index 2 of the dens adaptive filter set.
        /// </summary>
        LC_Parameter_2_dens_adapt_filter = 7040,
        /// <summary>
        /// The frequency limits put the upper limit first, at 7041, and the lower limit second, at
        /// 7042. The phase limits at 7043–7044 use the same order.
        /// </summary>
        LC_Freq_upper_limit = 7041,
        /// <summary>
        /// This is the lower frequency limit, one code after the upper one.
        /// </summary>
        LC_Freq_lower_limit = 7042,
        /// <summary>
        /// This is the upper phase limit.
        /// </summary>
        LC_Phase_upper_limit = 7043,
        /// <summary>
        /// This is the lower phase limit, one code after the upper one.
        /// </summary>
        LC_Phase_lower_limit = 7044,
        /// <summary>
        /// This register sits between the phase limits and the temperature filter set.
        /// </summary>
        LC_Max_difference_between_freq = 7045,
        /// <summary>
        /// In the temperature adaptive filter set, the index is at the start of the name. Its
        /// members use 7046–7048.
        /// </summary>
        LC_0_Temp_adapt_filter = 7046,
        /// <summary>
        /// This is index 1 of the temperature adaptive filter set.
        /// </summary>
        LC_1_Temp_adapt_filter = 7047,
        /// <summary>
        /// This is index 2 of the temperature adaptive filter set.
        /// </summary>
        LC_2_Temp_adapt_filter = 7048,
        /// <summary>
        /// The mf_tc set runs from index 1 to 3 and has no index 0 member. It uses 7049–7051.
        /// </summary>
        LC_Parameter_1_mf_tc = 7049,
        /// <summary>
        /// This is index 2 of the mf_tc set.
        /// </summary>
        LC_Parameter_2_mf_tc = 7050,
        /// <summary>
        /// This is index 3 of the mf_tc set.
        /// </summary>
        LC_Parameter_3_mf_tc = 7051,
        /// <summary>
        /// Set c of density_tc has only indices 0–2, unlike the six-member sets a and b.
        /// </summary>
        LC_Parameter_0_coef_c_density_tc = 7052,
        /// <summary>
        /// This is index 1 of density_tc set c.
        /// </summary>
        LC_Parameter_1_coef_c_density_tc = 7053,
        /// <summary>
        /// This is index 2 of density_tc set c.
        /// </summary>
        LC_Parameter_2_coef_c_density_tc = 7054,
        /// <summary>
        /// Set c of density_pc uses indices 0–2, at 7055–7057.
        /// </summary>
        LC_Parameter_0_coef_c_density_pc = 7055,
        /// <summary>
        /// This is index 1 of density_pc set c.
        /// </summary>
        LC_Parameter_1_coef_c_density_pc = 7056,
        /// <summary>
        /// This is index 2 of density_pc set c, and 7057 is the last LC code.
        /// </summary>
        LC_Parameter_2_coef_c_density_pc = 7057,

        /// <summary>
        /// The 8000-range registers are consecutive from 8010 to 8240. The identification strings
        /// run from 8010 to 8018.
        /// </summary>
        IdentificationDeviceTag = 8010,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationDeviceDescription = 8011,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationStationName = 8012,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationSerialElectronics = 8013,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationSerialMeterbody = 8014,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationCompany = 8015,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationAddress = 8016,
        /// <summary>
        /// This code sits in the identification run 8010–8018.
        /// </summary>
        IdentificationZipCode = 8017,
        /// <summary>
        /// This is the last code of the identification run.
        /// </summary>
        IdentificationCountry = 8018,
        /// <summary>
        /// The checksums here (8019, 8020) are distinct from the low-numbered CRC registers at 6–8.
        /// </summary>
        IdentificationAdjustCRC = 8019,
        /// <summary>
        /// This is the second checksum, one code after 8019.
        /// </summary>
        IdentificationParameterCRC = 8020,
        /// <summary>
        /// The ModelName registers run from 8021 to 8026.
        /// </summary>
        ModelNamePipeDiameter = 8021,
        /// <summary>
        /// This code sits in the ModelName run 8021–8026.
        /// </summary>
        ModelNameCcDiameterPress = 8022,
        /// <summary>
        /// This code sits in the ModelName run 8021–8026.
        /// </summary>
        ModelNameCcDiameterTemp = 8023,
        /// <summary>
        /// The three totalizer resolutions are consecutive, at 8024–8026.
        /// </summary>
        ModelNameTotalizerResolution = 8024,
        /// <summary>
        /// This is the second totalizer resolution.
        /// </summary>
        ModelNameTotalizerNormResolution = 8025,
        /// <summary>
        /// This is the third totalizer resolution and the last ModelName code.
        /// </summary>
        ModelNameTotalizerMassResolution = 8026,
        /// <summary>
        /// The ProcessParameters registers run from 8027 to 8030.
        /// </summary>
        ProcessParametersPtupdatecycle = 8027,
        /// <summary>
        /// This code sits in the ProcessParameters run 8027–8030.
        /// </summary>
        ProcessParametersDesignPressure = 8028,
        /// <summary>
        /// This code sits in the ProcessParameters run 8027–8030.
        /// </summary>
        ProcessParametersAtmosphericPressure = 8029,
        /// <summary>
        /// This is the last code of the ProcessParameters run.
        /// </summary>
        ProcessParametersPressureElgasSerial = 8030,
        /// <summary>
        /// The suffix a_b gives group a (1–2) and item b (1–4). The code is base + 4·(a−1) + (b−1).
        /// For the weights the base is 8031, so Weight2_3 = 8031 + 4 + 2 = 8037.
        /// </summary>
        MeterBodyPathsWeight1_1 = 8031,
        /// <summary>
        /// This is item 2 of weight group 1.
        /// </summary>
        MeterBodyPathsWeight1_2 = 8032,
        /// <summary>
        /// This is item 3 of weight group 1.
        /// </summary>
        MeterBodyPathsWeight1_3 = 8033,
        /// <summary>
        /// This is item 4 of weight group 1.
        /// </summary>
        MeterBodyPathsWeight1_4 = 8034,
        /// <summary>
        /// This is the start of weight group 2, which is 8031 + 4.
        /// </summary>
        MeterBodyPathsWeight2_1 = 8035,
        /// <summary>
        /// This is item 2 of weight group 2.
        /// </summary>
        MeterBodyPathsWeight2_2 = 8036,
        /// <summary>
        /// This is item 3 of weight group 2.
        /// </summary>
        MeterBodyPathsWeight2_3 = 8037,
        /// <summary>
        /// This is item 4 of weight group 2, the last weight.
        /// </summary>
        MeterBodyPathsWeight2_4 = 8038,
        /// <summary>
        /// Sensor serials come in four blocks of four: A1, A2, B1, B2, at 8039, 8043, 8047 and
        /// 8051.
        /// </summary>
        UltrasonicSensorsSerialA1_1 = 8039,
        /// <summary>
        /// This is item 2 of the A1 serial block.
        /// </summary>
        UltrasonicSensorsSerialA1_2 = 8040,
        /// <summary>
        /// This is item 3 of the A1 serial block.
        /// </summary>
        UltrasonicSensorsSerialA1_3 = 8041,
        /// <summary>
        /// This is item 4 of the A1 serial block.
        /// </summary>
        UltrasonicSensorsSerialA1_4 = 8042,
        /// <summary>
        /// This is the start of the A2 serial block.
        /// </summary>
        UltrasonicSensorsSerialA2_1 = 8043,
        /// <summary>
        /// This is item 2 of the A2 serial block.
        /// </summary>
        UltrasonicSensorsSerialA2_2 = 8044,
        /// <summary>
        /// This is item 3 of the A2 serial block.
        /// </summary>
        UltrasonicSensorsSerialA2_3 = 8045,
        /// <summary>
        /// This is item 4 of the A2 serial block.
        /// </summary>
        UltrasonicSensorsSerialA2_4 = 8046,
        /// <summary>
        /// This is the start of the B1 serial block.
        /// </summary>
        UltrasonicSensorsSerialB1_1 = 8047,
        /// <summary>
        /// This is item 2 of the B1 serial block.
        /// </summary>
        UltrasonicSensorsSerialB1_2 = 8048,
        /// <summary>
        /// This is item 3 of the B1 serial block.
        /// </summary>
        UltrasonicSensorsSerialB1_3 = 8049,
        /// <summary>
        /// This is item 4 of the B1 serial block.
        /// </summary>
        UltrasonicSensorsSerialB1_4 = 8050,
        /// <summary>
        /// This is the start of the B2 serial block.
        /// </summary>
        UltrasonicSensorsSerialB2_1 = 8051,
        /// <summary>
        /// This is item 2 of the B2 serial block.
        /// </summary>
        UltrasonicSensorsSerialB2_2 = 8052,
        /// <summary>
        /// This is item 3 of the B2 serial block.
        /// </summary>
        UltrasonicSensorsSerialB2_3 = 8053,
        /// <summary>
        /// This is item 4 of the B2 serial block, the last serial code.
        /// </summary>
        UltrasonicSensorsSerialB2_4 = 8054,
        /// <summary>
        /// The time offsets use the 8-code a_b layout starting at 8055.
        /// </summary>
        UltrasonicSensorsTimeOffset1_1 = 8055,
        /// <summary>
        /// This is item 2 of time offset group 1.
        /// </summary>
        UltrasonicSensorsTimeOffset1_2 = 8056,
        /// <summary>
        /// This is item 3 of time offset group 1.
        /// </summary>
        UltrasonicSensorsTimeOffset1_3 = 8057,
        /// <summary>
        /// This is item 4 of time offset group 1.
        /// </summary>
        UltrasonicSensorsTimeOffset1_4 = 8058,
        /// <summary>
        /// This is the start of time offset group 2.
        /// </summary>
        UltrasonicSensorsTimeOffset2_1 = 8059,
        /// <summary>
        /// This is item 2 of time offset group 2.
        /// </summary>
        UltrasonicSensorsTimeOffset2_2 = 8060,
        /// <summary>
        /// This is item 3 of time offset group 2.
        /// </summary>
        UltrasonicSensorsTimeOffset2_3 = 8061,
        /// <summary>
        /// This is item 4 of time offset group 2.
        /// </summary>
        UltrasonicSensorsTimeOffset2_4 = 8062,
        /// <summary>
        /// The time differences use the 8-code a_b layout starting at 8063.
        /// </summary>
        UltrasonicSensorsTimeDifference1_1 = 8063,
        /// <summary>
        /// This is item 2 of time difference group 1.
        /// </summary>
        UltrasonicSensorsTimeDifference1_2 = 8064,
        /// <summary>
        /// This is item 3 of time difference group 1.
        /// </summary>
        UltrasonicSensorsTimeDifference1_3 = 8065,
        /// <summary>
        /// This is item 4 of time difference group 1.
        /// </summary>
        UltrasonicSensorsTimeDifference1_4 = 8066,
        /// <summary>
        /// This is the start of time difference group 2.
        /// </summary>
        UltrasonicSensorsTimeDifference2_1 = 8067,
        /// <summary>
        /// This is item 2 of time difference group 2.
        /// </summary>
        UltrasonicSensorsTimeDifference2_2 = 8068,
        /// <summary>
        /// This is item 3 of time difference group 2.
        /// </summary>
        UltrasonicSensorsTimeDifference2_3 = 8069,
        /// <summary>
        /// This is item 4 of time difference group 2.
        /// </summary>
        UltrasonicSensorsTimeDifference2_4 = 8070,
        /// <summary>
        /// The periods use the A1, A2, B1, B2 layout, 16 codes starting at 8071.
        /// </summary>
        UltrasonicSensorsPeriodsA1_1 = 8071,
        /// <summary>
        /// This is item 2 of the A1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA1_2 = 8072,
        /// <summary>
        /// This is item 3 of the A1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA1_3 = 8073,
        /// <summary>
        /// This is item 4 of the A1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA1_4 = 8074,
        /// <summary>
        /// This is the start of the A2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA2_1 = 8075,
        /// <summary>
        /// This is item 2 of the A2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA2_2 = 8076,
        /// <summary>
        /// This is item 3 of the A2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA2_3 = 8077,
        /// <summary>
        /// This is item 4 of the A2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsA2_4 = 8078,
        /// <summary>
        /// This is the start of the B1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB1_1 = 8079,
        /// <summary>
        /// This is item 2 of the B1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB1_2 = 8080,
        /// <summary>
        /// This is item 3 of the B1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB1_3 = 8081,
        /// <summary>
        /// This is item 4 of the B1 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB1_4 = 8082,
        /// <summary>
        /// This is the start of the B2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB2_1 = 8083,
        /// <summary>
        /// This is item 2 of the B2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB2_2 = 8084,
        /// <summary>
        /// This is item 3 of the B2 periods block.
        /// </summary>
        UltrasonicSensorsPeriodsB2_3 = 8085,
        /// <summary>
        /// This is item 4 of the B2 periods block, the last periods code.
        /// </summary>
        UltrasonicSensorsPeriodsB2_4 = 8086,
        /// <summary>
        /// GainInit uses the 8-code a_b layout starting at 8087.
        /// </summary>
        SignalModelsGainInit1_1 = 8087,
        /// <summary>
        /// This is item 2 of GainInit group 1.
        /// </summary>
        SignalModelsGainInit1_2 = 8088,
        /// <summary>
        /// This is item 3 of GainInit group 1.
        /// </summary>
        SignalModelsGainInit1_3 = 8089,
        /// <summary>
        /// This is item 4 of GainInit group 1.
        /// </summary>
        SignalModelsGainInit1_4 = 8090,
        /// <summary>
        /// This is the start of GainInit group 2.
        /// </summary>
        SignalModelsGainInit2_1 = 8091,
        /// <summary>
        /// This is item 2 of GainInit group 2.
        /// </summary>
        SignalModelsGainInit2_2 = 8092,
        /// <summary>
        /// This is item 3 of GainInit group 2.
        /// </summary>
        SignalModelsGainInit2_3 = 8093,
        /// <summary>
        /// This is item 4 of GainInit group 2.
        /// </summary>
        SignalModelsGainInit2_4 = 8094,
        /// <summary>
        /// BrakeDiv uses the 8-code a_b layout starting at 8095.
        /// </summary>
        SignalModelsBrakeDiv1_1 = 8095,
        /// <summary>
        /// This is item 2 of BrakeDiv group 1.
        /// </summary>
        SignalModelsBrakeDiv1_2 = 8096,
        /// <summary>
        /// This is item 3 of BrakeDiv group 1.
        /// </summary>
        SignalModelsBrakeDiv1_3 = 8097,
        /// <summary>
        /// This is item 4 of BrakeDiv group 1.
        /// </summary>
        SignalModelsBrakeDiv1_4 = 8098,
        /// <summary>
        /// This is the start of BrakeDiv group 2.
        /// </summary>
        SignalModelsBrakeDiv2_1 = 8099,
        /// <summary>
        /// This is item 2 of BrakeDiv group 2.
        /// </summary>
        SignalModelsBrakeDiv2_2 = 8100,
        /// <summary>
        /// This is item 3 of BrakeDiv group 2.
        /// </summary>
        SignalModelsBrakeDiv2_3 = 8101,
        /// <summary>
        /// This is item 4 of BrakeDiv group 2.
        /// </summary>
        SignalModelsBrakeDiv2_4 = 8102,
        /// <summary>
        /// PreTimeInit uses the A1, A2, B1, B2 layout, 16 codes starting at 8103.
        /// </summary>
        SignalModelsPreTimeInitA1_1 = 8103,
        /// <summary>
        /// This is item 2 of the A1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA1_2 = 8104,
        /// <summary>
        /// This is item 3 of the A1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA1_3 = 8105,
        /// <summary>
        /// This is item 4 of the A1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA1_4 = 8106,
        /// <summary>
        /// This is the start of the A2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA2_1 = 8107,
        /// <summary>
        /// This is item 2 of the A2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA2_2 = 8108,
        /// <summary>
        /// This is item 3 of the A2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA2_3 = 8109,
        /// <summary>
        /// This is item 4 of the A2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitA2_4 = 8110,
        /// <summary>
        /// This is the start of the B1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB1_1 = 8111,
        /// <summary>
        /// This is item 2 of the B1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB1_2 = 8112,
        /// <summary>
        /// This is item 3 of the B1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB1_3 = 8113,
        /// <summary>
        /// This is item 4 of the B1 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB1_4 = 8114,
        /// <summary>
        /// This is the start of the B2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB2_1 = 8115,
        /// <summary>
        /// This is item 2 of the B2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB2_2 = 8116,
        /// <summary>
        /// This is item 3 of the B2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB2_3 = 8117,
        /// <summary>
        /// This is item 4 of the B2 PreTimeInit block.
        /// </summary>
        SignalModelsPreTimeInitB2_4 = 8118,
        /// <summary>
        /// PostPeriods uses the 8-code a_b layout starting at 8119.
        /// </summary>
        SignalModelsPostPeriods1_1 = 8119,
        /// <summary>
        /// This is item 2 of PostPeriods group 1.
        /// </summary>
        SignalModelsPostPeriods1_2 = 8120,
        /// <summary>
        /// This is item 3 of PostPeriods group 1.
        /// </summary>
        SignalModelsPostPeriods1_3 = 8121,
        /// <summary>
        /// This is item 4 of PostPeriods group 1.
        /// </summary>
        SignalModelsPostPeriods1_4 = 8122,
        /// <summary>
        /// This is the start of PostPeriods group 2.
        /// </summary>
        SignalModelsPostPeriods2_1 = 8123,
        /// <summary>
        /// This is item 2 of PostPeriods group 2.
        /// </summary>
        SignalModelsPostPeriods2_2 = 8124,
        /// <summary>
        /// This is item 3 of PostPeriods group 2.
        /// </summary>
        SignalModelsPostPeriods2_3 = 8125,
        /// <summary>
        /// This is item 4 of PostPeriods group 2.
        /// </summary>
        SignalModelsPostPeriods2_4 = 8126,
        /// <summary>
        /// DiffractionTme uses the 8-code a_b layout starting at 8127. The member name is used as
        /// it stands.
        /// </summary>
        SignalModelsDiffractionTme1_1 = 8127,
        /// <summary>
        /// This is item 2 of DiffractionTme group 1.
        /// </summary>
        SignalModelsDiffractionTme1_2 = 8128,
        /// <summary>
        /// This is item 3 of DiffractionTme group 1.
        /// </summary>
        SignalModelsDiffractionTme1_3 = 8129,
        /// <summary>
        /// This is item 4 of DiffractionTme group 1.
        /// </summary>
        SignalModelsDiffractionTme1_4 = 8130,
        /// <summary>
        /// This is the start of DiffractionTme group 2.
        /// </summary>
        SignalModelsDiffractionTme2_1 = 8131,
        /// <summary>
        /// This is item 2 of DiffractionTme group 2.
        /// </summary>
        SignalModelsDiffractionTme2_2 = 8132,
        /// <summary>
        /// This is item 3 of DiffractionTme group 2.
        /// </summary>
        SignalModelsDiffractionTme2_3 = 8133,
        /// <summary>
        /// This is item 4 of DiffractionTme group 2.
        /// </summary>
        SignalModelsDiffractionTme2_4 = 8134,
        /// <summary>
        /// The hardware time differences use the 8-code a_b layout starting at 8135.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW1_1 = 8135,
        /// <summary>
        /// This is item 2 of hardware time difference group 1.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW1_2 = 8136,
        /// <summary>
        /// This is item 3 of hardware time difference group 1.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW1_3 = 8137,
        /// <summary>
        /// This is item 4 of hardware time difference group 1.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW1_4 = 8138,
        /// <summary>
        /// This is the start of hardware time difference group 2.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW2_1 = 8139,
        /// <summary>
        /// This is item 2 of hardware time difference group 2.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW2_2 = 8140,
        /// <summary>
        /// This is item 3 of hardware time difference group 2.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW2_3 = 8141,
        /// <summary>
        /// This is item 4 of hardware time difference group 2.
        /// </summary>
        SignalProcessingUnitTimeDifferenceHW2_4 = 8142,
        /// <summary>
        /// PathCondLow and PathCondHigh have a three-part suffix. The first digit is fixed at 1,
        /// and the rest follows the a_b layout. Low uses 8143–8150 and High uses 8151–8158.
        /// </summary>
        PathCompConditionsPathCondLow1_1_1 = 8143,
        /// <summary>
        /// This is item 2 of PathCondLow group 1.
        /// </summary>
        PathCompConditionsPathCondLow1_1_2 = 8144,
        /// <summary>
        /// This is item 3 of PathCondLow group 1.
        /// </summary>
        PathCompConditionsPathCondLow1_1_3 = 8145,
        /// <summary>
        /// This is item 4 of PathCondLow group 1.
        /// </summary>
        PathCompConditionsPathCondLow1_1_4 = 8146,
        /// <summary>
        /// This is the start of PathCondLow group 2.
        /// </summary>
        PathCompConditionsPathCondLow1_2_1 = 8147,
        /// <summary>
        /// This is item 2 of PathCondLow group 2.
        /// </summary>
        PathCompConditionsPathCondLow1_2_2 = 8148,
        /// <summary>
        /// This is item 3 of PathCondLow group 2.
        /// </summary>
        PathCompConditionsPathCondLow1_2_3 = 8149,
        /// <summary>
        /// This is item 4 of PathCondLow group 2.
        /// </summary>
        PathCompConditionsPathCondLow1_2_4 = 8150,
        /// <summary>
        /// This is the start of PathCondHigh, which is 8143 + 8.
        /// </summary>
        PathCompConditionsPathCondHigh1_1_1 = 8151,
        /// <summary>
        /// This is item 2 of PathCondHigh group 1.
        /// </summary>
        PathCompConditionsPathCondHigh1_1_2 = 8152,
        /// <summary>
        /// This is item 3 of PathCondHigh group 1.
        /// </summary>
        PathCompConditionsPathCondHigh1_1_3 = 8153,
        /// <summary>
        /// This is item 4 of PathCondHigh group 1.
        /// </summary>
        PathCompConditionsPathCondHigh1_1_4 = 8154,
        /// <summary>
        /// This is the start of PathCondHigh group 2.
        /// </summary>
        PathCompConditionsPathCondHigh1_2_1 = 8155,
        /// <summary>
        /// This is item 2 of PathCondHigh group 2.
        /// </summary>
        PathCompConditionsPathCondHigh1_2_2 = 8156,
        /// <summary>
        /// This is item 3 of PathCondHigh group 2.
        /// </summary>
        PathCompConditionsPathCondHigh1_2_3 = 8157,
        /// <summary>
        /// This is item 4 of PathCondHigh group 2.
        /// </summary>
        PathCompConditionsPathCondHigh1_2_4 = 8158,
        /// <summary>
        /// PathCondDefault uses the plain a_b layout starting at 8159.
        /// </summary>
        PathCompConditionsPathCondDefault_1_1 = 8159,
        /// <summary>
        /// This is item 2 of PathCondDefault group 1.
        /// </summary>
        PathCompConditionsPathCondDefault_1_2 = 8160,
        /// <summary>
        /// This is item 3 of PathCondDefault group 1.
        /// </summary>
        PathCompConditionsPathCondDefault_1_3 = 8161,
        /// <summary>
        /// This is item 4 of PathCondDefault group 1.
        /// </summary>
        PathCompConditionsPathCondDefault_1_4 = 8162,
        /// <summary>
        /// This is the start of PathCondDefault group 2.
        /// </summary>
        PathCompConditionsPathCondDefault_2_1 = 8163,
        /// <summary>
        /// This is item 2 of PathCondDefault group 2.
        /// </summary>
        PathCompConditionsPathCondDefault_2_2 = 8164,
        /// <summary>
        /// This is item 3 of PathCondDefault group 2.
        /// </summary>
        PathCompConditionsPathCondDefault_2_3 = 8165,
        /// <summary>
        /// This is item 4 of PathCondDefault group 2.
        /// </summary>
        PathCompConditionsPathCondDefault_2_4 = 8166,
        /// <summary>
        /// PathCondRange uses the a_b layout starting at 8167.
        /// </summary>
        PathCompConditionsPathCondRange_1_1 = 8167,
        /// <summary>
        /// This is item 2 of PathCondRange group 1.
        /// </summary>
        PathCompConditionsPathCondRange_1_2 = 8168,
        /// <summary>
        /// This is item 3 of PathCondRange group 1.
        /// </summary>
        PathCompConditionsPathCondRange_1_3 = 8169,
        /// <summary>
        /// This is item 4 of PathCondRange group 1.
        /// </summary>
        PathCompConditionsPathCondRange_1_4 = 8170,
        /// <summary>
        /// This is the start of PathCondRange group 2.
        /// </summary>
        PathCompConditionsPathCondRange_2_1 = 8171,
        /// <summary>
        /// This is item 2 of PathCondRange group 2.
        /// </summary>
        PathCompConditionsPathCondRange_2_2 = 8172,
        /// <summary>
        /// This is item 3 of PathCondRange group 2.
        /// </summary>
        PathCompConditionsPathCondRange_2_3 = 8173,
        /// <summary>
        /// This is item 4 of PathCondRange group 2, the last PathCond code.
        /// </summary>
        PathCompConditionsPathCondRange_2_4 = 8174,
        /// <summary>
        /// The four path compensation settings run from 8175 to 8178.
        /// </summary>
        PathFailCompensationPathCompValid = 8175,
        /// <summary>
        /// This code sits in the path compensation run 8175–8178.
        /// </summary>
        PathFailCompensationPathCompAverWeight = 8176,
        /// <summary>
        /// ClassHi comes before ClassLo, at 8177 and 8178.
        /// </summary>
        PathFailCompensationPathCompClassHi = 8177,
        /// <summary>
        /// This is ClassLo, one code after ClassHi.
        /// </summary>
        PathFailCompensationPathCompClassLo = 8178,
        /// <summary>
        /// The adjustment settings run from 8179 to 8184. Qmin comes before Qmax.
        /// </summary>
        AdjustmentAdjustQmin = 8179,
        /// <summary>
        /// This is Qmax, one code after Qmin.
        /// </summary>
        AdjustmentAdjustQmax = 8180,
        /// <summary>
        /// This code sits in the adjustment run 8179–8184.
        /// </summary>
        AdjustmentTestPressure = 8181,
        /// <summary>
        /// This code sits in the adjustment run 8179–8184.
        /// </summary>
        AdjustmentTestTemperature = 8182,
        /// <summary>
        /// The operating pressure limits put Min before Max, at 8183 and 8184.
        /// </summary>
        AdjustmentMinOperatingPressure = 8183,
        /// <summary>
        /// This is the Max limit and the last adjustment code.
        /// </summary>
        AdjustmentMaxOperatingPressure = 8184,
        /// <summary>
        /// The Reynolds settings run from 8185 to 8195.
        /// </summary>
        ReynoldFlowPTconfig = 8185,
        /// <summary>
        /// The medium coefficients use indices 0–3, at 8186–8189. The code is 8186 + index.
        /// </summary>
        ReynoldCCmedium0 = 8186,
        /// <summary>
        /// This is medium coefficient index 1.
        /// </summary>
        ReynoldCCmedium1 = 8187,
        /// <summary>
        /// This is medium coefficient index 2.
        /// </summary>
        ReynoldCCmedium2 = 8188,
        /// <summary>
        /// This is medium coefficient index 3.
        /// </summary>
        ReynoldCCmedium3 = 8189,
        /// <summary>
        /// The linearization coefficients use indices 0–5, at 8190–8195. The code is 8190 + index.
        /// </summary>
        ReynoldCClinearization0 = 8190,
        /// <summary>
        /// This is linearization coefficient index 1.
        /// </summary>
        ReynoldCClinearization1 = 8191,
        /// <summary>
        /// This is linearization coefficient index 2.
        /// </summary>
        ReynoldCClinearization2 = 8192,
        /// <summary>
        /// This is linearization coefficient index 3.
        /// </summary>
        ReynoldCClinearization3 = 8193,
        /// <summary>
        /// This is linearization coefficient index 4.
        /// </summary>
        ReynoldCClinearization4 = 8194,
        /// <summary>
        /// This is linearization coefficient index 5, the last Reynolds code.
        /// </summary>
        ReynoldCClinearization5 = 8195,
        /// <summary>
        /// There are twelve reverse calibration points per quantity, numbered from 1. For point k,
        /// Qwc_Qmax is 8195 + k, Qwc is 8207 + k and Deviation is 8219 + k. Example: point 12 gives
        /// 8207, 8219 and 8231.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint1 = 8196,
        /// <summary>
        /// This is Qwc_Qmax for point 2.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint2 = 8197,
        /// <summary>
        /// This is Qwc_Qmax for point 3.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint3 = 8198,
        /// <summary>
        /// This is Qwc_Qmax for point 4.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint4 = 8199,
        /// <summary>
        /// This is Qwc_Qmax for point 5.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint5 = 8200,
        /// <summary>
        /// This is Qwc_Qmax for point 6.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint6 = 8201,
        /// <summary>
        /// This is Qwc_Qmax for point 7.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint7 = 8202,
        /// <summary>
        /// This is Qwc_Qmax for point 8.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint8 = 8203,
        /// <summary>
        /// This is Qwc_Qmax for point 9.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint9 = 8204,
        /// <summary>
        /// This is Qwc_Qmax for point 10.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint10 = 8205,
        /// <summary>
        /// This is Qwc_Qmax for point 11.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint11 = 8206,
        /// <summary>
        /// This is Qwc_Qmax for point 12, the last of its set.
        /// </summary>
        CalibrationReverseQwc_QmaxPoint12 = 8207,
        /// <summary>
        /// This is Qwc for point 1, which is 8207 + 1.
        /// </summary>
        CalibrationReverseQwcPoint1 = 8208,
        /// <summary>
        /// This is Qwc for point 2.
        /// </summary>
        CalibrationReverseQwcPoint2 = 8209,
        /// <summary>
        /// This is Qwc for point 3.
        /// </summary>
        CalibrationReverseQwcPoint3 = 8210,
        /// <summary>
        /// This is Qwc for point 4.
        /// </summary>
        CalibrationReverseQwcPoint4 = 8211,
        /// <summary>
        /// This is Qwc for point 5.
        /// </summary>
        CalibrationReverseQwcPoint5 = 8212,
        /// <summary>
        /// This is Qwc for point 6.
        /// </summary>
        CalibrationReverseQwcPoint6 = 8213,
        /// <summary>
        /// This is Qwc for point 7.
        /// </summary>
        CalibrationReverseQwcPoint7 = 8214,
        /// <summary>
        /// This is Qwc for point 8.
        /// </summary>
        CalibrationReverseQwcPoint8 = 8215,
        /// <summary>
        /// This is Qwc for point 9.
        /// </summary>
        CalibrationReverseQwcPoint9 = 8216,
        /// <summary>
        /// This is Qwc for point 10.
        /// </summary>
        CalibrationReverseQwcPoint10 = 8217,
        /// <summary>
        /// This is Qwc for point 11.
        /// </summary>
        CalibrationReverseQwcPoint11 = 8218,
        /// <summary>
        /// This is Qwc for point 12, the last of its set.
        /// </summary>
        CalibrationReverseQwcPoint12 = 8219,
        /// <summary>
        /// This is Deviation for point 1, which is 8219 + 1.
        /// </summary>
        CalibrationReverseDeviationPoint1 = 8220,
        /// <summary>
        /// This is Deviation for point 2.
        /// </summary>
        CalibrationReverseDeviationPoint2 = 8221,
        /// <summary>
        /// This is Deviation for point 3.
        /// </summary>
        CalibrationReverseDeviationPoint3 = 8222,
        /// <summary>
        /// This is Deviation for point 4.
        /// </summary>
        CalibrationReverseDeviationPoint4 = 8223,
        /// <summary>
        /// This is Deviation for point 5.
        /// </summary>
        CalibrationReverseDeviationPoint5 = 8224,
        /// <summary>
        /// This is Deviation for point 6.
        /// </summary>
        CalibrationReverseDeviationPoint6 = 8225,
        /// <summary>
        /// This is Deviation for point 7.
        /// </summary>
        CalibrationReverseDeviationPoint7 = 8226,
        /// <summary>
        /// This is Deviation for point 8.
        /// </summary>
        CalibrationReverseDeviationPoint8 = 8227,
        /// <summary>
        /// This is Deviation for point 9.
        /// </summary>
        CalibrationReverseDeviationPoint9 = 8228,
        /// <summary>
        /// This is Deviation for point 10.
        /// </summary>
        CalibrationReverseDeviationPoint10 = 8229,
        /// <summary>
        /// This is Deviation for point 11.
        /// </summary>
        CalibrationReverseDeviationPoint11 = 8230,
        /// <summary>
        /// This is Deviation for point 12, the last of its set.
        /// </summary>
        CalibrationReverseDeviationPoint12 = 8231,
        /// <summary>
        /// The diagnostics limits run from 8232 to 8239. The slope limits put Lo before Hi.
        /// </summary>
        IntegratedDiagnosticsLimitSlopeLo = 8232,
        /// <summary>
        /// This is the Hi slope limit, one code after Lo.
        /// </summary>
        IntegratedDiagnosticsLimitSlopeHi = 8233,
        /// <summary>
        /// The window sizes put Max before Min, which is the reverse of the slope pair.
        /// </summary>
        IntegratedDiagnosticsWinsizeMax = 8234,
        /// <summary>
        /// This is the Min window size, one code after Max.
        /// </summary>
        IntegratedDiagnosticsWinsizeMin = 8235,
        /// <summary>
        /// The acceptance-rate limits put Good before Fail.
        /// </summary>
        IntegratedDiagnosticsLimitAcceptanceRateGood = 8236,
        /// <summary>
        /// This is the Fail acceptance-rate limit, one code after Good.
        /// </summary>
        IntegratedDiagnosticsLimitAcceptanceRateFail = 8237,
        /// <summary>
        /// This code sits in the diagnostics run 8232–8239.
        /// </summary>
        IntegratedDiagnosticsLimitPhaseShift = 8238,

        /// <summary>
        /// This is the last of the diagnostics limits, 8232–8239.
        /// </summary>
        IntegratedDiagnosticsLimit2ndMax = 8239,

        /// <summary>
        /// PeriodsBefore at 8240 is the last code of the consecutive run that starts at 8010. The
        /// next member jumps to 8300.
        /// </summary>
        PeriodsBefore = 8240,

        /// <summary>
        /// Codes 8241 to 8299 are not defined.
        /// </summary>
        kVrow = 8300,
        /// <summary>
        /// This register comes right after kVrow at 8300.
        /// </summary>
        Shift = 8301,

        /// <summary>
        /// For version n (1–3), the mass flow registers are MassFlowPos = 8300 + 2n and MassFlowNeg
        /// = 8301 + 2n. Volume flow uses the same layout 6 codes higher. Example: VolumeFlowNegV2
        /// is 8311.
        /// </summary>
        MassFlowPosV1 = 8302,
        /// <summary>
        /// This is the Neg partner of V1 mass flow.
        /// </summary>
        MassFlowNegV1 = 8303,
        /// <summary>
        /// This is MassFlowPos for V2, which is 8300 + 4.
        /// </summary>
        MassFlowPosV2 = 8304,
        /// <summary>
        /// This is the Neg partner of V2 mass flow.
        /// </summary>
        MassFlowNegV2 = 8305,
        /// <summary>
        /// This is MassFlowPos for V3.
        /// </summary>
        MassFlowPosV3 = 8306,
        /// <summary>
        /// This is the Neg partner of V3 mass flow.
        /// </summary>
        MassFlowNegV3 = 8307,
        /// <summary>
        /// This is VolumeFlowPos for V1, 6 codes above MassFlowPosV1.
        /// </summary>
        VolumeFlowPosV1 = 8308,
        /// <summary>
        /// This is the Neg partner of V1 volume flow.
        /// </summary>
        VolumeFlowNegV1 = 8309,
        /// <summary>
        /// This is VolumeFlowPos for V2.
        /// </summary>
        VolumeFlowPosV2 = 8310,
        /// <summary>
        /// This is the Neg partner of V2 volume flow.
        /// </summary>
        VolumeFlowNegV2 = 8311,
        /// <summary>
        /// This is VolumeFlowPos for V3.
        /// </summary>
        VolumeFlowPosV3 = 8312,
        /// <summary>
        /// This is the Neg partner of V3 volume flow.
        /// </summary>
        VolumeFlowNegV3 = 8313,
        /// <summary>
        /// The counter reset times for V1 to V3 are consecutive, at 8314–8316.
        /// </summary>
        TimeBeforeCounterResetV1 = 8314,
        /// <summary>
        /// This is the counter reset time for V2.
        /// </summary>
        TimeBeforeCounterResetV2 = 8315,
        /// <summary>
        /// This is the counter reset time for V3.
        /// </summary>
        TimeBeforeCounterResetV3 = 8316,

        #region Регистры: Коммуникация в режиме Слэйв
        /// <summary>
        /// Адрес - базовый адрес
        /// </summary>
        BaseAddress = 65500,
        /// <summary>
        /// Скорость передачи на Мастер порту1 0...7 соответствует 150..38400 бод
        /// </summary>
        BaudRateMaster1 = 65501,
        /// <summary>
        /// Чётность на Мастер порту1 0…2 – чётность, равная нулю/единице/отсутствует
        /// </summary>
        ParityMaster1 = 65502,
        /// <summary>
        /// Кол-во стоп- битов на Мастер порту1 1…2
        /// </summary>
        StopBitsMaster1 = 65503,
        /// <summary>
        /// Время ожидания символа на Мастер порту1 в миллисекундах
        /// </summary>
        WaitSymbolsMaster1 = 65504,
        /// <summary>
        /// Скорость передачи на Мастер порту2 0...7 соответствует 150...38400 бод
        /// </summary>
        BaudRateMaster2 = 65505,
        /// <summary>
        /// Чётность на Мастер порту2 0…2 – чётность, равная нулю/единице/отсутствует
        /// </summary>
        ParityMaster2 = 65506,
        /// <summary>
        /// Кол-во стоп- битов на Мастер порту2 1…2
        /// </summary>
        StopBitsMaster2 = 65507,
        /// <summary>
        /// Время ожидания символа 0 – нет на Мастер порту2 в миллисекундах
        /// </summary>
        WaitSymbolsMaster2 = 65508,
        /// <summary>
        /// Скорость передачи на слэйв-порту 0...7 соответствует 150...38400 бод
        /// </summary>
        BaudRateSlave = 65509,
        /// <summary>
        /// Чётность на слэйв-порту 0…2 – чётность, равная нулю/единице/отсутствует
        /// </summary>
        ParitySlave = 65510,
        /// <summary>
        /// Кол-во стоп- битов на слэйв-порту 1…2
        /// </summary>
        StopBitsSlave = 65511,
        /// <summary>
        /// Время ожидания символа 0 – нет на слэйв-порту в миллисекундах
        /// </summary>
        WaitSymbolsSlave = 65512,
        /// <summary>
        /// Таймаут ответа на мастер порте 1
        /// </summary>
        TimeOutMaster1 = 65513,
        /// <summary>
        /// Таймаут ответа на мастер порте 2
        /// </summary>
        TimeOutMaster2 = 65514,
        /// <summary>
        /// Базовый адрес
        /// </summary>
        BaseAddressRS232 = 65600,
        /// <summary>
        /// Скорость передачи
        /// 0...7 соответствует 150...38400 бод
        /// </summary>
        BaudRateRS232 = 65601,
        /// <summary>
        /// Чётность на COM-порту
        /// 0…2 – чётность, равная нулю/единице/отсутствует
        /// </summary>
        ParityRS232 = 65602,
        /// <summary>
        /// Кол-во стоп-битов на COM-порту
        /// 1…2
        /// </summary>
        StopBitsRS232 = 65603,
        /// <summary>
        /// Базовый адрес
        /// </summary>
        BaseAddressRS485 = 65605,
        /// <summary>
        /// Скорость передачи
        /// 0...7 соответствует 150...38400 бод
        /// </summary>
        BaudRateRS485 = 65606,
        /// <summary>
        /// Чётность на RS-485-порту
        /// 0…2 – чётность, равная нулю/единице/отсутствует
        /// </summary>
        ParityRS485 = 65607,
        /// <summary>
        /// Кол-во стоп-битов на RS-485-порту
        /// 1…2
        /// </summary>
        StopBitsRS485 = 65608,
        /// <summary>
        /// Период опроса slave-устройства мастером (0 – не опрашивать)
        /// </summary>
        PollSlavePeriod = 65609,
        /// <summary>
        /// Адрес 16-битного регистра slave-устройства
        /// </summary>
        RegisterSlaveAddress = 65610,
        /// <summary>
        /// Формат 16-битного регистра slave-устройства
        /// </summary>
        RegisterSlaveFormat = 65611,
        /// <summary>
        /// Режим работы измеренные значения на выходах
        /// 0 – нет (промежуточный)
        /// 1 – физика низкий потенциал
        /// 2 – физика высокий потенциал
        /// 3 – имитатор
        /// </summary>
        PulseOutputsMode = 65612,
        /// <summary>
        /// Тестовая частота, Гц
        /// Режим имитатора
        /// 0…12000
        /// </summary>
        TestFrequency = 65613,
        /// <summary>
        /// Ограничение максимального выходного значения импульса, Гц
        /// реальные значения на импульсных выходах
        /// 0…12000
        /// </summary>
        MaximumOutputFrequency = 65614,
        /// <summary>
        /// Импульсный коэффициент, (имп/м3)
        /// режим физики
        /// 0…N
        /// </summary>
        ImpulseFactor = 65615,
        /// <summary>
        /// Пароль для внесения изменений
        /// </summary>
        Password_Change = 65616,
        /// <summary>
        /// Год последнего входа с учетом ошибок
        /// </summary>
        LastAuthTimeYear = 65617,
        /// <summary>
        /// Месяц последнего входа с учетом ошибок
        /// </summary>
        LastAuthTimeMonth = 65618,
        /// <summary>
        /// День последнего входа с учетом ошибок
        /// </summary>
        LastAuthTimeDay = 65619,
        /// <summary>
        /// Часы последнего входа с учетом ошибок
        /// </summary>
        LastAuthTimeHour = 65620,
        /// <summary>
        /// Минуты последнего входа с учетом ошибок
        /// </summary>
        LastAuthTimeMinute = 65621,
        /// <summary>
        /// Секунды последнего входа с учетом ошибок
        /// </summary>
        LastAuthTimeSecond = 65622,
        /// <summary>
        /// Количество попыток входа с учетом ошибок
        /// </summary>
        AuthQuantity = 65623,
        /// <summary>
        /// Для тестирования
        /// </summary>
        Test = 65624,
        /// <summary>
        /// Статус прибора
        /// </summary>
        DeviceStatus = 65625,
        /// <summary>
        /// Измеренное значение
        /// реальные значения
        /// </summary>
        MeasuredValue = 65626,
        /// <summary>
        /// Текущая частота выхода
        /// </summary>
        OutputFrequency = 65627,
        /// <summary>
        /// Текущий режим работы токового выхода
        /// </summary>
        CurrentOutputMode = 65628,
        /// <summary>
        /// Управление режимом тестового токового сигнала
        /// </summary>
        TestCurrent = 65629,
        /// <summary>
        /// Калибровка – она устанавливает смещение
        /// </summary>
        OffsetAdjust = 65630,
        /// <summary>
        /// Калибровка – коэффициент усиления
        /// </summary>
        GainAdjust = 65631,
        /// <summary>
        /// Минимальное значение входного токового сигнала
        /// </summary>
        MinMeasuredValue = 65632,
        /// <summary>
        /// Максимальное значение входного токового сигнала
        /// </summary>
        MaxMeasuredValue = 65633,
        /// <summary>
        /// Текущий уровень тока на аналоговом выходе в мА
        /// </summary>
        OutputCurrent = 65634,
        #endregion

        #region Регистры: Настройки внешнего дисплея
        /// <summary>
        /// Функция порта USB
        /// 0 – отключено
        /// 1 – индикация данных
        /// 2 – устройство конфигурирования
        /// 3 – устройство конфигурирования и индикации
        /// </summary>
        ExternalDisplayUSBfunction = 65700,
        /// <summary>
        /// Язык интерфейса
        /// 0 – Русский
        /// 1 – Английский
        /// </summary>
        ExternalDisplayLanguage = 65701,
        /// <summary>
        /// Период смены отображаемых экранов в секундах
        /// </summary>
        ExternalDisplayShiftPeriod = 65702,
        /// <summary>
        /// Тайм-аут режима ожидания в секундах
        /// </summary>
        ExternalDisplaySleepModeTime = 65703,
        /// <summary>
        /// Звук щелчка при нажатии клавиатуры
        /// </summary>
        ExternalDisplayClickSignal = 65704,
        /// <summary>
        /// Тип оборудования-мастера
        /// </summary>
        ExternalDisplayDeviceType = 65705,
        /// <summary>
        /// Режим Modbus
        /// 0 – RTU
        /// 1 – ASCII
        /// </summary>
        ExternalDisplayModbusMode = 65706,
        /// <summary>
        /// Адрес ведомого
        /// 1…247
        /// </summary>
        ExternalDisplaySlaveAddress = 65707,
        /// <summary>
        /// Скорость передачи данных последовательного обмена
        /// </summary>
        ExternalDisplayBaudRateIndex = 65708,
        /// <summary>
        /// Четность при последовательной связи
        /// 0 – без контроля четности
        /// 1 – нечетный контроль четности
        /// 2 – четный контроль четности
        /// </summary>
        ExternalDisplayParity = 65709,
        /// <summary>
        /// Стоп-бит (только для Modbus RTU)
        /// 0 – 1 стоп-бит
        /// 1 – 2 стоп-бита
        /// </summary>
        ExternalDisplayStopBit = 65710,
        /// <summary>
        /// Частота опроса
        /// </summary>
        ExternalDisplayScanRate = 65711,
        /// <summary>
        /// Screen settings run from 65700 to 65716. Each display slot S_n then takes nine codes,
        /// and its ParameterNameRu is 65717 + 9·(n−1). Example: S2 starts at 65726 and S64 starts
        /// at 66284. The StopBit (0/1) and Parity (0 none, 1 odd, 2 even) encodings of this display
        /// are not the ones used by the slave-port registers (stop bits 1…2, parity 0…2 =
        /// zero/one/none).
        /// </summary>
        ExternalDisplayDelayPolls = 65712,
        /// <summary>
        /// Время ожидания ответа от ведомого устройства
        /// </summary>
        ExternalDisplayResponseTout = 65713,
        /// <summary>
        /// Конечные символы
        /// 0 – ничего в конце
        /// 1 – добавить CR
        /// 2 – добавить LF
        /// 3 – добавить CRLF
        /// </summary>
        ExternalDisplayLineTermination = 65714,
        /// <summary>
        /// Порядок байтов
        /// 0 – от старшего к младшему
        /// 1 – от младшего к старшему
        /// 2 – свап
        /// </summary>
        ExternalDisplayByteOrder = 65715,
        /// <summary>
        /// Количество отображаемых экранов
        /// </summary>
        ExternalDisplayScreenCount = 65716,
        /// <summary>
        /// Название параметра на русском языке
        /// </summary>
        ExternalDisplayS1ParameterNameRu = 65717,
        /// <summary>
        /// Название параметра на английском языке
        /// </summary>
        ExternalDisplayS1ParameterNameEn = 65718,
        /// <summary>
        /// Адрес регистра
        /// </summary>
        ExternalDisplayS1RegAddress = 65719,
        /// <summary>
        /// Тип данных
        /// </summary>
        ExternalDisplayS1DataType = 65720,
        /// <summary>
        /// Единицы измерения
        /// </summary>
        ExternalDisplayS1DataUnits = 65721,
        /// <summary>
        /// Положение десятичной точки для вывода данных на экран
        /// </summary>
        ExternalDisplayS1DecimalPointPosition = 65722,
        /// <summary>
        /// Адитивная поправка до вывода данных на экран
        /// </summary>
        ExternalDisplayS1AdjustFactor = 65723,
        /// <summary>
        /// Максимальное значение для столбца
        /// </summary>
        ExternalDisplayS1RangeBarMaxValue = 65724,
        /// <summary>
        /// Минимальное значение для столбца
        /// </summary>
        ExternalDisplayS1RangeBarMinValue = 65725,
        /// <summary>
        /// Будет установлен - Screen=1 Строка=2
        /// </summary>
        ExternalDisplayS2ParameterNameRu = 65726,
        /// <summary>
        /// Within a slot the order is NameRu, NameEn, RegAddress, DataType, DataUnits,
        /// DecimalPointPosition, AdjustFactor, RangeBarMaxValue, RangeBarMinValue. This is offset
        /// 1.
        /// </summary>
        ExternalDisplayS2ParameterNameEn = 65727,
        /// <summary>
        /// This sits at offset 2 of slot S2.
        /// </summary>
        ExternalDisplayS2RegAddress = 65728,
        /// <summary>
        /// This sits at offset 3 of slot S2.
        /// </summary>
        ExternalDisplayS2DataType = 65729,
        /// <summary>
        /// This sits at offset 4 of slot S2.
        /// </summary>
        ExternalDisplayS2DataUnits = 65730,
        /// <summary>
        /// This sits at offset 5 of slot S2.
        /// </summary>
        ExternalDisplayS2DecimalPointPosition = 65731,
        /// <summary>
        /// This sits at offset 6 of slot S2.
        /// </summary>
        ExternalDisplayS2AdjustFactor = 65732,
        /// <summary>
        /// The bar Max comes before Min, at offsets 7 and 8.
        /// </summary>
        ExternalDisplayS2RangeBarMaxValue = 65733,
        /// <summary>
        /// This is the last code of slot S2. S3 starts at the next code.
        /// </summary>
        ExternalDisplayS2RangeBarMinValue = 65734,
        /// <summary>
        /// БУДЕТ УСТАНОВЛЕН - СКРИН=2, СТРОКА=1
        /// </summary>
        ExternalDisplayS3ParameterNameRu = 65735,
        /// <summary>
        /// For slot n, screen = ⌈n/2⌉, and odd n is line 1 while even n is line 2. S3 is therefore
        /// screen 2, line 1, as its summary states.
        /// </summary>
        ExternalDisplayS3ParameterNameEn = 65736,
        /// <summary>
        /// This is offset 2 of slot S3: 65735 + 2.
        /// </summary>
        ExternalDisplayS3RegAddress = 65737,
        /// <summary>
        /// This is offset 3 of slot S3.
        /// </summary>
        ExternalDisplayS3DataType = 65738,
        /// <summary>
        /// This is offset 4 of slot S3.
        /// </summary>
        ExternalDisplayS3DataUnits = 65739,
        /// <summary>
        /// This is offset 5 of slot S3.
        /// </summary>
        ExternalDisplayS3DecimalPointPosition = 65740,
        /// <summary>
        /// This is offset 6 of slot S3.
        /// </summary>
        ExternalDisplayS3AdjustFactor = 65741,
        /// <summary>
        /// This is offset 7 of slot S3.
        /// </summary>
        ExternalDisplayS3RangeBarMaxValue = 65742,
        /// <summary>
        /// This is offset 8 of slot S3, its last code.
        /// </summary>
        ExternalDisplayS3RangeBarMinValue = 65743,
        /// <summary>
        /// Будет установлен - Экран=2 Строка=2
        /// </summary>
        ExternalDisplayS4ParameterNameRu = 65744,
        /// <summary>
        /// This is offset 1 of slot S4 (screen 2, line 2).
        /// </summary>
        ExternalDisplayS4ParameterNameEn = 65745,
        /// <summary>
        /// This is offset 2 of slot S4.
        /// </summary>
        ExternalDisplayS4RegAddress = 65746,
        /// <summary>
        /// This is offset 3 of slot S4.
        /// </summary>
        ExternalDisplayS4DataType = 65747,
        /// <summary>
        /// This is offset 4 of slot S4.
        /// </summary>
        ExternalDisplayS4DataUnits = 65748,
        /// <summary>
        /// This is offset 5 of slot S4.
        /// </summary>
        ExternalDisplayS4DecimalPointPosition = 65749,
        /// <summary>
        /// This is offset 6 of slot S4.
        /// </summary>
        ExternalDisplayS4AdjustFactor = 65750,
        /// <summary>
        /// This is offset 7 of slot S4.
        /// </summary>
        ExternalDisplayS4RangeBarMaxValue = 65751,
        /// <summary>
        /// This is offset 8 of slot S4.
        /// </summary>
        ExternalDisplayS4RangeBarMinValue = 65752,
        /// <summary>
        /// Будет установлен - Экран=3 Строка=1
        /// </summary>
        ExternalDisplayS5ParameterNameRu = 65753,
        /// <summary>
        /// This is offset 1 of slot S5 (screen 3, line 1).
        /// </summary>
        ExternalDisplayS5ParameterNameEn = 65754,
        /// <summary>
        /// This is offset 2 of slot S5.
        /// </summary>
        ExternalDisplayS5RegAddress = 65755,
        /// <summary>
        /// This is offset 3 of slot S5.
        /// </summary>
        ExternalDisplayS5DataType = 65756,
        /// <summary>
        /// This is offset 4 of slot S5.
        /// </summary>
        ExternalDisplayS5DataUnits = 65757,
        /// <summary>
        /// This is offset 5 of slot S5.
        /// </summary>
        ExternalDisplayS5DecimalPointPosition = 65758,
        /// <summary>
        /// This is offset 6 of slot S5.
        /// </summary>
        ExternalDisplayS5AdjustFactor = 65759,
        /// <summary>
        /// This is offset 7 of slot S5.
        /// </summary>
        ExternalDisplayS5RangeBarMaxValue = 65760,
        /// <summary>
        /// This is offset 8 of slot S5.
        /// </summary>
        ExternalDisplayS5RangeBarMinValue = 65761,
        /// <summary>
        /// Будет установлен - Экран=3 Строка=2
        /// </summary>
        ExternalDisplayS6ParameterNameRu = 65762,
        /// <summary>
        /// This is offset 1 of slot S6 (screen 3, line 2).
        /// </summary>
        ExternalDisplayS6ParameterNameEn = 65763,
        /// <summary>
        /// This is offset 2 of slot S6.
        /// </summary>
        ExternalDisplayS6RegAddress = 65764,
        /// <summary>
        /// This is offset 3 of slot S6.
        /// </summary>
        ExternalDisplayS6DataType = 65765,
        /// <summary>
        /// This is offset 4 of slot S6.
        /// </summary>
        ExternalDisplayS6DataUnits = 65766,
        /// <summary>
        /// This is offset 5 of slot S6.
        /// </summary>
        ExternalDisplayS6DecimalPointPosition = 65767,
        /// <summary>
        /// This is offset 6 of slot S6.
        /// </summary>
        ExternalDisplayS6AdjustFactor = 65768,
        /// <summary>
        /// This is offset 7 of slot S6.
        /// </summary>
        ExternalDisplayS6RangeBarMaxValue = 65769,
        /// <summary>
        /// This is offset 8 of slot S6.
        /// </summary>
        ExternalDisplayS6RangeBarMinValue = 65770,
        /// <summary>
        /// Будет установлен - Экран=4 Строка=1
        /// </summary>
        ExternalDisplayS7ParameterNameRu = 65771,
        ExternalDisplayS7ParameterNameEn = 65772,
        ExternalDisplayS7RegAddress = 65773,
        ExternalDisplayS7DataType = 65774,
        ExternalDisplayS7DataUnits = 65775,
        ExternalDisplayS7DecimalPointPosition = 65776,
        ExternalDisplayS7AdjustFactor = 65777,
        ExternalDisplayS7RangeBarMaxValue = 65778,
        ExternalDisplayS7RangeBarMinValue = 65779,
        /// <summary>
        /// Будет установлен - Экран=4 Строка=2
        /// </summary>
        ExternalDisplayS8ParameterNameRu = 65780,
        ExternalDisplayS8ParameterNameEn = 65781,
        ExternalDisplayS8RegAddress = 65782,
        ExternalDisplayS8DataType = 65783,
        ExternalDisplayS8DataUnits = 65784,
        ExternalDisplayS8DecimalPointPosition = 65785,
        ExternalDisplayS8AdjustFactor = 65786,
        ExternalDisplayS8RangeBarMaxValue = 65787,
        ExternalDisplayS8RangeBarMinValue = 65788,
        /// <summary>
        /// Будет установлен - Экран=5 Строка=1
        /// </summary>
        ExternalDisplayS9ParameterNameRu = 65789,
        ExternalDisplayS9ParameterNameEn = 65790,
        ExternalDisplayS9RegAddress = 65791,
        ExternalDisplayS9DataType = 65792,
        ExternalDisplayS9DataUnits = 65793,
        ExternalDisplayS9DecimalPointPosition = 65794,
        ExternalDisplayS9AdjustFactor = 65795,
        ExternalDisplayS9RangeBarMaxValue = 65796,
        ExternalDisplayS9RangeBarMinValue = 65797,
        /// <summary>
        /// Будет установлен - Экран=5 Строка=2
        /// </summary>
        ExternalDisplayS10ParameterNameRu = 65798,
        ExternalDisplayS10ParameterNameEn = 65799,
        ExternalDisplayS10RegAddress = 65800,
        ExternalDisplayS10DataType = 65801,
        ExternalDisplayS10DataUnits = 65802,
        ExternalDisplayS10DecimalPointPosition = 65803,
        ExternalDisplayS10AdjustFactor = 65804,
        ExternalDisplayS10RangeBarMaxValue = 65805,
        ExternalDisplayS10RangeBarMinValue = 65806,
        /// <summary>
        /// Будет установлен - Экран=6 Строка=1
        /// </summary>
        ExternalDisplayS11ParameterNameRu = 65807,
        ExternalDisplayS11ParameterNameEn = 65808,
        ExternalDisplayS11RegAddress = 65809,
        ExternalDisplayS11DataType = 65810,
        ExternalDisplayS11DataUnits = 65811,
        ExternalDisplayS11DecimalPointPosition = 65812,
        ExternalDisplayS11AdjustFactor = 65813,
        ExternalDisplayS11RangeBarMaxValue = 65814,
        ExternalDisplayS11RangeBarMinValue = 65815,
        /// <summary>
        /// Будет установлен - Экран=6 Строка=2
        /// </summary>
        ExternalDisplayS12ParameterNameRu = 65816,
        ExternalDisplayS12ParameterNameEn = 65817,
        ExternalDisplayS12RegAddress = 65818,
        ExternalDisplayS12DataType = 65819,
        ExternalDisplayS12DataUnits = 65820,
        ExternalDisplayS12DecimalPointPosition = 65821,
        ExternalDisplayS12AdjustFactor = 65822,
        ExternalDisplayS12RangeBarMaxValue = 65823,
        ExternalDisplayS12RangeBarMinValue = 65824,
        /// <summary>
        /// Будет установлен - Экран=7 Строка=1
        /// </summary>
        ExternalDisplayS13ParameterNameRu = 65825,
        ExternalDisplayS13ParameterNameEn = 65826,
        ExternalDisplayS13RegAddress = 65827,
        ExternalDisplayS13DataType = 65828,
        ExternalDisplayS13DataUnits = 65829,
        ExternalDisplayS13DecimalPointPosition = 65830,
        ExternalDisplayS13AdjustFactor = 65831,
        ExternalDisplayS13RangeBarMaxValue = 65832,
        ExternalDisplayS13RangeBarMinValue = 65833,
        /// <summary>
        /// Будет установлен - Экран=7 Строка=2
        /// </summary>
        ExternalDisplayS14ParameterNameRu = 65834,
        ExternalDisplayS14ParameterNameEn = 65835,
        ExternalDisplayS14RegAddress = 65836,
        ExternalDisplayS14DataType = 65837,
        ExternalDisplayS14DataUnits = 65838,
        ExternalDisplayS14DecimalPointPosition = 65839,
        ExternalDisplayS14AdjustFactor = 65840,
        ExternalDisplayS14RangeBarMaxValue = 65841,
        ExternalDisplayS14RangeBarMinValue = 65842,
        /// <summary>
        /// Будет установлен - Экран=8 Строка=1
        /// </summary>
        ExternalDisplayS15ParameterNameRu = 65843,
        ExternalDisplayS15ParameterNameEn = 65844,
        ExternalDisplayS15RegAddress = 65845,
        ExternalDisplayS15DataType = 65846,
        ExternalDisplayS15DataUnits = 65847,
        ExternalDisplayS15DecimalPointPosition = 65848,
        ExternalDisplayS15AdjustFactor = 65849,
        ExternalDisplayS15RangeBarMaxValue = 65850,
        ExternalDisplayS15RangeBarMinValue = 65851,
        /// <summary>
        /// Будет установлен - Экран=8 Строка=2
        /// </summary>
        ExternalDisplayS16ParameterNameRu = 65852,
        ExternalDisplayS16ParameterNameEn = 65853,
        ExternalDisplayS16RegAddress = 65854,
        ExternalDisplayS16DataType = 65855,
        ExternalDisplayS16DataUnits = 65856,
        ExternalDisplayS16DecimalPointPosition = 65857,
        ExternalDisplayS16AdjustFactor = 65858,
        ExternalDisplayS16RangeBarMaxValue = 65859,
        ExternalDisplayS16RangeBarMinValue = 65860,
        /// <summary>
        /// Будет установлен - Экран=9 Строка=1
        /// </summary>
        ExternalDisplayS17ParameterNameRu = 65861,
        ExternalDisplayS17ParameterNameEn = 65862,
        ExternalDisplayS17RegAddress = 65863,
        ExternalDisplayS17DataType = 65864,
        ExternalDisplayS17DataUnits = 65865,
        ExternalDisplayS17DecimalPointPosition = 65866,
        ExternalDisplayS17AdjustFactor = 65867,
        ExternalDisplayS17RangeBarMaxValue = 65868,
        ExternalDisplayS17RangeBarMinValue = 65869,
        /// <summary>
        /// Будет установлен - Экран=9 Строка=2
        /// </summary>
        ExternalDisplayS18ParameterNameRu = 65870,
        ExternalDisplayS18ParameterNameEn = 65871,
        ExternalDisplayS18RegAddress = 65872,
        ExternalDisplayS18DataType = 65873,
        ExternalDisplayS18DataUnits = 65874,
        ExternalDisplayS18DecimalPointPosition = 65875,
        ExternalDisplayS18AdjustFactor = 65876,
        ExternalDisplayS18RangeBarMaxValue = 65877,
        ExternalDisplayS18RangeBarMinValue = 65878,
        /// <summary>
        /// Будет установлен - Экран=10 Строка=1
        /// </summary>
        ExternalDisplayS19ParameterNameRu = 65879,
        ExternalDisplayS19ParameterNameEn = 65880,
        ExternalDisplayS19RegAddress = 65881,
        ExternalDisplayS19DataType = 65882,
        ExternalDisplayS19DataUnits = 65883,
        ExternalDisplayS19DecimalPointPosition = 65884,
        ExternalDisplayS19AdjustFactor = 65885,
        ExternalDisplayS19RangeBarMaxValue = 65886,
        ExternalDisplayS19RangeBarMinValue = 65887,
        /// <summary>
        /// Будет установлен - Экран=10 Строка=2
        /// </summary>
        ExternalDisplayS20ParameterNameRu = 65888,
        ExternalDisplayS20ParameterNameEn = 65889,
        ExternalDisplayS20RegAddress = 65890,
        ExternalDisplayS20DataType = 65891,
        ExternalDisplayS20DataUnits = 65892,
        ExternalDisplayS20DecimalPointPosition = 65893,
        ExternalDisplayS20AdjustFactor = 65894,
        ExternalDisplayS20RangeBarMaxValue = 65895,
        ExternalDisplayS20RangeBarMinValue = 65896,
        /// <summary>
        /// Будет установлен - Экран=11 Строка=1
        /// </summary>
        ExternalDisplayS21ParameterNameRu = 65897,
        ExternalDisplayS21ParameterNameEn = 65898,
        ExternalDisplayS21RegAddress = 65899,
        ExternalDisplayS21DataType = 65900,
        ExternalDisplayS21DataUnits = 65901,
        ExternalDisplayS21DecimalPointPosition = 65902,
        ExternalDisplayS21AdjustFactor = 65903,
        ExternalDisplayS21RangeBarMaxValue = 65904,
        ExternalDisplayS21RangeBarMinValue = 65905,
        /// <summary>
        /// Будет установлен - Экран=11 Строка=2
        /// </summary>
        ExternalDisplayS22ParameterNameRu = 65906,
        ExternalDisplayS22ParameterNameEn = 65907,
        ExternalDisplayS22RegAddress = 65908,
        ExternalDisplayS22DataType = 65909,
        ExternalDisplayS22DataUnits = 65910,
        ExternalDisplayS22DecimalPointPosition = 65911,
        ExternalDisplayS22AdjustFactor = 65912,
        ExternalDisplayS22RangeBarMaxValue = 65913,
        ExternalDisplayS22RangeBarMinValue = 65914,
        /// <summary>
        /// Будет установлен - Экран=12 Строка=1
        /// </summary>
        ExternalDisplayS23ParameterNameRu = 65915,
        ExternalDisplayS23ParameterNameEn = 65916,
        ExternalDisplayS23RegAddress = 65917,
        ExternalDisplayS23DataType = 65918,
        ExternalDisplayS23DataUnits = 65919,
        ExternalDisplayS23DecimalPointPosition = 65920,
        ExternalDisplayS23AdjustFactor = 65921,
        ExternalDisplayS23RangeBarMaxValue = 65922,
        ExternalDisplayS23RangeBarMinValue = 65923,
        /// <summary>
        /// Будет установлен - Экран=12 Строка=2
        /// </summary>
        ExternalDisplayS24ParameterNameRu = 65924,
        ExternalDisplayS24ParameterNameEn = 65925,
        ExternalDisplayS24RegAddress = 65926,
        ExternalDisplayS24DataType = 65927,
        ExternalDisplayS24DataUnits = 65928,
        ExternalDisplayS24DecimalPointPosition = 65929,
        ExternalDisplayS24AdjustFactor = 65930,
        ExternalDisplayS24RangeBarMaxValue = 65931,
        ExternalDisplayS24RangeBarMinValue = 65932,
        /// <summary>
        /// Будет установлен - Экран=13 Строка=1
        /// </summary>
        ExternalDisplayS25ParameterNameRu = 65933,
        ExternalDisplayS25ParameterNameEn = 65934,
        ExternalDisplayS25RegAddress = 65935,
        ExternalDisplayS25DataType = 65936,
        ExternalDisplayS25DataUnits = 65937,
        ExternalDisplayS25DecimalPointPosition = 65938,
        ExternalDisplayS25AdjustFactor = 65939,
        ExternalDisplayS25RangeBarMaxValue = 65940,
        ExternalDisplayS25RangeBarMinValue = 65941,
        /// <summary>
        /// Будет установлен - Экран=13 Строка=2
        /// </summary>
        ExternalDisplayS26ParameterNameRu = 65942,
        ExternalDisplayS26ParameterNameEn = 65943,
        ExternalDisplayS26RegAddress = 65944,
        ExternalDisplayS26DataType = 65945,
        ExternalDisplayS26DataUnits = 65946,
        ExternalDisplayS26DecimalPointPosition = 65947,
        ExternalDisplayS26AdjustFactor = 65948,
        ExternalDisplayS26RangeBarMaxValue = 65949,
        ExternalDisplayS26RangeBarMinValue = 65950,
        /// <summary>
        /// Будет установлен - Экран=14 Строка=1
        /// </summary>
        ExternalDisplayS27ParameterNameRu = 65951,
        ExternalDisplayS27ParameterNameEn = 65952,
        ExternalDisplayS27RegAddress = 65953,
        ExternalDisplayS27DataType = 65954,
        ExternalDisplayS27DataUnits = 65955,
        ExternalDisplayS27DecimalPointPosition = 65956,
        ExternalDisplayS27AdjustFactor = 65957,
        ExternalDisplayS27RangeBarMaxValue = 65958,
        ExternalDisplayS27RangeBarMinValue = 65959,
        /// <summary>
        /// Будет установлен - Экран=14 Строка=2
        /// </summary>
        ExternalDisplayS28ParameterNameRu = 65960,
        ExternalDisplayS28ParameterNameEn = 65961,
        ExternalDisplayS28RegAddress = 65962,
        ExternalDisplayS28DataType = 65963,
        ExternalDisplayS28DataUnits = 65964,
        ExternalDisplayS28DecimalPointPosition = 65965,
        ExternalDisplayS28AdjustFactor = 65966,
        ExternalDisplayS28RangeBarMaxValue = 65967,
        ExternalDisplayS28RangeBarMinValue = 65968,
        /// <summary>
        /// Будет установлен - Экран=15 Строка=1
        /// </summary>
        ExternalDisplayS29ParameterNameRu = 65969,
        ExternalDisplayS29ParameterNameEn = 65970,
        ExternalDisplayS29RegAddress = 65971,
        ExternalDisplayS29DataType = 65972,
        ExternalDisplayS29DataUnits = 65973,
        ExternalDisplayS29DecimalPointPosition = 65974,
        ExternalDisplayS29AdjustFactor = 65975,
        ExternalDisplayS29RangeBarMaxValue = 65976,
        ExternalDisplayS29RangeBarMinValue = 65977,
        /// <summary>
        /// Будет установлен - Экран=15 Строка=2
        /// </summary>
        ExternalDisplayS30ParameterNameRu = 65978,
        ExternalDisplayS30ParameterNameEn = 65979,
        ExternalDisplayS30RegAddress = 65980,
        ExternalDisplayS30DataType = 65981,
        ExternalDisplayS30DataUnits = 65982,
        ExternalDisplayS30DecimalPointPosition = 65983,
        ExternalDisplayS30AdjustFactor = 65984,
        ExternalDisplayS30RangeBarMaxValue = 65985,
        ExternalDisplayS30RangeBarMinValue = 65986,
        /// <summary>
        /// Будет установлен - Экран=16 Строка=1
        /// </summary>
        ExternalDisplayS31ParameterNameRu = 65987,
        ExternalDisplayS31ParameterNameEn = 65988,
        ExternalDisplayS31RegAddress = 65989,
        ExternalDisplayS31DataType = 65990,
        ExternalDisplayS31DataUnits = 65991,
        ExternalDisplayS31DecimalPointPosition = 65992,
        ExternalDisplayS31AdjustFactor = 65993,
        ExternalDisplayS31RangeBarMaxValue = 65994,
        ExternalDisplayS31RangeBarMinValue = 65995,
        /// <summary>
        /// Будет установлен - Экран=16 Строка=2
        /// </summary>
        ExternalDisplayS32ParameterNameRu = 65996,
        ExternalDisplayS32ParameterNameEn = 65997,
        ExternalDisplayS32RegAddress = 65998,
        ExternalDisplayS32DataType = 65999,
        /// <summary>
        /// From slot S32 onward the codes pass 65999, so the remaining members carry values above
        /// 65535. Such values need more than 16 bits.
        /// </summary>
        ExternalDisplayS32DataUnits = 66000,
        ExternalDisplayS32DecimalPointPosition = 66001,
        ExternalDisplayS32AdjustFactor = 66002,
        ExternalDisplayS32RangeBarMaxValue = 66003,
        ExternalDisplayS32RangeBarMinValue = 66004,
        /// <summary>
        /// Будет установлен - Экран=17 Строка=1
        /// </summary>
        ExternalDisplayS33ParameterNameRu = 66005,
        ExternalDisplayS33ParameterNameEn = 66006,
        ExternalDisplayS33RegAddress = 66007,
        ExternalDisplayS33DataType = 66008,
        ExternalDisplayS33DataUnits = 66009,
        ExternalDisplayS33DecimalPointPosition = 66010,
        ExternalDisplayS33AdjustFactor = 66011,
        ExternalDisplayS33RangeBarMaxValue = 66012,
        ExternalDisplayS33RangeBarMinValue = 66013,
        /// <summary>
        /// Будет установлен - Экран=17 Строка=2
        /// </summary>
        ExternalDisplayS34ParameterNameRu = 66014,
        ExternalDisplayS34ParameterNameEn = 66015,
        ExternalDisplayS34RegAddress = 66016,
        ExternalDisplayS34DataType = 66017,
        ExternalDisplayS34DataUnits = 66018,
        ExternalDisplayS34DecimalPointPosition = 66019,
        ExternalDisplayS34AdjustFactor = 66020,
        ExternalDisplayS34RangeBarMaxValue = 66021,
        ExternalDisplayS34RangeBarMinValue = 66022,
        /// <summary>
        /// Будет установлен - Экран=18 Строка=1
        /// </summary>
        ExternalDisplayS35ParameterNameRu = 66023,
        ExternalDisplayS35ParameterNameEn = 66024,
        ExternalDisplayS35RegAddress = 66025,
        ExternalDisplayS35DataType = 66026,
        ExternalDisplayS35DataUnits = 66027,
        ExternalDisplayS35DecimalPointPosition = 66028,
        ExternalDisplayS35AdjustFactor = 66029,
        ExternalDisplayS35RangeBarMaxValue = 66030,
        ExternalDisplayS35RangeBarMinValue = 66031,
        /// <summary>
        /// Будет установлен - Экран=18 Строка=2
        /// </summary>
        ExternalDisplayS36ParameterNameRu = 66032,
        ExternalDisplayS36ParameterNameEn = 66033,
        ExternalDisplayS36RegAddress = 66034,
        ExternalDisplayS36DataType = 66035,
        ExternalDisplayS36DataUnits = 66036,
        ExternalDisplayS36DecimalPointPosition = 66037,
        ExternalDisplayS36AdjustFactor = 66038,
        ExternalDisplayS36RangeBarMaxValue = 66039,
        ExternalDisplayS36RangeBarMinValue = 66040,
        /// <summary>
        /// Будет установлен - Экран=19 Строка=1
        /// </summary>
        ExternalDisplayS37ParameterNameRu = 66041,
        ExternalDisplayS37ParameterNameEn = 66042,
        ExternalDisplayS37RegAddress = 66043,
        ExternalDisplayS37DataType = 66044,
        ExternalDisplayS37DataUnits = 66045,
        ExternalDisplayS37DecimalPointPosition = 66046,
        ExternalDisplayS37AdjustFactor = 66047,
        ExternalDisplayS37RangeBarMaxValue = 66048,
        ExternalDisplayS37RangeBarMinValue = 66049,
        /// <summary>
        /// Будет установлен - Экран=19 Строка=2
        /// </summary>
        ExternalDisplayS38ParameterNameRu = 66050,
        ExternalDisplayS38ParameterNameEn = 66051,
        ExternalDisplayS38RegAddress = 66052,
        ExternalDisplayS38DataType = 66053,
        ExternalDisplayS38DataUnits = 66054,
        ExternalDisplayS38DecimalPointPosition = 66055,
        ExternalDisplayS38AdjustFactor = 66056,
        ExternalDisplayS38RangeBarMaxValue = 66057,
        ExternalDisplayS38RangeBarMinValue = 66058,
        /// <summary>
        /// Будет установлен - Экран=20 Строка=1
        /// </summary>
        ExternalDisplayS39ParameterNameRu = 66059,
        ExternalDisplayS39ParameterNameEn = 66060,
        ExternalDisplayS39RegAddress = 66061,
        ExternalDisplayS39DataType = 66062,
        ExternalDisplayS39DataUnits = 66063,
        ExternalDisplayS39DecimalPointPosition = 66064,
        ExternalDisplayS39AdjustFactor = 66065,
        ExternalDisplayS39RangeBarMaxValue = 66066,
        ExternalDisplayS39RangeBarMinValue = 66067,
        /// <summary>
        /// Будет установлен - Экран=20 Строка=2
        /// </summary>
        ExternalDisplayS40ParameterNameRu = 66068,
        ExternalDisplayS40ParameterNameEn = 66069,
        ExternalDisplayS40RegAddress = 66070,
        ExternalDisplayS40DataType = 66071,
        ExternalDisplayS40DataUnits = 66072,
        ExternalDisplayS40DecimalPointPosition = 66073,
        ExternalDisplayS40AdjustFactor = 66074,
        ExternalDisplayS40RangeBarMaxValue = 66075,
        ExternalDisplayS40RangeBarMinValue = 66076,
        /// <summary>
        /// Будет установлен - Экран=21, Строка=1
        /// </summary>
        ExternalDisplayS41ParameterNameRu = 66077,
        ExternalDisplayS41ParameterNameEn = 66078,
        ExternalDisplayS41RegAddress = 66079,
        ExternalDisplayS41DataType = 66080,
        ExternalDisplayS41DataUnits = 66081,
        ExternalDisplayS41DecimalPointPosition = 66082,
        ExternalDisplayS41AdjustFactor = 66083,
        ExternalDisplayS41RangeBarMaxValue = 66084,
        ExternalDisplayS41RangeBarMinValue = 66085,
        /// <summary>
        /// Будет установлен - Screen=21 Строка=2
        /// </summary>
        ExternalDisplayS42ParameterNameRu = 66086,
        ExternalDisplayS42ParameterNameEn = 66087,
        ExternalDisplayS42RegAddress = 66088,
        ExternalDisplayS42DataType = 66089,
        ExternalDisplayS42DataUnits = 66090,
        ExternalDisplayS42DecimalPointPosition = 66091,
        ExternalDisplayS42AdjustFactor = 66092,
        ExternalDisplayS42RangeBarMaxValue = 66093,
        ExternalDisplayS42RangeBarMinValue = 66094,
        /// <summary>
        /// Будет установлен - Screen=22 Строка=1
        /// </summary>
        ExternalDisplayS43ParameterNameRu = 66095,
        ExternalDisplayS43ParameterNameEn = 66096,
        ExternalDisplayS43RegAddress = 66097,
        ExternalDisplayS43DataType = 66098,
        ExternalDisplayS43DataUnits = 66099,
        ExternalDisplayS43DecimalPointPosition = 66100,
        ExternalDisplayS43AdjustFactor = 66101,
        ExternalDisplayS43RangeBarMaxValue = 66102,
        ExternalDisplayS43RangeBarMinValue = 66103,
        /// <summary>
        /// Будет установлен - Screen=22 Строка=2
        /// </summary>
        ExternalDisplayS44ParameterNameRu = 66104,
        ExternalDisplayS44ParameterNameEn = 66105,
        ExternalDisplayS44RegAddress = 66106,
        ExternalDisplayS44DataType = 66107,
        ExternalDisplayS44DataUnits = 66108,
        ExternalDisplayS44DecimalPointPosition = 66109,
        ExternalDisplayS44AdjustFactor = 66110,
        ExternalDisplayS44RangeBarMaxValue = 66111,
        ExternalDisplayS44RangeBarMinValue = 66112,
        /// <summary>
        /// Будет установлен - Screen=23 Строка=1
        /// </summary>
        ExternalDisplayS45ParameterNameRu = 66113,
        ExternalDisplayS45ParameterNameEn = 66114,
        ExternalDisplayS45RegAddress = 66115,
        ExternalDisplayS45DataType = 66116,
        ExternalDisplayS45DataUnits = 66117,
        ExternalDisplayS45DecimalPointPosition = 66118,
        ExternalDisplayS45AdjustFactor = 66119,
        ExternalDisplayS45RangeBarMaxValue = 66120,
        ExternalDisplayS45RangeBarMinValue = 66121,
        /// <summary>
        /// Будет установлен - Screen=23 Строка=2
        /// </summary>
        ExternalDisplayS46ParameterNameRu = 66122,
        ExternalDisplayS46ParameterNameEn = 66123,
        ExternalDisplayS46RegAddress = 66124,
        ExternalDisplayS46DataType = 66125,
        ExternalDisplayS46DataUnits = 66126,
        ExternalDisplayS46DecimalPointPosition = 66127,
        ExternalDisplayS46AdjustFactor = 66128,
        ExternalDisplayS46RangeBarMaxValue = 66129,
        ExternalDisplayS46RangeBarMinValue = 66130,
        /// <summary>
        /// Будет установлен - Screen=24 Строка=1
        /// </summary>
        ExternalDisplayS47ParameterNameRu = 66131,
        ExternalDisplayS47ParameterNameEn = 66132,
        ExternalDisplayS47RegAddress = 66133,
        ExternalDisplayS47DataType = 66134,
        ExternalDisplayS47DataUnits = 66135,
        ExternalDisplayS47DecimalPointPosition = 66136,
        ExternalDisplayS47AdjustFactor = 66137,
        ExternalDisplayS47RangeBarMaxValue = 66138,
        ExternalDisplayS47RangeBarMinValue = 66139,
        /// <summary>
        /// Будет установлен - Screen=24 Строка=2
        /// </summary>
        ExternalDisplayS48ParameterNameRu = 66140,
        ExternalDisplayS48ParameterNameEn = 66141,
        ExternalDisplayS48RegAddress = 66142,
        ExternalDisplayS48DataType = 66143,
        ExternalDisplayS48DataUnits = 66144,
        ExternalDisplayS48DecimalPointPosition = 66145,
        ExternalDisplayS48AdjustFactor = 66146,
        ExternalDisplayS48RangeBarMaxValue = 66147,
        ExternalDisplayS48RangeBarMinValue = 66148,
        /// <summary>
        /// Будет установлен - Screen=25 Строка=1
        /// </summary>
        ExternalDisplayS49ParameterNameRu = 66149,
        ExternalDisplayS49ParameterNameEn = 66150,
        ExternalDisplayS49RegAddress = 66151,
        ExternalDisplayS49DataType = 66152,
        ExternalDisplayS49DataUnits = 66153,
        ExternalDisplayS49DecimalPointPosition = 66154,
        ExternalDisplayS49AdjustFactor = 66155,
        ExternalDisplayS49RangeBarMaxValue = 66156,
        ExternalDisplayS49RangeBarMinValue = 66157,
        /// <summary>
        /// Будет установлен - Screen=25 Строка=2
        /// </summary>
        ExternalDisplayS50ParameterNameRu = 66158,
        ExternalDisplayS50ParameterNameEn = 66159,
        ExternalDisplayS50RegAddress = 66160,
        ExternalDisplayS50DataType = 66161,
        ExternalDisplayS50DataUnits = 66162,
        ExternalDisplayS50DecimalPointPosition = 66163,
        ExternalDisplayS50AdjustFactor = 66164,
        ExternalDisplayS50RangeBarMaxValue = 66165,
        ExternalDisplayS50RangeBarMinValue = 66166,
        /// <summary>
        /// Будет установлен - Экран=26 Строка=1
        /// </summary>
        ExternalDisplayS51ParameterNameRu = 66167,
        ExternalDisplayS51ParameterNameEn = 66168,
        ExternalDisplayS51RegAddress = 66169,
        ExternalDisplayS51DataType = 66170,
        ExternalDisplayS51DataUnits = 66171,
        ExternalDisplayS51DecimalPointPosition = 66172,
        ExternalDisplayS51AdjustFactor = 66173,
        ExternalDisplayS51RangeBarMaxValue = 66174,
        ExternalDisplayS51RangeBarMinValue = 66175,
        /// <summary>
        /// Будет установлен - Screen=26 Строка=2
        /// </summary>
        ExternalDisplayS52ParameterNameRu = 66176,
        ExternalDisplayS52ParameterNameEn = 66177,
        ExternalDisplayS52RegAddress = 66178,
        ExternalDisplayS52DataType = 66179,
        ExternalDisplayS52DataUnits = 66180,
        ExternalDisplayS52DecimalPointPosition = 66181,
        ExternalDisplayS52AdjustFactor = 66182,
        ExternalDisplayS52RangeBarMaxValue = 66183,
        ExternalDisplayS52RangeBarMinValue = 66184,
        /// <summary>
        /// Будет установлен - Screen=27 Строка=1
        /// </summary>
        ExternalDisplayS53ParameterNameRu = 66185,
        ExternalDisplayS53ParameterNameEn = 66186,
        ExternalDisplayS53RegAddress = 66187,
        ExternalDisplayS53DataType = 66188,
        ExternalDisplayS53DataUnits = 66189,
        ExternalDisplayS53DecimalPointPosition = 66190,
        ExternalDisplayS53AdjustFactor = 66191,
        ExternalDisplayS53RangeBarMaxValue = 66192,
        ExternalDisplayS53RangeBarMinValue = 66193,
        /// <summary>
        /// Будет установлен - Screen=27 Строка=2
        /// </summary>
        ExternalDisplayS54ParameterNameRu = 66194,
        ExternalDisplayS54ParameterNameEn = 66195,
        ExternalDisplayS54RegAddress = 66196,
        ExternalDisplayS54DataType = 66197,
        ExternalDisplayS54DataUnits = 66198,
        ExternalDisplayS54DecimalPointPosition = 66199,
        ExternalDisplayS54AdjustFactor = 66200,
        ExternalDisplayS54RangeBarMaxValue = 66201,
        ExternalDisplayS54RangeBarMinValue = 66202,
        /// <summary>
        /// Будет установлен - Screen=28 Строка=1
        /// </summary>
        ExternalDisplayS55ParameterNameRu = 66203,
        ExternalDisplayS55ParameterNameEn = 66204,
        ExternalDisplayS55RegAddress = 66205,
        ExternalDisplayS55DataType = 66206,
        ExternalDisplayS55DataUnits = 66207,
        ExternalDisplayS55DecimalPointPosition = 66208,
        ExternalDisplayS55AdjustFactor = 66209,
        ExternalDisplayS55RangeBarMaxValue = 66210,
        ExternalDisplayS55RangeBarMinValue = 66211,
        /// <summary>
        /// Будет установлен - Screen=28 Строка=2
        /// </summary>
        ExternalDisplayS56ParameterNameRu = 66212,
        ExternalDisplayS56ParameterNameEn = 66213,
        ExternalDisplayS56RegAddress = 66214,
        ExternalDisplayS56DataType = 66215,
        ExternalDisplayS56DataUnits = 66216,
        ExternalDisplayS56DecimalPointPosition = 66217,
        ExternalDisplayS56AdjustFactor = 66218,
        ExternalDisplayS56RangeBarMaxValue = 66219,
        ExternalDisplayS56RangeBarMinValue = 66220,
        /// <summary>
        /// Будет установлен - Screen=29 Строка=1
        /// </summary>
        ExternalDisplayS57ParameterNameRu = 66221,
        ExternalDisplayS57ParameterNameEn = 66222,
        ExternalDisplayS57RegAddress = 66223,
        ExternalDisplayS57DataType = 66224,
        ExternalDisplayS57DataUnits = 66225,
        ExternalDisplayS57DecimalPointPosition = 66226,
        ExternalDisplayS57AdjustFactor = 66227,
        ExternalDisplayS57RangeBarMaxValue = 66228,
        ExternalDisplayS57RangeBarMinValue = 66229,
        /// <summary>
        /// Будет установлен - Screen=29 Строка=2
        /// </summary>
        ExternalDisplayS58ParameterNameRu = 66230,
        ExternalDisplayS58ParameterNameEn = 66231,
        ExternalDisplayS58RegAddress = 66232,
        ExternalDisplayS58DataType = 66233,
        ExternalDisplayS58DataUnits = 66234,
        ExternalDisplayS58DecimalPointPosition = 66235,
        ExternalDisplayS58AdjustFactor = 66236,
        ExternalDisplayS58RangeBarMaxValue = 66237,
        ExternalDisplayS58RangeBarMinValue = 66238,
        /// <summary>
        /// Будет установлен - Screen=30 Строка=1
        /// </summary>
        ExternalDisplayS59ParameterNameRu = 66239,
        ExternalDisplayS59ParameterNameEn = 66240,
        ExternalDisplayS59RegAddress = 66241,
        ExternalDisplayS59DataType = 66242,
        ExternalDisplayS59DataUnits = 66243,
        ExternalDisplayS59DecimalPointPosition = 66244,
        ExternalDisplayS59AdjustFactor = 66245,
        ExternalDisplayS59RangeBarMaxValue = 66246,
        ExternalDisplayS59RangeBarMinValue = 66247,
        /// <summary>
        /// Will be set - Screen=30, Line=2
        /// </summary>
        ExternalDisplayS60ParameterNameRu = 66248,
        ExternalDisplayS60ParameterNameEn = 66249,
        ExternalDisplayS60RegAddress = 66250,
        ExternalDisplayS60DataType = 66251,
        ExternalDisplayS60DataUnits = 66252,
        ExternalDisplayS60DecimalPointPosition = 66253,
        ExternalDisplayS60AdjustFactor = 66254,
        ExternalDisplayS60RangeBarMaxValue = 66255,
        ExternalDisplayS60RangeBarMinValue = 66256,
        /// <summary>
        /// Will be set - Screen=31, Line=1
        /// </summary>
        ExternalDisplayS61ParameterNameRu = 66257,
        ExternalDisplayS61ParameterNameEn = 66258,
        ExternalDisplayS61RegAddress = 66259,
        ExternalDisplayS61DataType = 66260,
        ExternalDisplayS61DataUnits = 66261,
        ExternalDisplayS61DecimalPointPosition = 66262,
        ExternalDisplayS61AdjustFactor = 66263,
        ExternalDisplayS61RangeBarMaxValue = 66264,
        ExternalDisplayS61RangeBarMinValue = 66265,
        /// <summary>
        /// Will be set - Screen=31 Line=2
        /// </summary>
        ExternalDisplayS62ParameterNameRu = 66266,
        ExternalDisplayS62ParameterNameEn = 66267,
        ExternalDisplayS62RegAddress = 66268,
        ExternalDisplayS62DataType = 66269,
        ExternalDisplayS62DataUnits = 66270,
        ExternalDisplayS62DecimalPointPosition = 66271,
        ExternalDisplayS62AdjustFactor = 66272,
        ExternalDisplayS62RangeBarMaxValue = 66273,
        ExternalDisplayS62RangeBarMinValue = 66274,
        /// <summary>
        /// Will be set - Screen=32 Line=1
        /// </summary>
        ExternalDisplayS63ParameterNameRu = 66275,
        ExternalDisplayS63ParameterNameEn = 66276,
        ExternalDisplayS63RegAddress = 66277,
        ExternalDisplayS63DataType = 66278,
        ExternalDisplayS63DataUnits = 66279,
        ExternalDisplayS63DecimalPointPosition = 66280,
        ExternalDisplayS63AdjustFactor = 66281,
        ExternalDisplayS63RangeBarMaxValue = 66282,
        ExternalDisplayS63RangeBarMinValue = 66283,
        /// <summary>
        /// Will be set - Screen=32 Line=2
        /// </summary>
        ExternalDisplayS64ParameterNameRu = 66284,
        ExternalDisplayS64ParameterNameEn = 66285,
        ExternalDisplayS64RegAddress = 66286,
        ExternalDisplayS64DataType = 66287,
        ExternalDisplayS64DataUnits = 66288,
        ExternalDisplayS64DecimalPointPosition = 66289,
        ExternalDisplayS64AdjustFactor = 66290,
        ExternalDisplayS64RangeBarMaxValue = 66291,
        /// <summary>
        /// This is the last code of slot S64, 65717 + 9·64 − 1 = 66292. A new slot S65 would start
        /// at 66293.
        /// </summary>
        ExternalDisplayS64RangeBarMinValue = 66292,
        #endregion

        #region Codes the device settings module (003) reads
        /// <summary>
        /// Registers of the settings tabs and dialogs, numbered from 100001 so they stay clear of the
        /// slot ranges above.
        /// </summary>
        AI_Sensor1_Calibr_Gain = 100001,
        AI_Sensor1_Calibr_Offset = 100002,
        AI_Sensor1_Hart_Address = 100003,
        AI_Sensor1_Level_End = 100004,
        AI_Sensor1_Level_Start = 100005,
        AI_Sensor2_Calibr_Gain = 100006,
        AI_Sensor2_Calibr_Offset = 100007,
        AI_Sensor2_Hart1_Address = 100008,
        AI_Sensor2_Hart2_Address = 100009,
        AI_Sensor2_Hart3_Address = 100010,
        AI_Sensor2_Hart_Address = 100011,
        AI_Sensor2_Level_End = 100012,
        AI_Sensor2_Level_Start = 100013,
        AI_Sensor2_Select = 100014,
        AI_Sensor2_Unit = 100015,
        AI_Sensor3_Hart_Address = 100016,
        AI_Sensor_Select = 100017,
        AI_Sensor_Unit = 100018,
        AParameter0 = 100019,
        AParameter1 = 100020,
        AParameter2 = 100021,
        AParameter3 = 100022,
        AParameter4 = 100023,
        AParameter5 = 100024,
        ActiveMethods = 100025,
        AdaptFltr0 = 100026,
        AdaptFltr1 = 100027,
        AdaptFltr2 = 100028,
        AdaptiveFilter3ParameterOfTemperature = 100029,
        AdaptiveFilterParameter1OfTemperature = 100030,
        AdaptiveFilterParameter2OfTemperature = 100031,
        AddressingMode = 100032,
        ArchiveCustomInterval = 100033,
        BParameter0 = 100034,
        BParameter1 = 100035,
        BParameter2 = 100036,
        BParameter3 = 100037,
        BParameter4 = 100038,
        BParameter5 = 100039,
        CF_0_M_CALCULATION = 100040,
        CF_10_Fraction = 100041,
        CF_11_Fraction = 100042,
        CF_12_Fraction = 100043,
        CF_13_Fraction = 100044,
        CF_14_Fraction = 100045,
        CF_15_Fraction = 100046,
        CF_16_Fraction = 100047,
        CF_17_Fraction = 100048,
        CF_18_Fraction = 100049,
        CF_19_Fraction = 100050,
        CF_1_M_CALCULATION = 100051,
        CF_20_Fraction = 100052,
        CF_21_Fraction = 100053,
        CF_22_Fraction = 100054,
        CF_23_Fraction = 100055,
        CF_24_Fraction = 100056,
        CF_25_Fraction = 100057,
        CF_26_Fraction = 100058,
        CF_27_Fraction = 100059,
        CF_28_DensityZero = 100060,
        CF_29_CalorificConst = 100061,
        CF_2_Density = 100062,
        CF_30_DensityConst = 100063,
        CF_31_ViscosityConst = 100064,
        CF_32_FixedT = 100065,
        CF_33_FixedP = 100066,
        CF_34_AmbientP = 100067,
        CF_35_SourceT = 100068,
        CF_36_SourceP = 100069,
        CF_3_Compressibility = 100070,
        CF_44_Molarmass = 100071,
        CF_45_Kappa = 100072,
        CF_4_Fraction = 100073,
        CF_5_Fraction = 100074,
        CF_6_Fraction = 100075,
        CF_7_Fraction = 100076,
        CF_8_Fraction = 100077,
        CF_9_Fraction = 100078,
        CalibrationParameterSet = 100079,
        Calorific = 100080,
        CheatRegisters7091 = 100081,
        CheatRegisters7092 = 100082,
        CheatRegisters7093 = 100083,
        CheatRegisters7094 = 100084,
        CheatRegisters7095 = 100085,
        CheatRegisters7096 = 100086,
        CheatRegisters7097 = 100087,
        CheatRegisters7098 = 100088,
        CheatRegisters7099 = 100089,
        CheatRegisters7100 = 100090,
        CheatRegisters7101 = 100091,
        CheatRegisters7102 = 100092,
        CheatRegisters7103 = 100093,
        CheatRegisters7104 = 100094,
        CheatRegisters7105 = 100095,
        CheatRegisters7106 = 100096,
        CheatRegisters7107 = 100097,
        CheatRegisters7108 = 100098,
        CheatRegisters7109 = 100099,
        CheatRegisters7110 = 100100,
        CheatRegistersPass = 100101,
        ClearingFlags = 100102,
        CutOffZero = 100103,
        DensUserShift = 100104,
        DensitySurroundings = 100109,
        DensityZero = 100110,
        DevAssemblyNumber_4_20mA_0 = 100111,
        DevAssemblyNumber_RS485_0 = 100112,
        DevGain_4_20mA_0 = 100113,
        DevGain_RS485_0 = 100114,
        DevHwVersion_4_20mA_0 = 100115,
        DevHwVersion_RS485_0 = 100116,
        DevId_4_20mA_0 = 100117,
        DevId_RS485_0 = 100118,
        DevManufactureId_4_20mA_0 = 100119,
        DevManufactureId_RS485_0 = 100120,
        DevOffset_4_20mA_0 = 100121,
        DevOffset_RS485_0 = 100122,
        DevOutputDinamic_4_20mA_0 = 100123,
        DevOutputDinamic_RS485_0 = 100124,
        DevPollingAddres_4_20mA_0 = 100125,
        DevPollingAddres_RS485_0 = 100126,
        DevSwVersion_4_20mA_0 = 100127,
        DevSwVersion_RS485_0 = 100128,
        DevType_4_20mA_0 = 100129,
        DevType_RS485_0 = 100130,
        DevVersion_4_20mA_0 = 100131,
        DevVersion_RS485_0 = 100132,
        Distance = 100133,
        DrivingSignalGenerationMode = 100134,
        DstTimeMarksEnable = 100135,
        DstTimeMarksSummer = 100136,
        DstTimeMarksWinter = 100137,
        ExcitationCoilResistor = 100138,
        ExtQZeroUsr_SI = 100139,
        FftAccuracyMode = 100140,
        FilterFrequencyAndPhaseMedian = 100141,
        FirstPolynomialParameter0 = 100142,
        FirstPolynomialParameter0KPK = 100143,
        FirstPolynomialParameter1 = 100144,
        FirstPolynomialParameter1KPK = 100145,
        FirstPolynomialParameter2 = 100146,
        FirstPolynomialParameter2KPK = 100147,
        Fiz0 = 100148,
        Fiz1 = 100149,
        Fiz2 = 100150,
        FrqMaxControl0 = 100151,
        FrqMaxControl1 = 100152,
        FrqMaxControlDiff = 100153,
        FrqMinControl0 = 100154,
        FrqMinControl1 = 100155,
        GPS_USE = 100156,
        GasCompressibility = 100157,
        GasMolarMass = 100158,
        Gateway = 100159,
        GeometricExpansionAtmosphericPressure = 100160,
        GeometricExpansionCompExpansionCorrectionCoef = 100161,
        GeometricExpansionPressureConst = 100162,
        GeometricExpansionPressureSource = 100163,
        GeometricExpansionTemperatureConst = 100164,
        GeometricExpansionTemperatureSource = 100165,
        GeometricExpansionThermalExpCorrCoef = 100166,
        GpsTimeCorrectionMode = 100167,
        GpsTimeZone = 100168,
        Higrd1 = 100169,
        Higrd2 = 100170,
        Humidity = 100171,
        HumidityP = 100172,
        HumidityT = 100173,
        HumidityType = 100174,
        IrDaBaudrate = 100175,
        K = 100176,
        KFactor = 100177,
        KPrakDensity0 = 100178,
        KPrakDensity1 = 100179,
        KPrakDensity2 = 100180,
        KPrakDensityA = 100181,
        KPrakDensityAP1 = 100182,
        KPrakDensityAP2 = 100183,
        KPrakDensityAP3 = 100184,
        KPrakDensityB = 100185,
        KPrakDensityBP1 = 100186,
        KPrakDensityBP2 = 100187,
        KPrakDensityBP3 = 100188,
        KPrakDensityCP1 = 100189,
        KPrakDensityCP2 = 100190,
        KPrakDensityCP3 = 100191,
        KPrakDensityDP1 = 100192,
        KPrakDensityDP2 = 100193,
        KPrakDensityDP3 = 100194,
        KPrakDensityUser = 100195,
        KPrakUser = 100196,
        KPrakUserM1 = 100197,
        KPrakUserM2 = 100198,
        KPrakUserM3 = 100199,
        LcdBrightness = 100200,
        LcdLanguage = 100201,
        LcdScreenActivityTime = 100202,
        LcdScreenRotationInterval = 100203,
        LicenseSolver = 100204,
        LinearCalibrationParameter = 100205,
        MACAddressPart0 = 100206,
        MACAddressPart1 = 100207,
        MACAddressPart2 = 100208,
        MassFlowRateHead1 = 100210,
        MassFlowRateHead2 = 100211,
        MassFlowRateHead3 = 100212,
        MassFlowRateTail1 = 100213,
        MassFlowRateTail2 = 100214,
        MassFlowRateTail3 = 100215,
        MethodMask = 100217,
        ModelPhaseShift = 100218,
        Mρn1 = 100221,
        NetMask = 100222,
        OperativeMode = 100223,
        Out1_DutyFreq = 100224,
        Out1_F_Freq = 100225,
        Out1_K_Ratio = 100226,
        Out1_Mode = 100227,
        Out1_P_Config = 100228,
        Out2_DutyFreq = 100229,
        Out2_F_Freq = 100230,
        Out2_K_Ratio = 100231,
        Out2_Mode = 100232,
        Out2_P_Config = 100233,
        PRESSURE_CALC = 100234,
        PRM_DYN_GW = 100235,
        PRM_DYN_IP = 100236,
        PRM_DYN_MASK = 100237,
        PRM_LCD_2ND_LINE1_CODE = 100238,
        PRM_LCD_2ND_LINE1_PARAM_ADR = 100239,
        PRM_LCD_2ND_LINE1_TYPE = 100240,
        PRM_LCD_2ND_LINE2_CODE = 100241,
        PRM_LCD_2ND_LINE2_PARAM_ADR = 100242,
        PRM_LCD_2ND_LINE2_TYPE = 100243,
        PRM_LCD_3RD_LINE1_CODE = 100244,
        PRM_LCD_3RD_LINE1_PARAM_ADR = 100245,
        PRM_LCD_3RD_LINE1_TYPE = 100246,
        PRM_LCD_3RD_LINE2_CODE = 100247,
        PRM_LCD_3RD_LINE2_PARAM_ADR = 100248,
        PRM_LCD_3RD_LINE2_TYPE = 100249,
        PRM_LCD_LINE1_CODE = 100250,
        PRM_LCD_LINE1_PARAM_ADR = 100251,
        PRM_LCD_LINE1_TYPE = 100252,
        PRM_LCD_LINE2_CODE = 100253,
        PRM_LCD_LINE2_PARAM_ADR = 100254,
        PRM_LCD_LINE2_TYPE = 100255,
        Parameter1 = 100256,
        Parameter2 = 100257,
        Parameter3 = 100258,
        ParameterAdaptiveFilter0 = 100259,
        ParameterAdaptiveFilter1 = 100260,
        ParameterAdaptiveFilter2 = 100261,
        ParameterAdaptiveFilter2_0 = 100262,
        ParameterAdaptiveFilter2_1 = 100263,
        ParameterAdaptiveFilter2_2 = 100264,
        ParameterAdaptiveFilter2__0 = 100265,
        ParameterAdaptiveFilter2__1 = 100266,
        ParameterAdaptiveFilter2__2 = 100267,
        ParameterAdaptiveFilter3_0 = 100268,
        ParameterAdaptiveFilter3_1 = 100269,
        ParameterAdaptiveFilter3_2 = 100270,
        ParameterAdaptiveFilter4_0 = 100271,
        ParameterAdaptiveFilter4_1 = 100272,
        ParameterAdaptiveFilter4_2 = 100273,
        ParameterCalculatingFlowRate0 = 100274,
        ParameterCalculatingFlowRate1 = 100275,
        ParameterCalculatingFlowRate2 = 100276,
        ParameterCompensationMassFlowOfTemperature1 = 100277,
        ParameterCompensationMassFlowOfTemperature2 = 100278,
        ParameterCompensationMassFlowOfTemperature3 = 100279,
        ParameterCompensationMassFlowOfTemperatureK1 = 100280,
        ParameterCompensationMassFlowOfTemperatureK2 = 100281,
        ParameterCompensationMassFlowOfTemperatureK3 = 100282,
        ParameterCorrectConversionCoeffs = 100283,
        ParameterCorrectDensityShift = 100284,
        ParameterForPressureDensity = 100285,
        ParameterForPressureDensityK20B = 100286,
        ParameterForPressureDensityK21A = 100287,
        ParameterForPressureDensityK21B = 100288,
        ParameterMassFlowCompensation1 = 100289,
        ParameterMassFlowCompensation2 = 100290,
        ParameterMassFlowCompensationK1 = 100291,
        ParameterMassFlowCompensationK2 = 100292,
        ParameterPressureCompensation0a = 100293,
        ParameterPressureCompensation0b = 100294,
        ParameterPressureCompensation1a = 100295,
        ParameterPressureCompensation1b = 100296,
        ParameterPressureCompensation2a = 100297,
        ParameterPressureCompensationOA0 = 100298,
        ParameterPressureCompensationOA1 = 100299,
        ParameterPressureCompensationOA2 = 100300,
        ParameterPressureCompensationOB0 = 100301,
        ParameterPressureCompensationOB1 = 100302,
        ParameterPressureCompensationOB2 = 100303,
        ParameterRangePermissible0 = 100304,
        ParameterRangePermissible1 = 100305,
        ParameterRangePermissible2 = 100306,
        ParameterRangePermissible2_0 = 100307,
        ParameterRangePermissible2_1 = 100308,
        ParameterRangePermissible2_2 = 100309,
        ParameterRangePermissible3 = 100310,
        ParameterRangePermissibleOpt0 = 100311,
        ParameterRangePermissibleOpt1 = 100312,
        ParameterResonanceFrequency0 = 100313,
        ParameterResonanceFrequency1 = 100314,
        ParameterResonanceFrequency2 = 100315,
        ParameterTemperatureAdaptiveFilter0 = 100316,
        ParameterTemperatureAdaptiveFilter1 = 100317,
        ParameterTemperatureAdaptiveFilter2 = 100318,
        ParameterTemperatureCompensation2B20 = 100319,
        ParameterTemperatureCompensation2B21 = 100320,
        ParameterTemperatureCompensation2B22 = 100321,
        ParameterTemperatureCompensation2B23 = 100322,
        ParameterTemperatureCompensation2B24 = 100323,
        ParameterTemperatureCompensation2B25 = 100324,
        ParameterTemperatureCompensation2C20 = 100325,
        ParameterTemperatureCompensation2C21 = 100326,
        ParameterTemperatureCompensation2C22 = 100327,
        ParameterTemperatureCompensation2O20 = 100328,
        ParameterTemperatureCompensation2O21 = 100329,
        ParameterTemperatureCompensation2O22 = 100330,
        ParameterTemperatureCompensation2O23 = 100331,
        ParameterTemperatureCompensation2O24 = 100332,
        ParameterTemperatureCompensation2O25 = 100333,
        PasswordGPS_OFF = 100334,
        PasswordSolver = 100335,
        PhaseShiftAmplitude = 100336,
        PhaseShiftPointBetweenPolynomials1and2 = 100337,
        PhaseShiftPointBetweenPolynomials1and2KPK = 100338,
        PhaseShiftPointBetweenPolynomials2and3 = 100339,
        PhaseShiftPointBetweenPolynomials2and3KPK = 100340,
        Q0Usr_SI = 100343,
        ReadonlyFeature = 100344,
        Reg_2C0_UserDate_Local = 100345,
        Reg_2D4_Totalnkrementer = 100346,
        Reg_2D5_Totalnkre_nKorr = 100347,
        Reg_2D6_TotalnkrementerFehlerkorrigiert = 100348,
        Reg_2D7_Totalnkre_nKorr_Fehlerkorrigiert = 100349,
        Reg_2D8_Totalnkrementer_Normbedingungen = 100350,
        Reg_2D9_Total_nkre_anler_Nbd = 100351,
        Reg_2DA_Totalnkrementer_Norm_Korr = 100352,
        Reg_2DB_Total_nkre_anler_Nbd_Korr = 100353,
        Reg_2DC_Massezhler = 100354,
        Reg_2DD_Massennepresuche = 100355,
        Reg_2DE_Massezhlerfreie = 100356,
        Reg_2DF_Massenlebnisse_Fehlerfreie = 100357,
        Reg_2E3_Totalnkrementer_OC_Konf_0 = 100358,
        Reg_2E4_Totalnkrementer_NC_Konf_0 = 100359,
        Reg_2E5_Massennkrementer_Konf_0 = 100360,
        Reg_2E6_Totalnkrementer_OC_Konf_1 = 100361,
        Reg_2E7_Totalnkrementer_NC_Konf_1 = 100362,
        Reg_2E8_Massennkrementer_Konf_1 = 100363,
        SYS_CONTROL = 100364,
        SecondPolynomialParameter0 = 100365,
        SecondPolynomialParameter0KPK = 100366,
        SecondPolynomialParameter1 = 100367,
        SecondPolynomialParameter1KPK = 100368,
        SecondPolynomialParameter2 = 100369,
        SecondPolynomialParameter2KPK = 100370,
        SettingsTransmitIp1 = 100371,
        SettingsTransmitIp2 = 100372,
        SettingsTransmitPortConfigurationProtocol1 = 100373,
        SettingsTransmitPortConfigurationProtocol2 = 100374,
        SettingsTransmitProtocol1 = 100375,
        SettingsTransmitProtocol2 = 100376,
        StaticIP = 100377,
        SurfaceADCClockFrequency = 100378,
        SurfaceInsideDiameter = 100379,
        SurfaceMaxCalculatedDistanceBetweenSensors = 100380,
        SurfaceMediumDensity = 100381,
        SurfaceMediumKinematicViscosity = 100382,
        SurfaceMediumSpeedMax = 100383,
        SurfaceMinCalculatedDistanceBetweenSensors = 100384,
        SurfaceNumberOfReflections = 100385,
        SurfaceRoughness = 100386,
        SurfaceSensorConstant = 100387,
        SurfaceSensorInstallationScheme = 100388,
        SurfaceSpeedOfSoundMax = 100389,
        SurfaceSpeedOfSoundMin = 100390,
        SurfaceTemperatureDependenceCoefficient = 100391,
        SurfaceUltrasoundSignalTransmissionTime = 100392,
        SurfaceVelocityOfTransverseWaves = 100393,
        SurfaceWallThickness = 100394,
        TargetAmplitudeOfVibrationOfMeasuringTubes = 100395,
        TempFit0 = 100396,
        TempFit1 = 100397,
        TempFit2 = 100398,
        TempUsrParamA1 = 100399,
        TempUsrParamA2 = 100400,
        TempUsrParamA3 = 100401,
        ThirdPolynomialParameter0 = 100404,
        ThirdPolynomialParameter0KPK = 100405,
        ThirdPolynomialParameter1 = 100406,
        ThirdPolynomialParameter1KPK = 100407,
        ThirdPolynomialParameter2 = 100408,
        ThirdPolynomialParameter2KPK = 100409,
        TimeBeforeCounterReset1 = 100410,
        TimeBeforeCounterReset2 = 100411,
        TimeBeforeCounterReset3 = 100412,
        TotalNegMass = 100413,
        TotalNegMassError = 100414,
        TotalPosMass = 100415,
        TotalPosMassError = 100416,
        TotalVolumetricFlowErrHead = 100417,
        TotalVolumetricFlowErrNCondHead = 100418,
        TotalVolumetricFlowErrNCondTail = 100419,
        TotalVolumetricFlowErrTail = 100420,
        TotalVolumetricFlowNCondHead = 100421,
        TotalVolumetricFlowNCondTail = 100422,
        TotalVolumetricFlowObHead = 100423,
        TotalVolumetricFlowObTail = 100424,
        UserZero = 100425,
        ValidityGPS = 100426,
        VelocityOfSound = 100427,
        VolumetricFloNc = 100436,
        VolumetricFloRateObHead = 100437,
        VolumetricFlow = 100438,
        VolumetricFlowRateHead1 = 100439,
        VolumetricFlowRateHead2 = 100440,
        VolumetricFlowRateHead3 = 100441,
        VolumetricFlowRateTail1 = 100442,
        VolumetricFlowRateTail2 = 100443,
        VolumetricFlowRateTail3 = 100444,
        Vos = 100445,
        VosCalc = 100446,
        ZFactorCalc = 100447,
        ZFactorNorm = 100448,
        ZigZag1 = 100449,
        ZigZag2 = 100450,
        ZigZagDens0 = 100451,
        ZigZagDens1 = 100452,
        ZigZagDens2 = 100453,
        ZigZagDensAmp0 = 100454,
        ZigZagDensAmp1 = 100455,
        ZigZagDensAmp2 = 100456,
        ZigZagSpeed = 100457,
        q0UserZero = 100458,
        q0ZeroCutOff = 100459,
        ΜY = 100460,
        #endregion

        #region Codes the readings modules (023, 024, 032, 033) read
        /// <summary>
        /// Numbered from 120001, clear of the ranges above. P0013 is the parameter that sets the
        /// device type; the rest are the counters, path values and scheme parameters they show.
        /// </summary>
        P0013 = 120001,
        AccumulatedMass = 120002,
        AccumulatedVolume = 120003,
        AgcDown = 120004,
        AgcUp = 120005,
        AgcWarningLimit = 120006,
        AvgSpeedOfGas = 120007,
        AvgSpeedOfSound = 120008,
        CraldThrPathVslocityCrldOrSnglVldocty = 120009,
        DIAG_FlowRate = 120010,
        DiffrntPrssrCnstrctn = 120011,
        DriveCoilCurrentMeasurePoint1 = 120012,
        ExtraCurrentValue = 120013,
        ExtraFrequency = 120014,
        ExtraHydrodynamicCoeff = 120015,
        ExtraMediumTemperature = 120016,
        ExtraWorkTimeNeg = 120017,
        ExtraWorkTimePos = 120018,
        FlowRateOfValumeFactual = 120019,
        FlowRateOfValumeNormal = 120020,
        GasOfSpeed = 120021,
        LeftSignalAzimuthMeasurePoint1 = 120022,
        LiveZeroMeasurePoint1 = 120023,
        M1DrivingCoilCurrent = 120024,
        M1FlowRateMass = 120025,
        M4AirTemperature = 120026,
        M4FlowRateVolumeActual = 120027,
        M4PressureValue = 120028,
        MEAS_PresAvgInt = 120029,
        MEAS_SndSpdAvgInt = 120030,
        MEAS_TempAvgInt = 120031,
        MEAS_VelosAvgInt = 120032,
        MEAS_VolFloInt = 120033,
        MassOilNettoPosMeasurePoint1 = 120034,
        MeasurementPointAbsolutePressure = 120035,
        MinPerformanceWarning = 120036,
        ModbusPerformance = 120037,
        OilFlowRateMeasurePoint1 = 120038,
        PipelineDiametr = 120039,
        PresLoss = 120040,
        PthSpdOfSound = 120041,
        RadToPeakFloGasEnrgyHet = 120042,
        RegisterMemoryMap_DataSizeMemm = 120043,
        RightSignalAzimuthMeasurePoint1 = 120044,
        SelectTheOilCalculator = 120045,
        SignalAmplificationCanal1 = 120046,
        SignalAmplificationCanal2 = 120047,
        SnglPathVslocityPropEnrgy = 120048,
        SnrDown = 120049,
        SnrUp = 120050,
        SnrWarningLimit = 120051,
        SoundOfSpeed = 120052,
        SwirlNumber = 120053,
        Temperature1 = 120054,
        TotalMassErrN = 120055,
        TotalMassErrP = 120056,
        TotalMassN = 120057,
        TotalMassP = 120058,
        TotalVolumeNcErrN = 120059,
        TotalVolumeNcErrP = 120060,
        TotalVolumeNcN = 120061,
        TotalVolumeNcP = 120062,
        TotalVolumeOcErrN = 120063,
        TotalVolumeOcErrP = 120064,
        TotalVolumeOcN = 120065,
        TotalVolumeOcP = 120066,
        TotalizerNetRateFlowErrN = 120067,
        TotalizerNetRateFlowErrP = 120068,
        TotalizerNetRateFlowN = 120069,
        TotalizerNetRateFlowP = 120070,
        TubeVibrationFrequencyMeasurePoint1 = 120071,
        VelocityRate = 120072,
        VelocityRateForward = 120073,
        VolumeRateForward = 120074,
        VolumeRateReverse = 120075,
        VolumeRateWithError = 120076,
        WhirlwindFrequency = 120077,
        #endregion

        #region Codes the calibration and diagnostics modules (011, 015, 025, 028, 035) read
        /// <summary>
        /// Numbered from 180001, clear of the ranges above. Продукт для расчёта приведённой
        /// плотности (0 - мазут, 1 - нефть).
        /// </summary>
        Product = 180001,
        /// <summary>
        /// Номер датчика, сигнал которого считывается через Waveform
        /// </summary>
        SelectPath = 180002,
        /// <summary>
        /// Отсчёты сигнала датчика, выбранного через SelectPath
        /// </summary>
        Waveform = 180003,
        /// <summary>
        /// The bench calibration (Modules.Calibration): the pitot calibration registers, the parts of a path's
        /// measured distance, the register read to keep the link busy, and the projection values
        /// the sound-speed calculator reads and writes for device type 1200.
        /// </summary>
        Pitot_Calibration_Actual_Temperature = 180004,
        Pitot_Calibration_Actual_GasFlowVelocity = 180005,
        Pitot_ProbeFactor = 180006,
        Pitot_Correction = 180007,
        Pitot_Calibration_PressureW = 180008,
        Pitot_Calibration_Apply = 180009,
        MeasuringDistanceXsolid = 180010,
        MeasuringDistanceWin = 180011,
        InstrumentReadingList = 180012,
        PROJ_PERP_AVG_VOL_REGISTER = 180013,
        PROJ_NUM_REGISTER = 180014,
        PROJ_WHEEL_STEP_REGISTER = 180015,
        PROJ_WHEEL_STEP_SUOG_REGISTER = 180016,
        PROJ_ANGLE_REGISTER = 180017,
        #endregion

        #region Codes the archives module (014) reads
        /// <summary>
        /// Archive registers of the meter families (pitot, ultrasonic, Coriolis), numbered from 130001,
        /// clear of the ranges above.
        /// </summary>
        AchivReg_R_AnalyzerIndex = 130001,
        AchivReg_R_AverPressure = 130002,
        AchivReg_R_AverTemperature = 130003,
        AchivReg_R_CounterState = 130004,
        AchivReg_R_CreatingDateTime = 130005,
        AchivReg_R_Density = 130006,
        AchivReg_R_Mass = 130007,
        AchivReg_R_MassErr = 130008,
        AchivReg_R_MeasurePeriod = 130009,
        AchivReg_R_NormVol = 130010,
        AchivReg_R_NormVolErr = 130011,
        AchivReg_R_RelNumber = 130012,
        AchivReg_R_RevMass = 130013,
        AchivReg_R_RevMassErr = 130014,
        AchivReg_R_RevNormVol = 130015,
        AchivReg_R_RevNormVolErr = 130016,
        AchivReg_R_RevVol = 130017,
        AchivReg_R_RevVolErr = 130018,
        AchivReg_R_StatusWord = 130019,
        AchivReg_R_Vol = 130020,
        AchivReg_R_VolErr = 130021,
        AchivReg_R_WaterContentAfter = 130022,
        AchivReg_R_WaterContentBefore = 130023,
        ArchiveCoriolisDate = 130024,
        ArchiveCoriolisDeviceIndex = 130025,
        ArchiveCoriolisMask = 130026,
        ArchiveCoriolisMass = 130027,
        ArchiveCoriolisMassIS = 130028,
        ArchiveCoriolisPressure = 130029,
        ArchiveCoriolisQovr = 130030,
        ArchiveCoriolisQst = 130031,
        ArchiveCoriolisQstStrich = 130032,
        ArchiveCoriolisQual = 130033,
        ArchiveCoriolisSequenceNumberRecord = 130034,
        ArchiveCoriolisStatus = 130035,
        ArchiveCoriolisTemperature = 130036,
        ArchiveCoriolisTime = 130037,
        ArchiveCoriolisgFlow = 130038,
        ArchiveCoriolisskr = 130039,
        DatIzm = 130040,
        Dif_Pressure = 130041,
        ErrMasNeg = 130042,
        ErrMasPos = 130043,
        ErrVolNeg = 130044,
        ErrVolPos = 130045,
        ErrVolveighNeg = 130046,
        ErrVolveighPos = 130047,
        IdPrb = 130048,
        Interval = 130049,
        MasNeg = 130050,
        MasPos = 130051,
        NumCanPrb = 130052,
        PlotnVoz = 130053,
        Q_n = 130054,
        Q_p = 130055,
        ResultOfObservation = 130056,
        STATUS = 130057,
        ShiftArchiveCurrentIndex = 130058,
        StartToRead = 130059,
        StopToRead = 130060,
        StopToReadCoriolis = 130061,
        StopToReadExtract = 130062,
        StsIzm32 = 130063,
        TempErz = 130064,
        TimIzm = 130065,
        TwoHourArchiveCurrentIndex = 130066,
        V_n = 130067,
        V_p = 130068,
        VogK = 130069,
        VolNegEr = 130070,
        VolNegNu = 130071,
        VolPosEr = 130072,
        VolPosNu = 130073,
        VosS = 130074,
        #endregion

        #region Codes the input/output and data modules (001, 013, 017, 018, 021, 022, 029, 034) read
        /// <summary>
        /// Numbered from 160001, clear of the ranges above: the measuring point and path set-up
        /// registers of the measuring points module (Modules.MeasuringPointsConfig), looked up with the point's or path's prefix.
        /// </summary>
        MeasurePointCutoffFlow = 160001,
        MeasurePointDiameter = 160002,
        MeasurePointValueRangeQMin = 160003,
        MeasurePointValueRangeQMax = 160004,
        PathLength = 160005,
        PathAngle = 160006,
        PathDelayCableSensorA = 160007,
        PathDelayCableSensorB = 160008,
        GO_ProfileOffsetCoefficientRayValue = 160009,
        GO_ShiftRay = 160010,
        #endregion

        #region Codes the reports module (030) reads
        /// <summary>
        /// Numbered from 170001, clear of the ranges above: the registers the report view models read
        /// that BusinessAccess names nowhere else.
        /// </summary>
        AddMeasparameter = 170001,
        CalibrationForwardDeviationPoint1 = 170002,
        CalibrationForwardDeviationPoint10 = 170003,
        CalibrationForwardDeviationPoint11 = 170004,
        CalibrationForwardDeviationPoint12 = 170005,
        CalibrationForwardDeviationPoint13 = 170006,
        CalibrationForwardDeviationPoint14 = 170007,
        CalibrationForwardDeviationPoint15 = 170008,
        CalibrationForwardDeviationPoint2 = 170009,
        CalibrationForwardDeviationPoint3 = 170010,
        CalibrationForwardDeviationPoint4 = 170011,
        CalibrationForwardDeviationPoint5 = 170012,
        CalibrationForwardDeviationPoint6 = 170013,
        CalibrationForwardDeviationPoint7 = 170014,
        CalibrationForwardDeviationPoint8 = 170015,
        CalibrationForwardDeviationPoint9 = 170016,
        CommonRuningRegime = 170017,
        CorrPressure = 170018,
        CorrTemperature = 170019,
        CorrectionAiOut1 = 170020,
        CurrentTime = 170021,
        Diameter = 170022,
        ForwardVolume = 170023,
        ForwardVolumeErr = 170024,
        ForwardVolumeTotal = 170025,
        HartConfig = 170026,
        HartPollingAddr = 170027,
        IdentificationTimeInCounter = 170028,
        Identification_DeviceSN = 170029,
        Identification_FirmWareCRC = 170030,
        Identification_MeterDate = 170031,
        Identification_MeterDateTime = 170032,
        LimitSnr = 170033,
        LimitVog = 170034,
        MaxABS = 170035,
        MinABS = 170036,
        ModbusAsciiConfig = 170037,
        Page1ConfigLine1 = 170038,
        Page1ConfigLine3 = 170039,
        Page2ConfigLine1 = 170040,
        Page2ConfigLine3 = 170041,
        ProcessParameters_PressurePelmelioSerial = 170042,
        QcalibrationForwardX1 = 170043,
        QcalibrationForwardX10 = 170044,
        QcalibrationForwardX11 = 170045,
        QcalibrationForwardX12 = 170046,
        QcalibrationForwardX13 = 170047,
        QcalibrationForwardX14 = 170048,
        QcalibrationForwardX15 = 170049,
        QcalibrationForwardX2 = 170050,
        QcalibrationForwardX3 = 170051,
        QcalibrationForwardX4 = 170052,
        QcalibrationForwardX5 = 170053,
        QcalibrationForwardX6 = 170054,
        QcalibrationForwardX7 = 170055,
        QcalibrationForwardX8 = 170056,
        QcalibrationForwardX9 = 170057,
        R0070DateTimeDevice = 170058,
        RS485Converter1ResponseDelay = 170059,
        ReverseVolumeErr = 170060,
        ReverseVolumeTotal = 170061,
        ReversedVolume = 170062,
        SignalModel_BreakDelay = 170063,
        SignalModel_BreakPeriods = 170064,
        SignalModel_Periods = 170065,
        SignalProcessingUnit_BasicPressureConnect1_1 = 170066,
        SignalProcessingUnit_BasicPressureConstant1_1 = 170067,
        SignalProcessingUnit_BasicPressureDevice1_1 = 170068,
        SignalProcessingUnit_ConnectPipeNumber = 170069,
        SignalProcessingUnit_TemperatureDeviceMain1_1 = 170070,
        SignalProcessingUnit_TemperatureMainConnect1_1 = 170071,
        SignalStatusDigitalOutput1 = 170072,
        SignalStatusDigitalOutput2 = 170073,
        SosMax = 170074,
        SosMin = 170075,
        Stacking = 170076,
        UltrasonicSensors_LenghtB = 170077,
        UpdateRateDigitalOutput1 = 170078,
        UpdateRateDigitalOutput2 = 170079,
        QP = 170080,
        #endregion
    }
}
