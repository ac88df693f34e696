/*
 * Contract for a calculation method over a gas composition. It exposes its component items with
 * their fractions and a sum check, a humidity type choice, wrapped numeric inputs such as density,
 * humidity, temperature and pressure, and Calculate, which returns one float. The Extension
 * helpers reach component fractions through ComponentItems.
 */
using System.Collections.ObjectModel;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal interface IMethod
    {
        ushort Id { get; }
        string Name { get; }
        bool IsValidFractionSum { get; }
        float FractionSum { get; }
        ushort HumidityTypeSelected { get; set; }
        ObservableCollection<ItemDescriptor<ushort>> HumidityTypes { get; set; }
        ObservableCollection<ComponentModel> ComponentItems { get; }
        WrapperNumber<float> DensityZeroW { get; set; }
        WrapperNumber<float> HumidityW { get; set; }
        WrapperNumber<float> HumidityPW { get; set; }
        WrapperNumber<float> HumidityTW { get; set; }
        WrapperNumber<float> TemperatureConstW { get; set; }
        WrapperNumber<float> PressureConstW { get; set; }

        /// <summary>
        /// Расчет значения.
        /// </summary>
        float Calculate();
    }
}
