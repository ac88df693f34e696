/*
 * Charts automatic gain control levels in decibels for every path of the first measuring point,
 * with two registers per path. GetChartRegisters fills Registers with a down/up pair per path.
 * CreateLabel writes one label per register in reverse or crossed order, and
 * ModbusService_RegistersRequest copies register values into Values in that same order, so
 * Labels[k] and Values[k] describe the same register. IsCross is read once at construction and
 * picks the ordering in both methods.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using LiveCharts.Wpf;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <seealso cref="Telecom.Flowmeter.Modules.MeterReading.ViewModels.ChartRowSeriesViewModel" />
    internal class AutomaticGainControlViewModel : ChartRowSeriesViewModel
    {
        #region Properties

        private bool IsCross
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public AutomaticGainControlViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.AutomaticGainControl)
        {
            IsCross = modbusService.DeviceProperties.IsCross;
        }

        #endregion

        #region Methods

        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();

            // First throws when the device has no measuring points, and only the first measuring
            // point is charted.
            var currentMeasurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            foreach (var path in currentMeasurePoint.Paths)
            {
                var upRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.AgcUp, path.Code);
                var downRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.AgcDown, path.Code);

                // Adding down before up gives path n the indices 2n-2 and 2n-1. A missing register
                // is skipped and shifts every later index, while the label and value code count on
                // exactly two registers per path.
                if (downRegister != null) Registers.Add(downRegister);
                if (upRegister != null) Registers.Add(upRegister);
            }
        }

        /// <summary>
        /// Sets the warning limits.
        /// </summary>
        protected override void SetWarningLimits()
        {
            _ = _modbusService.GetRegisterByCode(RegisterCodeEnum.AgcWarningLimit);
        }

        protected override void CreateLabel()
        {
            if (IsCross)
            {
                // Each step labels one path, numbered i/2 + (i%2*Count)/4 + 1 with integer
                // division left to right. With 8 registers (4 paths), i runs 3, 2, 1, 0 and yields
                // AGCB4, AGCA4, AGCB2, AGCA2, AGCB3, AGCA3, AGCB1, AGCA1.
                for (var i = Registers.Count / 2 - 1; i >= 0; i--)
                {
                    Labels.Add($"AGCB{i / 2 + i % 2 * Registers.Count / 4 + 1}");
                    Labels.Add($"AGCA{i / 2 + i % 2 * Registers.Count / 4 + 1}");
                }
            }
            else
            {
                // Counting down from Count/2 gives 4 registers the labels AGCB2, AGCA2, AGCB1,
                // AGCA1, matching the backward read in the request handler.
                for (var i = Registers.Count / 2; i > 0; i--)
                {
                    Labels.Add($"AGCB{i}");
                    Labels.Add($"AGCA{i}");
                }
            }
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                if (ChartType != typeof(ushort))
                {
                    return;
                }

                if (IsCross)
                {
                    // even steps through pair starts from the front and odd from the middle,
                    // alternating with i, and d is the chosen pair's offset from the end. With 8
                    // registers, d = 0, 4, 2, 6, so Values read Registers 7,6 then 3,2 then 5,4
                    // then 1,0, which are paths 4, 2, 3, 1 as labeled.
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
