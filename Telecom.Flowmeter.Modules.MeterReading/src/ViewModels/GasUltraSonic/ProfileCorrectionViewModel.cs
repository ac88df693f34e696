/*
 * Draws a flow velocity profile from per-path readings of the device's first measuring point. The
 * constructor loads one register per path on a background task. Only when at least four are found
 * does it fix the decoding type, build the axis labels and subscribe to the Modbus service's
 * RegistersRequest event, and IsBusy stays true until that task ends. Each event is handled on the
 * UI dispatcher: values are decoded in reverse register order, scaled so the largest magnitude
 * becomes 1, and replaced as six points at fixed heights. Dispose detaches the handler and clears
 * Registers.
 */
using LiveCharts;
using LiveCharts.Defaults;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Models;
using Telecom.Flowmeter.Modules.MeterReading.Views;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;
using Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telecom.Flowmeter.Common.Extensions;
using System.Windows.Threading;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <summary>
    /// P330 Предоставляет данные для построения тренда профиля скорости потока.
    /// </summary>
    internal class ProfileCorrectionViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Минимальное количество путей
        /// </summary>
        private const int MIN_PATH_COUNT = 4;

        /// <summary>
        /// The magnitude the largest absolute reading is scaled to in ConvertIntupData, so plotted
        /// X values stay within -1 to 1.
        /// </summary>
        private const double MAX_VALUE_AXIS_X = 1;

        /// <summary>
        /// Сервис шины данных
        /// </summary>
        protected IModbus _modbusService;

        /// <summary>
        /// Сервис Sqlite
        /// </summary>
        protected ISqliteAccessService _sqliteAccessService;

        /// <summary>
        /// Регистры для получения данных для построения тренда
        /// </summary>
        private List<RegisterModel> _registers;


        /// <summary>
        /// Занята
        /// </summary>
        private bool _IsBusy = true;

        private ChartValues<ObservablePoint> _chartValue;

        private ChartsScaleSettingModel _scaleSettings;


        /// <summary>
        /// Команда максимизации графика
        /// </summary>
        private DelegateCommand<object> _maximizeCommand;

        /// <summary>
        /// Занята
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set => SetProperty(ref _IsBusy, value);
        }

        /// <summary>
        /// Команда максимизации графика
        /// </summary>
        public DelegateCommand<object> MaximizeCommand
        {
            get => _maximizeCommand;
            set => SetProperty(ref _maximizeCommand, value);
        }

        /// <summary>
        /// Регистры для получения данных для построения тренда
        /// </summary>
        protected List<RegisterModel> Registers
        {
            get => _registers;
            set => SetProperty(ref _registers, value);
        }

        /// <summary>
        /// Тип тренда
        /// </summary>
        protected Type ChartType { get; private set; }

        /// <summary>
        /// Значения для графика
        /// </summary>
        public ChartValues<ObservablePoint> ChartValue
        {
            get => _chartValue;
            set
            {
                SetProperty(ref _chartValue, value);
            }
        }

        /// <summary>
        /// Метки графика
        /// </summary>
        public List<string> Labels { get; private set; }


        /// <summary>
        /// Настройки шкал графика
        /// </summary>
        public ChartsScaleSettingModel ScaleSettings
        {
            get
            {
                return _scaleSettings;
            }
            set
            {
                SetProperty(ref _scaleSettings, value);
                // In manual scaling the X axis is forced to start at 0 each time new settings are
                // assigned; auto scale leaves it alone.
                if (ScaleSettings != null && !ScaleSettings.IsAutoScale)
                {
                    ScaleSettings.AxisXMinValue = 0;
                }
            }
        }

        public ProfileCorrectionViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService)
        {
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;
            MaximizeCommand = new DelegateCommand<object>(MaximizeExecute);

            // Register lookup runs off the UI thread. A device with fewer than four usable path
            // registers gets no series and no subscription, so the chart stays empty. The
            // continuation clears IsBusy even when the task faults.
            Task.Run(() =>     
            {
                GetChartRegisters();
                if (Registers.Count >= MIN_PATH_COUNT)
                {
                    GetChartType();

                    CreateSeries();
                    _modbusService.RegistersRequest += ModbusService_RegistersRequest;
                }
            }).ContinueWith(t => IsBusy = false);
        }
        private void MaximizeExecute(object sender)
        {
            // The command parameter must be the chart element, and its visual parent must be a
            // Grid. Its index is kept so the element returns to the same slot.
            Grid parent = VisualTreeHelper.GetParent(sender as DependencyObject) as Grid;
            UIElement child = sender as UIElement;
            int index = parent.Children.IndexOf(child);
            ModalWindow window = new ModalWindow();
            // The element is detached before becoming the window content because a WPF element can
            // have only one parent. ShowDialog blocks until the window closes, and clearing
            // Content frees the element before it is reinserted.
            parent.Children.Remove(child);
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.Content = child;
            window.ShowDialog();
            window.Content = null;
            parent.Children.Insert(index, child);
        }

        /// <summary>
        /// Получение регистров для построения тренда
        /// </summary>
        protected virtual void GetChartRegisters()
        {
            // Starts from an empty list on each call. If the first measuring point has fewer than
            // four paths the list stays empty, which the constructor treats as nothing to show.
            Registers = new List<RegisterModel>();
            var measurPoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            if (measurPoint.NumberPath < MIN_PATH_COUNT) return;
            // Cross devices read the CraldThrPathVslocityCrldOrSnglVldocty register of each path,
            // others read SnglPathVslocityPropEnrgy; only one code is used per call.
            if (_modbusService.DeviceProperties.IsCross)
            {
                GetRegisterByCode(measurPoint, RegisterCodeEnum.CraldThrPathVslocityCrldOrSnglVldocty);
                return;
            }
            GetRegisterByCode(measurPoint, RegisterCodeEnum.SnglPathVslocityPropEnrgy);
        }

        private void GetRegisterByCode(Services.Modbus.MeasuringPoints.IMeasurePoint measurPoint, RegisterCodeEnum registerCodeEnum)
        {
            // Adds registers in path order. A path without a matching register is skipped, so
            // Registers.Count can be lower than NumberPath.
            foreach (var item in measurPoint.Paths)
            {
                RegisterModel register = _modbusService.GetRegisterByCode(registerCodeEnum, item.Code);
                if (register != null) Registers.Add(register);
            }
        }

        /// <summary>
        /// Получение типа тренда
        /// </summary>
        private void GetChartType()
        {
            // The first register's type decides how every register is decoded; it is null when the
            // list is empty.
            ChartType = Registers.FirstOrDefault()?.RegisterSystemType;
        }

        /// <summary>
        /// Создание серий
        /// </summary>
        private void CreateSeries()
        {
            Labels = new List<string>();
            CreateLabel();
            // Labels has a private setter with no notification, so the change is raised by hand
            // after the list is filled.
            RaisePropertyChanged(nameof(Labels));
            ChartValue = new ChartValues<ObservablePoint>();
        }

        /// <summary>
        /// Метод создания меток графика
        /// </summary>
        protected virtual void CreateLabel()
        {
            // Builds a fixed 23 entries regardless of Registers.Count: three blanks, then for
            // paths 4 down to 1 a Resources.Path label followed by four blanks. Path 4 lands at
            // index 3 and path 1 at index 18.
            Labels.Add("");
            Labels.Add("");
            Labels.Add("");
            for (int i = MIN_PATH_COUNT; i >= 1; i--)
            {
                Labels.Add($"{Properties.Resources.Path}{i}");
                for (int j = 0; j < MIN_PATH_COUNT; j++)
                {
                    Labels.Add("");
                }
            }
        }

        private double[] ConvertIntupData(double[] inputArray)
        {
            // Pads one zero on each side and scales the middle by 1 over the largest absolute
            // value. For example, [6, 12, 10, 8] becomes [0, 0.5, 1, 0.833, 0.667, 0]. Empty or
            // all-zero input returns only zeros.
            double[] resultArray = new double[inputArray.Length + 2];
            if (inputArray.Length > 0)
            {
                // Taking the larger of Max and the absolute Min yields the greatest magnitude,
                // also when every value is negative.
                double convert = inputArray.Max();

                if (Math.Abs(inputArray.Min()) > convert)
                    convert = Math.Abs(inputArray.Min());

                if (convert != 0)
                {
                    double divider = MAX_VALUE_AXIS_X / convert;
                    for (int i = 1; i < inputArray.Length + 1; i++)
                        resultArray[i] = inputArray[i - 1] * divider;
                }
            }
            return resultArray;
        }


        

        #region event

        private void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Invoke blocks the calling thread until the UI thread has replaced the points. After
            // Dispose, Registers is null and the update is dropped.
            DispatcherExtension.Dispatcher.Invoke(() =>
            {
                if (Registers == null) return;
                // data[0] takes the last register, so the profile is drawn in reverse register
                // order.
                int reverseIndex = Registers.Count - 1;
                double[] data = new double[Registers.Count];

                // A ChartType outside these four types leaves every value at 0, which plots as a
                // flat profile on the axis.
                if (ChartType == typeof(ushort))
                {
                    for (int i = 0; i < Registers.Count; i++)
                    {
                        ushort value = ModbusConverter.Convert<ushort>(Registers[reverseIndex - i].Value);
                        data[i] = value;
                    }
                }
                else if (ChartType == typeof(uint))
                {
                    for (int i = 0; i < Registers.Count; i++)
                    {
                        uint value = ModbusConverter.Convert<uint>(Registers[reverseIndex - i].Value);
                        data[i] = value;
                    }
                }
                else if (ChartType == typeof(float))
                {
                    for (int i = 0; i < Registers.Count; i++)
                    {
                        float value = ModbusConverter.Convert<float>(Registers[reverseIndex - i].Value);
                        data[i] = value;
                    }
                }
                else if (ChartType == typeof(double))
                {
                    for (int i = 0; i < Registers.Count; i++)
                    {
                        double value = ModbusConverter.Convert<double>(Registers[reverseIndex - i].Value);
                        data[i] = value;
                    }
                }

                // array must have at least six entries, which needs four values; the constructor
                // only subscribes when four registers exist. With exactly four, the first and last
                // points are the zero padding, pinned at heights 0 and 20.
                double[] array = ConvertIntupData(data);
                ChartValue?.Clear();
                ChartValue?.AddRange(new ChartValues<ObservablePoint>
                {
                    new ObservablePoint(array[0],0),
                    new ObservablePoint(array[1], 2),
                    new ObservablePoint(array[2], 7),
                    new ObservablePoint(array[3], 14),
                    new ObservablePoint(array[4], 18),
                    new ObservablePoint(array[5], 20),
                });
            });
        }

        #endregion

        public void Dispose()
        {
            // Removing a handler that was never added does nothing in C#, so Dispose also works
            // when no series was built.
            _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
            MaximizeCommand = null;
            _modbusService = null;
            _sqliteAccessService = null;
            // Makes an update that reaches the dispatcher after Dispose return at once.
            Registers = null;
        }
    }
}
