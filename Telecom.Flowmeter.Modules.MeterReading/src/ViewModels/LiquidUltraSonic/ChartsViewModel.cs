/*
 * Chart container view model for the liquid ultrasonic meter, with no behaviour of its own. It
 * passes the Unity container and the Modbus service to BaseChartsViewModel, which holds all of its
 * logic.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Settings.Common;
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows;
using Telecom.Flowmeter.Common.Cultures;
using Telecom.Flowmeter.Common.Helpers;
using System.Windows.Threading;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.BusinessAccess.Models.Values;
using Unity;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidUltraSonic
{
    class ChartsViewModel : BaseChartsViewModel
    {




        /// <summary>
        /// The constructor body is empty, so any setup this view model needs happens in the base
        /// constructor.
        /// </summary>
        public ChartsViewModel(IUnityContainer container, IModbus modbusService) : base(container, modbusService)
        {


        }
    }

}
