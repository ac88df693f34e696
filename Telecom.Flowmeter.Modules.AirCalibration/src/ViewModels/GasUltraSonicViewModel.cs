/*
 * Drives the gas ultrasonic calibration screen. It builds device managers over the shared Modbus
 * service and logger, wraps them in one view model per calibration method, and switches the active
 * view model whenever the selected method changes. At construction, and on every work-mode change
 * reported by the diagnostic service, it checks for calibration mode, enables controls and loads
 * the stored method and data from the device. Writing pushes the active view model's data and then
 * the method code. The report command exports forward and reverse points, each with a deviation
 * chart, to an Excel file.
 */
using Telecom.Flowmeter.Modules.AirCalibration.Enums;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Unity;
using Telecom.Flowmeter.Modules.AirCalibration.Services;
using Telecom.Flowmeter.Modules.AirCalibration.Properties;
using System.Collections.Generic;
using Telecom.Flowmeter.Modules.AirCalibration.Models;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Microsoft.Win32;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.AirCalibration.ViewModels
{
    internal class GasUltraSonicViewModel : UnloadableViewModel
    {
        #region CalibrationMethod

        /// <summary>
        /// Backing field for SelectedCalibrationMethod; its setter keeps
        /// SelectedCalibrationViewModel in step through SwitchViewModel.
        /// </summary>
        private CalibrationMethod _selectedCalibrationMethod;
        private ICalibrationViewModel _selectedCalibrationViewModel;
        /// <summary>
        /// Starts hidden; SwitchViewModel sets it to Visible only for the two piecewise-linear
        /// methods.
        /// </summary>
        private Visibility _isVisibility = Visibility.Hidden;
        private readonly IDiagnosticDeviceService _diagnosticDeviceService;

        public PieceWiseLinearCalibrationDeviceManager PieceWiseLinearDeviceManager { get; }
        /// <summary>
        /// The reverse manager and view model are reached only through PiecewiseLinearReverse,
        /// which is not one of the entries in CalibrationMethods.
        /// </summary>
        public PieceWiseLinearCalibrationReverseDeviceManager PieceWiseLinearReverseDeviceManager { get; }

        public ConstantFactorCalibrationDeviceManager ConstantFactorDeviceManager { get; }

        /// <summary>
        /// Reads the device work mode and the calibration-method register, and writes that register
        /// back; no per-method view model wraps it.
        /// </summary>
        public ParametersCalibrationDeviceManager ParametersDeviceManager { get; }

        public GasUltraSonic.PieceWiseLinearCalibrationViewModel PieceWiseLinearCalibration { get; }
        public GasUltraSonic.PieceWiseLinearCalibrationReverseViewModel PieceWiseLinearCalibrationReverse { get; }
        public GasUltraSonic.ConstantFactorCalibrationViewModel ConstantFactorCalibration { get; }

        public NoCalibrationViewModel NoCalibration { get; }

        #endregion

        private ObservableCollection<ItemDescriptor<CalibrationMethod>> _CalibrationMethods;

        public ObservableCollection<ItemDescriptor<CalibrationMethod>> CalibrationMethods
        {
            get => _CalibrationMethods;
            set => SetProperty(ref _CalibrationMethods, value);
        }

        public CalibrationMethod SelectedCalibrationMethod
        {
            get => _selectedCalibrationMethod;
            set
            {
                // SetProperty returns true only when the value actually changes, so selecting the
                // current method again does not rebuild the selection.
                if (SetProperty(ref _selectedCalibrationMethod, value))
                {
                    SwitchViewModel();
                }
            }
        }

        public ICalibrationViewModel SelectedCalibrationViewModel
        {
            get => _selectedCalibrationViewModel;
            // Only SwitchViewModel assigns this, so it always follows SelectedCalibrationMethod.
            private set
            {
                SetProperty(ref _selectedCalibrationViewModel, value);
            }
        }

        public Visibility IsVisibility
        {
            get => _isVisibility;
            set => SetProperty(ref _isVisibility, value);
        }

        /// <summary>
        /// Becomes true only after the device is confirmed to be in calibration mode, and false
        /// again when it leaves that mode.
        /// </summary>
        private bool _isEnableControl;

        public bool IsEnableControl
        {
            get => _isEnableControl;
            set => SetProperty(ref _isEnableControl, value);
        }

        public DelegateCommand ReportDataCommand { get; }
        public DelegateCommand WriteSelectedCalibrationDataCommand { get; }

        public GasUltraSonicViewModel(IUnityContainer container, IDiagnosticDeviceService diagnosticDeviceService) : base(container, Resources.TitleModule)
        {
            _diagnosticDeviceService = diagnosticDeviceService;

            CalibrationMethods = new ObservableCollection<ItemDescriptor<CalibrationMethod>>()
            {
                new ItemDescriptor<CalibrationMethod>(Resources.CalibrationMethodNoCalibration, CalibrationMethod.NoCalibration),
                new ItemDescriptor<CalibrationMethod>(Resources.CalibrationMethodConstantFactor, CalibrationMethod.ConstantFactor),
                new ItemDescriptor<CalibrationMethod>(Resources.CalibrationMethodPieceWiseLinear, CalibrationMethod.PiecewiseLinear)
            };

            // All four managers share the base class's ModbusService and Logger, so their reads
            // and writes go over one device connection.
            PieceWiseLinearDeviceManager = new PieceWiseLinearCalibrationDeviceManager(ModbusService, Logger);
            PieceWiseLinearReverseDeviceManager = new PieceWiseLinearCalibrationReverseDeviceManager(ModbusService, Logger);
            ConstantFactorDeviceManager = new ConstantFactorCalibrationDeviceManager(ModbusService, Logger);
            ParametersDeviceManager = new ParametersCalibrationDeviceManager(ModbusService, Logger);

            PieceWiseLinearCalibration = new GasUltraSonic.PieceWiseLinearCalibrationViewModel(PieceWiseLinearDeviceManager, NotificationService);
            PieceWiseLinearCalibrationReverse = new GasUltraSonic.PieceWiseLinearCalibrationReverseViewModel(PieceWiseLinearReverseDeviceManager, NotificationService);
            ConstantFactorCalibration = new GasUltraSonic.ConstantFactorCalibrationViewModel(ConstantFactorDeviceManager, NotificationService);
            NoCalibration = new NoCalibrationViewModel();

            // Initialize is async void, so the constructor does not wait for the device reads; the
            // commands and the work-mode subscription are set up while those reads may still be
            // pending.
            Initialize();

            ReportDataCommand = new DelegateCommand(ReportDataExecute);
            WriteSelectedCalibrationDataCommand = new DelegateCommand(WriteSelectedCalibrationDataExecute);
            _diagnosticDeviceService.WorkModeChanged += DiagnosticDeviceService_WorkModeChanged;
        }

        public override void Dispose()
        {
            PieceWiseLinearCalibration.Dispose();
            // Unsubscribing keeps the diagnostic service from raising work-mode events into this
            // instance after disposal.
            _diagnosticDeviceService.WorkModeChanged -= DiagnosticDeviceService_WorkModeChanged;
            base.Dispose();
        }

        private async void DiagnosticDeviceService_WorkModeChanged(object sender, Telecom.Flowmeter.Services.DiagnosticDevice.EventModels.WorkModeEventArgs e)
        {
            // Leaving calibration mode resets the method to NoCalibration, which switches the
            // active view model to NoCalibration, and locks the controls. Entering it re-reads
            // everything from the device.
            if (e.NewValue != OperationModeEnum.Calibration)
            {
                SelectedCalibrationMethod = CalibrationMethod.NoCalibration;
                IsEnableControl = false;
                return;
            }
            IsEnableControl = true;
            await ReadAllCalibrationDataFromDevice();
        }

        private async void Initialize()
        {
            try
            {
                IsBusy = true;
                // If the device is not in calibration mode, controls stay disabled and nothing
                // else is read; the finally block still clears IsBusy.
                if (!await CheckEnableCalibrationMode())
                    return;

                IsEnableControl = true;
                await ReadAllCalibrationDataFromDevice();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<bool> CheckEnableCalibrationMode()
        {
            var workMode = await ParametersDeviceManager.GetDeviceWorkMode();
            return workMode == OperationModeEnum.Calibration;
        }

        private async Task ReadAllCalibrationDataFromDevice()
        {
            var calibrationParameters = await ParametersDeviceManager.ReadRegisters();
            // The && chain short-circuits, so a failed read skips the reads after it. The
            // selection changes only if every read succeeds and the raw register value maps to a
            // defined CalibrationMethod. For example, an undefined code leaves the current method
            // as it is. The reverse view model is not read here.
            if (calibrationParameters.IsSuccess &&
                await PieceWiseLinearCalibration.ReadFromDevice() &&
                await ConstantFactorCalibration.ReadFromDevice() &&
                Enum.IsDefined(typeof(CalibrationMethod), calibrationParameters.Result.CalibrationMethod))
            {
                SelectedCalibrationMethod = (CalibrationMethod)calibrationParameters.Result.CalibrationMethod;
            }
        }

        private void ReportDataExecute()
        {
            var calib = PieceWiseLinearCalibration.CalibrationPointsView as ListCollectionView;
            var calibReverse = PieceWiseLinearCalibrationReverse.CalibrationPointsView as ListCollectionView;
            var calibList = calib.OfType<CalibrationPoint>().ToList();
            var calibReverseList = calibReverse.OfType<CalibrationPoint>().ToList();
            // A report needs at least one forward point. The reverse list may be empty.
            if (calib == null || calibList.Count == 0)
            {
                NotificationService.ShowWarning(Resources.ReportGenerationFailed);
                return;
            }

            var saveDlg = new SaveFileDialog
            {
                Title = Resources.SaveFile,
                Filter = Resources.FilesExcel,
                FileName = string.Format(Resources.CalibrationPointFileName, DateTime.Now.ToString("HH-mm dd_MM_yyyy")),
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
    };

            if (saveDlg.ShowDialog() != true)
            {
                NotificationService.ShowWarning(Resources.OperationInterrupted);
                return;
            }

            // cellNumber is the running 1-based row. For example, with 5 forward points: title in
            // row 1, header in row 2, points in rows 3–7, and CreateExcelTable returns 8 + 18 =
            // 26, so the reverse title goes in row 26.
            var cellNumber = 1;
            try
            {
                using (var excelPackage = new ExcelPackage())
                {
                    var workSheet = excelPackage.Workbook.Worksheets.Add("Sheet1");
                    workSheet.Cells[cellNumber++, 2].Value = Resources.ForwardFlow;
                    cellNumber = CreateExcelTable(workSheet, calibList, cellNumber, Resources.ForwardFlow);

                    workSheet.Cells[cellNumber++, 2].Value = Resources.ReverseFlow;
                    // A failure while building the reverse table is swallowed, so the file is
                    // still saved with the forward table.
                    try
                    {
                        cellNumber = CreateExcelTable(workSheet, calibReverseList, cellNumber, Resources.ReverseFlow);
                    }
                    catch
                    {
                    }

                    var ExcelFile = new FileInfo(saveDlg.FileName);
                    excelPackage.SaveAs(ExcelFile);
                }

                NotificationService.ShowSuccess(Resources.ReportSuccessfullyCreated);
            }
            catch (Exception)
            {
                NotificationService.ShowWarning(Resources.InternalError);
            }
        }

        /// <summary>
        /// Writes a header row, one row per point and thin borders around both. It then adds a line
        /// chart of deviation (column D) against reference value (column B) below the table. It
        /// returns the next free row, leaving 18 rows after the last point for the chart.
        /// </summary>
        private int CreateExcelTable(ExcelWorksheet workSheet, List<CalibrationPoint> calibrationPoint, int StartCell, string DiagramName)
        {
            workSheet.Cells[StartCell, 1].Value = Resources.Number;
            workSheet.Cells[StartCell, 2].Value = Resources.ReferenceValue;
            workSheet.Cells[StartCell, 3].Value = Resources.MeasuredValue;
            workSheet.Cells[StartCell, 4].Value = Resources.Deviation;

            var tableRange = workSheet.Cells[StartCell, 1, StartCell, 4];
            // Only the header cells are auto-fitted, so column widths follow the header text
            // rather than the data.
            tableRange.AutoFitColumns();
            SetBorderStyle(tableRange, ExcelBorderStyle.Thin);
            StartCell++;

            int i = StartCell;
            foreach (var item in calibrationPoint)
            {
                workSheet.Cells[i, 1].Value = item.Number;
                workSheet.Cells[i, 2].Value = item.InstanceSampleX;
                workSheet.Cells[i, 3].Value = item.MeasureSampleY;
                workSheet.Cells[i, 4].Value = item.CalculatedDeviation;

                i++;
            }

            var tableBorder = workSheet.Cells[StartCell, 1, i - 1, 4];
            SetBorderStyle(tableBorder, ExcelBorderStyle.Thin);

            // DiagramName is also the drawing's name in the worksheet, so the forward and reverse
            // charts must use different names.
            var chart = workSheet.Drawings.AddChart(DiagramName, eChartType.LineMarkersStacked);
            chart.Title.Text = DiagramName;
            chart.YAxis.Title.Text = Resources.Deviation;

            // EPPlus positions are zero-based, so row index i puts the chart's top just below the
            // table, in the first column, at 550 by 300 pixels.
            chart.SetPosition(i, 0, 0, 0);
            chart.SetSize(550, 300);

            var Serie = workSheet.Cells[StartCell, 4, i - 1, 4];
            var xvalue = workSheet.Cells[StartCell, 2, i - 1, 2];
            chart.Series.Add(Serie, xvalue);
            chart.Border.Fill.Color = Color.Gray;

            // Reserves 18 rows below the table for the chart before the next section begins.
            return i + 18;
        }

        private void SetBorderStyle(ExcelRange Range, ExcelBorderStyle BorderStyle)
        {
            Range.Style.Border.Top.Style = BorderStyle;
            Range.Style.Border.Left.Style = BorderStyle;
            Range.Style.Border.Right.Style = BorderStyle;
            Range.Style.Border.Bottom.Style = BorderStyle;
        }

        private async void WriteSelectedCalibrationDataExecute()
        {
            // Only an explicit Yes continues; No and Cancel both abort without touching the
            // device.
            if (MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                IsBusy = true;
                var writeSuccess = await WriteSelectedCalibrationDataToDevice();
                if (!writeSuccess)
                {
                    MessageBox.Show(Resources.MessageDataWasNotWrited, Resources.TitleWarning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<bool> WriteSelectedCalibrationDataToDevice()
        {
            try
            {
                IsBusy = true;
                // Data is written before the method register, and the && below skips the register
                // write when the data write fails.
                bool writeWasSuccess = await SelectedCalibrationViewModel.WriteToDevice();

                if (SelectedCalibrationMethod == CalibrationMethod.PiecewiseLinearReverse)
                {
                    // For the reverse method, the device's method register still receives the
                    // PiecewiseLinear code.
                    return writeWasSuccess && await ParametersDeviceManager.WriteRegisters(new ParametersCalibrationDeviceManager.Dto { CalibrationMethod = (ushort)CalibrationMethod.PiecewiseLinear }, true);
                }
                var dto = new ParametersCalibrationDeviceManager.Dto { CalibrationMethod = (ushort)SelectedCalibrationMethod  };
                return writeWasSuccess && await ParametersDeviceManager.WriteRegisters(dto, true);
            }
            finally
            {
                // This clears IsBusy before the caller's own finally block clears it again, so the
                // busy state ends as soon as this write finishes.
                IsBusy = false;
            }
        }
        private void SwitchViewModel()
        {
            // Each known method maps to its view model. Any other value clears the selection and
            // leaves IsVisibility unchanged.
            switch (SelectedCalibrationMethod)
            {
                case CalibrationMethod.ConstantFactor:
                    SelectedCalibrationViewModel = ConstantFactorCalibration;
                    IsVisibility = Visibility.Hidden;
                    break;
                case CalibrationMethod.PiecewiseLinear:
                    SelectedCalibrationViewModel = PieceWiseLinearCalibration;
                    IsVisibility = Visibility.Visible;
                    break;
                case CalibrationMethod.NoCalibration:
                    SelectedCalibrationViewModel = NoCalibration;
                    IsVisibility = Visibility.Hidden;
                    break;
                case CalibrationMethod.PiecewiseLinearReverse:
                    SelectedCalibrationViewModel = PieceWiseLinearCalibrationReverse;
                    IsVisibility = Visibility.Visible;
                    break;
                default:
                    SelectedCalibrationViewModel = null;
                    break;
            }
        }
    }
}
