/*
 * Charts signal-to-noise ratios in decibels for every path of the first measuring point, with a
 * down and an up register per path. GetChartRegisters fills Registers, CreateLabel labels them in
 * reverse or crossed order, and ModbusService_RegistersRequest copies values into Values in that
 * same order, so each label and value refer to one register. IsCross, read once at construction,
 * chooses the crossed order in both methods. SetWarningLimits derives the warning band from one
 * device register.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using LiveCharts.Wpf;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <seealso cref="Telecom.Flowmeter.Modules.MeterReading.ViewModels.ChartRowSeriesViewModel" />
    internal class SignalNoiseRelationViewModel : ChartRowSeriesViewModel
    {
        #region Properties

        private bool IsCross
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public SignalNoiseRelationViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.SignalNoiseRelation)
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
                var upRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.SnrUp, path.Code);
                var downRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.SnrDown, path.Code);

                // Adding down then up gives path n the indices 2n-2 and 2n-1. A missing register
                // is skipped and shifts all later indices, while the labels and values assume two
                // registers per path.
                if (downRegister != null) Registers.Add(downRegister);
                if (upRegister != null) Registers.Add(upRegister);
            }
        }

        protected override void SetWarningLimits()
        {
            // Both limits come from the same register: its current value is the minimum and its
            // MaxValue the maximum. When there is no register and no earlier limits, or both read
            // zero, the band becomes -10,000,000 to 10,000,000.
            var limit = _modbusService.GetRegisterByCode(RegisterCodeEnum.SnrWarningLimit);

            if (limit != null)
            {

                MinWarLimit = Convert.ToSingle(limit.Value.Convert(limit.RegisterSystemType));
                MaxWarLimit = Convert.ToSingle(limit.MaxValue.Convert(limit.RegisterSystemType));
            }

            if (MinWarLimit == 0 && MaxWarLimit == 0)
            {
                MinWarLimit = -10_000_000;
                MaxWarLimit = 10_000_000;
            }
        }

        protected override void CreateLabel()
        {
            if (IsCross)
            {
                // Crossed labels number the path as i/2 + (i%2*Count)/4 + 1. With 8 registers, i =
                // 3..0 gives paths 4, 2, 3, 1, each labeled SNRB then SNRA.
                for (var i = Registers.Count / 2 - 1; i >= 0; i--)
                {
                    Labels.Add($"SNRB{i / 2 + i % 2 * Registers.Count / 4 + 1}");
                    Labels.Add($"SNRA{i / 2 + i % 2 * Registers.Count / 4 + 1}");
                }
            }
            else
            {
                for (var i = Registers.Count / 2; i > 0; i--)
                {
                    Labels.Add($"SNRB{i}");
                    Labels.Add($"SNRA{i}");
                }
            }
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                // The update runs at background priority on the shared dispatcher and changes
                // Values only when the base ChartType is ushort.
                if (ChartType != typeof(ushort))
                {
                    return;
                }

                if (IsCross)
                {
                    // even steps through pair starts from the front of Registers and odd from the
                    // middle, alternating with i, and d is the pair's offset from the end. With 8
                    // registers, d = 0, 4, 2, 6, so Values read Registers 7,6, 3,2, 5,4, 1,0,
                    // which are paths 4, 2, 3, 1 as labeled.
                    var even = 0;
                    var odd = Registers.Count / 2;

                    for (var i = 0; i < Registers.Count / 2; i++)
                    {
                        var pair = i % 2 == 0 ? even += 2 : odd += 2;
                        var d = pair - 2;

                        Values[i * 2].Value = ExpressionValue(Registers[Registers.Count - 1 - d].Value.Convert<ushort>());
                        Values[i * 2 + 1].Value = ExpressionValue(Registers[Registers.Count - 1 - (d + 1)].Value.Convert<ushort>());
                    }
                }
                else
                {
                    // Registers are read backwards here, matching labels that count down from path
                    // Count/2.
                    for (var i = 0; i < Registers.Count; i++)
                    {
                        Values[i].Value = ExpressionValue(Registers[Registers.Count - 1 - i].Value.Convert<ushort>());
                    }
                }
            }, DispatcherPriority.Background);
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
            return Resources.Decibel;
        }

        #endregion
    }
}
