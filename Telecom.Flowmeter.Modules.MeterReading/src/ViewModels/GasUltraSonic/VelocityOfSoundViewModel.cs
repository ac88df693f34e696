/*
 * Feeds the ChartRowSeriesViewModel base with the PthSpdOfSound register of each path at the
 * device's first measuring point. For cross devices, rows follow an interleave that GetRegister,
 * the labels and the relative branch of the handler all share. Updates are decoded as float on the
 * UI dispatcher and shown either as absolute speeds or as each path's percentage deviation from
 * the mean.
 */
using NLog;
using System;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <summary>
    /// P331 Предоставляет данные для построения тренда относительного отклонения отдельных скоростей звука.
    /// </summary>
    internal class VelocityOfSoundViewModel : ChartRowSeriesViewModel
    {
        public VelocityOfSoundViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) :
            base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.SpeedOfSound)
        {
            // The cross flag is captured once; a later change in device properties is not picked
            // up.
            IsCross = modbusService.DeviceProperties.IsCross;

        }

        /// <summary>
        /// Получение регистров для построения тренда
        /// </summary>
        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            // One register per path, in path order; paths without the register are skipped.
            foreach (var item in measurePoint.Paths)
            {
                RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.PthSpdOfSound, item.Code);
                if (register != null) Registers.Add(register);
            }
        }

        /// <summary>
        /// Метод создания меток графика
        /// </summary>
        protected override void CreateLabel()
        {
            if (IsCross)
            {
                // Interleaves the numbering for cross devices: with four registers the labels come
                // out Path 4, Path 2, Path 3, Path 1, matching the rows GetRegister returns.
                for (int i = Registers.Count - 1; i >= 0; i--)
                {
                    Labels.Add($"{Resources.Path}{(i / 2) + ((i % 2) * (Registers.Count / 2)) + 1}");
                }
            }
            else
            {
                for (int i = Registers.Count; i >= 1; i--)
                {
                    Labels.Add($"{Resources.Path}{i}");
                }
            }
        }

        protected override string GetFormatter()
        {
            var unit = UnitsService.GetCaption(UnitsEnum.Speed);

            // Maximized charts show seven decimals. Otherwise a speed unit factor of 1000 or more,
            // or 0.001 or less, switches to two significant digits.
            if (IsMaximize) return "0.0000000";

            if (unit.Formula == null) return "0.00";
            if (unit.Formula >= 1000 || unit.Formula <= 0.001) return "G2";
            return "0.00";
        }

        protected override string GetTitle()
        {
            return UnitsService?.Captions.SpeedCaption.Caption;
        }

        protected override RegisterModel GetRegister(int index, int count)
        {
            if (IsCross)
            {
                // Maps a row index to a register: with four registers, rows 0 to 3 read
                // Registers[3], [1], [2] and [0].
                var newIndex = (index / 2) + ((index % 2) * (count / 2));
                return Registers[count - 1 - newIndex];
            }

            return base.GetRegister(index, count);
        }

        #region event

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Queued at background priority without waiting. Only float registers are shown; any
            // other ChartType leaves the values unchanged.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                if (ChartType != typeof(float)) return;
                // Absolute mode shows each speed through ExpressionValue, in GetRegister's row
                // order.
                if(ScaleSettings.IsAbsolute)
                {
                    for (int i = 0; i < Registers.Count; i++)
                    {
                        Values[i].Value = ExpressionValue(ModbusConverter.Convert<float>(GetRegister(i, Registers.Count).Value));
                    }
                }
                else
                {
                    float[] array = new float[Registers.Count];
                    for (int i = 0; i < Registers.Count; i++)
                    {
                        // array[0] holds the last register, so the array runs in reverse register
                        // order.
                        array[i] = ModbusConverter.Convert<float>(Registers[Registers.Count - 1 - i].Value);
                    }
                    // Relative mode shows the deviation from the mean in percent. Speeds 400 and
                    // 410 average 405, giving about -1.23 and 1.23.
                    float average = array.Average();

                    if (IsCross)
                    {
                        for (int i = 0; i < Registers.Count; i++)
                        {
                            // Matches GetRegister's newIndex on the reversed array, so with four
                            // registers rows read array[0], [2], [1], [3], which are Registers[3],
                            // [1], [2], [0].
                            int index = (i / 2) + ((i % 2) * (Registers.Count / 2));
                            Values[i].Value = ExpressionValue(((array[index] - average) / average) * 100);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Registers.Count; i++)
                        {
                            Values[i].Value = ExpressionValue(((array[i] - average) / average) * 100);
                        }
                    }
                }
              
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        #endregion

        /// <summary>
        /// Set only in the constructor; it drives the labels, GetRegister and the update handler.
        /// </summary>
        private bool IsCross { get; set; } 
    }
}
