/*
 * Charts a performance percentage for every path of the first measuring point, with one register
 * per path. GetChartRegisters collects the registers and CreateLabel names the rows. GetRegister
 * tells the base class which register sits in each row, and in crossed mode both must follow the
 * same interleaved order. SetWarningLimits takes both limits from one device register and falls
 * back to a wide default band.
 */
using System;
using System.Linq;
using LiveCharts.Wpf;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Helpers;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <seealso cref="Telecom.Flowmeter.Modules.MeterReading.ViewModels.ChartRowSeriesViewModel" />
    internal class PerformanceViewModel : ChartRowSeriesViewModel
    {
        #region Properties

        private bool IsCross
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public PerformanceViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.Performance)
        {
            IsCross = modbusService.DeviceProperties.IsCross;
        }

        #endregion

        #region Methods

        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();

            var currentMeasurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            foreach (var path in currentMeasurePoint.Paths)
            {
                var value = _modbusService.GetRegisterByCode(RegisterCodeEnum.Performance, path.Code);

                if (value != null)
                    Registers.Add(value);
            }
        }

        protected override void CreateLabel()
        {
            var series = _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup;

            if (IsCross)
            {
                // Crossed labels number row i as i/2 + (i%2*Count)/2 + 1. With 4 registers, i = 3,
                // 2, 1, 0 gives Path4, Path2, Path3, Path1.
                for (var i = Registers.Count - 1; i >= 0; i--)
                {
                    Labels.Add($"{Resources.Path}{i / 2 + i % 2 * Registers.Count / 2 + 1}");
                }
            }
            else
            {
                for (var i = Registers.Count; i >= 1; i--)
                {
                    Labels.Add($"{Resources.Path}{i}");
                }
            }
        }

        protected override RegisterModel GetRegister(int index, int count)
        {
            if (IsCross)
            {
                // The row index maps to r = index/2 + (index%2*count)/2, read from the end. With
                // count 4, index 0..3 gives r = 0, 2, 1, 3 and reads Registers 3, 1, 2, 0, the
                // paths 4, 2, 3, 1 that CreateLabel lists.
                var r = index / 2 + index % 2 * count / 2;

                return Registers[count - 1 - r];
            }

            return base.GetRegister(index, count);
        }

        protected override void SetWarningLimits()
        {
            var minPerformance = _modbusService.GetRegisterByCode(RegisterCodeEnum.MinPerformanceWarning);

            if (minPerformance != null)
            {
                // The minimum comes from the register's current value and the maximum from its
                // MaxValue, each converted by the register's own system type.
                MinWarLimit = Convert.ToSingle(minPerformance.Value.Convert(minPerformance.RegisterSystemType));
                MaxWarLimit = Convert.ToSingle(minPerformance.MaxValue.Convert(minPerformance.RegisterSystemType));
            }

            // When the limit register is absent and no earlier limits are set, or both limits read
            // zero, the band becomes -10,000,000 to 10,000,000.
            if (MinWarLimit == 0 && MaxWarLimit == 0)
            {
                MinWarLimit = -10_000_000;
                MaxWarLimit = 10_000_000;
            }
        }

        protected override string GetFormatter()
        {
            if (!IsMaximize)
            {
                return "0";
            }

            return "0.0000000";
        }

        protected override string GetTitle()
        {
            return "%";
        }

        #endregion
    }
}
