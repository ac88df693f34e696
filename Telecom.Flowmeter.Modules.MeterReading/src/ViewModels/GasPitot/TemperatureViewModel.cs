/*
 * Chart view model for the two temperatures of the first measuring point. It converts raw readings
 * into the selected temperature units and picks a number format from the unit's Formula value. The
 * base class calls the hooks overridden here.
 */
using NLog;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasPitot
{
    /// <summary>
    /// Зависимость температуры от время для прям.на прохождения
    /// </summary>
    class TemperatureViewModel : ChartRowSeriesViewModel
    {

        public TemperatureViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.Temperature)
        {
        }

        protected override void GetChartRegisters()
        {
            // Each temperature register is added only if the device defines it, with T1 before T2.
            base.GetChartRegisters();
            var p = _modbusService.DeviceProperties.MeasuringPoints.First();
            //Температуры
            var register1 = _modbusService.GetRegisterByCode(RegisterCodeEnum.Temperature1, p.Code);
            var register2 = _modbusService.GetRegisterByCode(RegisterCodeEnum.Temperature2, p.Code);
            if (register1 != null)
            {
                Registers.Add(register1);
            }
            if (register2 != null)
            {
                Registers.Add(register2);

            }
        }

        protected override void CreateLabel()
        {
            // The loop walks the list backwards, so with both registers present Labels becomes T2,
            // then T1. Registers with other codes get no label.
            for (int i = Registers.Count - 1; i >= 0; i--)
            {
                if (Registers[i].RegisterCode.Code == RegisterCodeEnum.Temperature1)
                {
                    Labels.Add($"T1");
                }
                else if (Registers[i].RegisterCode.Code == RegisterCodeEnum.Temperature2)
                {
                    Labels.Add($"T2");
                }
            }
        }

        protected override double ExpressionValue(double currentValue)
        {
            // The raw value is first converted to the current temperature units, then passed to
            // the base expression.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Temperature, currentValue));
        }

        protected override string GetFormatter()
        {
            var unitsValue = UnitsService.GetCaption(UnitsEnum.Temperature);
            if (IsMaximize)
            {
                return "0.0000000";
            }
            // Without a Formula value, the two-decimal format is used.
            if (unitsValue.Formula == null)
            {
                return "0.00";
            }
            // A large or small Formula switches to two significant digits. For example, 1000 gives
            // G2 while 1 gives 0.00; zero and negative values also give G2.
            if (unitsValue.Formula >= 1000 || unitsValue.Formula <= 0.001)
            {
                return "G2";
            }
            return "0.00";
        }

        protected override string GetTitle()
        {
            // Returns null when UnitsService is null.
            return UnitsService?.Captions.TemperatureCaption.Caption;
        }
    }
}
