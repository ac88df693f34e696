/*
 * Chart view model for the Reynolds number of the first measuring point. It supplies register
 * choice, labels, number format and axis title to the shared row-series base class.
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
    /// Зависимость числа Рейнольса от время для прям.на прохождения
    /// </summary>
    class ReynoldsNumberViewModel : ChartRowSeriesViewModel
    {
        public ReynoldsNumberViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.ReynoldsNumber)
        {
        }

        protected override void GetChartRegisters()
        {
            // The base step runs first, then the Reynolds register is appended only when the
            // device defines it.
            base.GetChartRegisters();
            var p = _modbusService.DeviceProperties.MeasuringPoints.First();
            //Число Рейнольдса
            var register1 = _modbusService.GetRegisterByCode(RegisterCodeEnum.ReynoldsNumber, p.Code);
            if (register1 != null)
            {
                Registers.Add(register1);
            }
        }

        protected override void CreateLabel()
        {
            // Labels run in reverse order: with two registers, Labels gets the measuring-point
            // caption followed by 2, then the caption followed by 1.
            for (int i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Properties.Resources.Mp}{i}");
            }
        }

        protected override string GetFormatter()
        {
            // G7 keeps up to seven significant digits in the maximised view; otherwise G2 keeps
            // two.
            if (IsMaximize)
            {
                return "G7";
            }
            return "G2";
        }

        protected override string GetTitle()
        {
            // The Reynolds number is dimensionless, so no unit caption is used.
            return "-/-";
        }
    }
}
