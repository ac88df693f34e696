/*
 * Holds the display caption for each measurement kind, such as temperature, pressure and flow
 * rate, as a UnitsValueModel, and tells bound listeners when a caption changes. Each caption is
 * kept in a private field behind a property whose internal setter raises PropertyChanged with that
 * property's name. SetCaption fills the properties from a dictionary of unit converters keyed by
 * UnitsEnum, asking each converter for its caption. Passing null to SetCaption runs Clear instead,
 * which gives nineteen of the captions a new empty UnitsValueModel. The constructor also runs
 * Clear, so those nineteen start out as empty models rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Telecom.Flowmeter.Services.MasterService;

using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Services.Units
{
  /// <summary>Підписи єдиниць вимірювань</summary>
  public class Caption : INotifyPropertyChanged
  {
    /// <summary>
    /// Raised once for every property assignment, even when the same value is assigned again,
    /// because the setters do not compare old and new values.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Backing fields are written in this class only through their matching properties, so every
    /// change raises a notification.
    /// </summary>
    private UnitsValueModel _TemperatureCaption; // Температура
    private UnitsValueModel _DistanceCaption; // Відстань
    private UnitsValueModel _VolumeCaption; // Об'єм
    private UnitsValueModel _AreaCaption; // Площа
    private UnitsValueModel _MassCaption; // Маса
    private UnitsValueModel _ForceCaption; // Сила
    private UnitsValueModel _PowerCaption; // Потужність
    private UnitsValueModel _PressureCaption; // Тиск
    private UnitsValueModel _SpeedCaption; // Швидкість
    private UnitsValueModel _DensityCaption; // Щільність
    private UnitsValueModel _AccelerationCaption; // Прискорення
    private UnitsValueModel _AngleCaption; // Кут
    private UnitsValueModel _TimeCaption; // Час
    private UnitsValueModel _FrequencyCaption; // Частота
    private UnitsValueModel _MolarMassCaption; // Кількість речовини
    private UnitsValueModel _VoltageCaption; // Напруга
    private UnitsValueModel _AmperageCaption; // Струм
    private UnitsValueModel _FlowRateVolumeCaption; // Об'ємна витрата рідини
    private UnitsValueModel _FlowRateMassCaption; // Масова витрата рідини
    private UnitsValueModel _ViscosityCaption;
    private UnitsValueModel _HeatQuantity;          // Енергія
    private UnitsValueModel _DifferentialPressure;  // Перепад тиску


    public Caption()
    {
      // Runs Clear so that views bound right after construction find empty models for the nineteen
      // captions Clear assigns.
      Clear();
    }

    /// <summary>Тиск/перепад тиску</summary>
    public UnitsValueModel DifferentialPressureCaption
    {
      get { return _DifferentialPressure; }
      // The internal setter lets code outside this assembly read captions but not assign them.
      // Within the assembly, captions are assigned through SetCaption and Clear.
      internal set
      {
        _DifferentialPressure = value;
        // The string must equal the property name exactly. A binding listening for
        // DifferentialPressureCaption ignores a notification sent under any other name.
        OnPropertyChanged("DifferentialPressureCaption");
      }
    }

    /// <summary>Кількість теплоти</summary>
    public UnitsValueModel HeatQuantityCaption
    {
      get { return _HeatQuantity; }
      internal set
      {
        // The field is named _HeatQuantity, but the notification must still carry the property
        // name HeatQuantityCaption.
        _HeatQuantity = value;
        OnPropertyChanged("HeatQuantityCaption");
      }
    }

    /// <summary>В'язкість</summary>
    public UnitsValueModel ViscosityCaption
    {
      get { return _ViscosityCaption; }
      internal set
      {
        _ViscosityCaption = value;
        OnPropertyChanged("ViscosityCaption");
      }
    }

    /// <summary> Температура </summary>
    public UnitsValueModel TemperatureCaption
    {
      get { return _TemperatureCaption; }
      internal set
      {
        _TemperatureCaption = value;
        OnPropertyChanged("TemperatureCaption");
      }
    }

    /// <summary> Відстань </summary>
    public UnitsValueModel DistanceCaption
    {
      get { return _DistanceCaption; }
      internal set
      {
        _DistanceCaption = value;
        OnPropertyChanged("DistanceCaption");
      }
    }

    /// <summary> Об'єм </summary>
    public UnitsValueModel VolumeCaption
    {
      get { return _VolumeCaption; }
      internal set
      {
        _VolumeCaption = value;
        OnPropertyChanged("VolumeCaption");
      }
    }

    /// <summary> Площа </summary>
    public UnitsValueModel AreaCaption
    {
      get { return _AreaCaption; }
      internal set
      {
        _AreaCaption = value;
        OnPropertyChanged("AreaCaption");
      }
    }

    /// <summary> Маса </summary>
    public UnitsValueModel MassCaption
    {
      get { return _MassCaption; }
      internal set
      {
        _MassCaption = value;
        OnPropertyChanged("MassCaption");
      }
    }

    /// <summary> Сила </summary>
    public UnitsValueModel ForceCaption
    {
      get { return _ForceCaption; }
      internal set
      {
        _ForceCaption = value;
        OnPropertyChanged("ForceCaption");
      }
    }

    /// <summary> Потужність </summary>
    public UnitsValueModel PowerCaption
    {
      get { return _PowerCaption; }
      internal set
      {
        _PowerCaption = value;
        OnPropertyChanged("PowerCaption");
      }
    }

    /// <summary> Тиск </summary>
    public UnitsValueModel PressureCaption
    {
      get { return _PressureCaption; }
      internal set
      {
        _PressureCaption = value;
        OnPropertyChanged("PressureCaption");
      }
    }

    /// <summary> Швидкість </summary>
    public UnitsValueModel SpeedCaption
    {
      get { return _SpeedCaption; }
      internal set
      {
        _SpeedCaption = value;
        OnPropertyChanged("SpeedCaption");
      }
    }

    /// <summary> Щільність </summary>
    public UnitsValueModel DensityCaption
    {
      get { return _DensityCaption; }
      internal set
      {
        _DensityCaption = value;
        OnPropertyChanged("DensityCaption");
      }
    }

    /// <summary> Прискорення</summary>
    public UnitsValueModel AccelerationCaption
    {
      get { return _AccelerationCaption; }
      internal set
      {
        _AccelerationCaption = value;
        OnPropertyChanged("AccelerationCaption");
      }
    }

    /// <summary> Кут </summary>
    public UnitsValueModel AngleCaption
    {
      get { return _AngleCaption; }
      internal set
      {
        _AngleCaption = value;
        OnPropertyChanged("AngleCaption");
      }
    }

    /// <summary> Час </summary>
    public UnitsValueModel TimeCaption
    {
      get { return _TimeCaption; }
      internal set
      {
        _TimeCaption = value;
        OnPropertyChanged("TimeCaption");
      }
    }

    /// <summary> Частота </summary>
    public UnitsValueModel FrequencyCaption
    {
      get { return _FrequencyCaption; }
      internal set
      {
        _FrequencyCaption = value;
        OnPropertyChanged("FrequencyCaption");
      }
    }

    /// <summary> Молярна маса </summary>
    public UnitsValueModel MolarMassCaption
    {
      get { return _MolarMassCaption; }
      internal set
      {
        _MolarMassCaption = value;
        OnPropertyChanged("MolarMassCaption");
      }
    }

    /// <summary> Напруга </summary>
    public UnitsValueModel VoltageCaption
    {
      get { return _VoltageCaption; }
      internal set
      {
        _VoltageCaption = value;
        OnPropertyChanged("VoltageCaption");
      }
    }

    /// <summary> Струм</summary>
    public UnitsValueModel AmperageCaption
    {
      get { return _AmperageCaption; }
      internal set
      {
        _AmperageCaption = value;
        OnPropertyChanged("AmperageCaption");
      }
    }

    /// <summary> Об'ємна витрата</summary>
    public UnitsValueModel FlowRateVolumeCaption
    {
      get { return _FlowRateVolumeCaption; }
      internal set
      {
        _FlowRateVolumeCaption = value;
        OnPropertyChanged("FlowRateVolumeCaption");
      }
    }

    /// <summary> Масова витрата</summary>
    public UnitsValueModel FlowRateMassCaption
    {
      get { return _FlowRateMassCaption; }
      internal set
      {
        _FlowRateMassCaption = value;
        OnPropertyChanged("FlowRateMassCaption");
      }
    }

    /// <summary>
    /// Single raise point used by every setter, so each notification carries this instance as the
    /// sender.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
      // The null-conditional invoke does nothing when no handler is subscribed. The delegate is
      // read once, so it cannot change between the null test and the call.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Expects the dictionary to hold a converter for each of the 21 UnitsEnum keys read below. A
    /// missing key makes the indexer throw KeyNotFoundException, and a null converter throws on
    /// GetCaption. Each assignment raises its own PropertyChanged, so a full call produces 21
    /// notifications, one per property.
    /// </summary>
    internal void SetCaption(Dictionary<UnitsEnum, Converters.IUnitsConvert> unitsConverter)
    {
      // A null dictionary routes to Clear and returns before any converter is read.
      if (unitsConverter == null)
      {
        Clear();
        return;
      }

      // Assignments run in the order listed, and there is no rollback. If UnitsEnum.Angle were
      // missing, HeatQuantityCaption, DifferentialPressureCaption, AccelerationCaption and
      // AmperageCaption would already hold new captions, and their notifications would have fired
      // before the exception propagates. The remaining properties would keep their previous
      // values.
      HeatQuantityCaption = unitsConverter[UnitsEnum.HeatQuantity].GetCaption();
      DifferentialPressureCaption = unitsConverter[UnitsEnum.DifferentialPressure].GetCaption();
      AccelerationCaption = unitsConverter[UnitsEnum.Acceleration].GetCaption();
      AmperageCaption = unitsConverter[UnitsEnum.Amperage].GetCaption();
      AngleCaption = unitsConverter[UnitsEnum.Angle].GetCaption();
      AreaCaption = unitsConverter[UnitsEnum.Area].GetCaption();
      DensityCaption = unitsConverter[UnitsEnum.Density].GetCaption();
      DistanceCaption = unitsConverter[UnitsEnum.Distance].GetCaption();
      FlowRateMassCaption = unitsConverter[UnitsEnum.FlowRateMass].GetCaption();
      FlowRateVolumeCaption = unitsConverter[UnitsEnum.FlowRateVolume].GetCaption();
      ForceCaption = unitsConverter[UnitsEnum.Force].GetCaption();
      FrequencyCaption = unitsConverter[UnitsEnum.Frequency].GetCaption();
      MassCaption = unitsConverter[UnitsEnum.Mass].GetCaption();
      MolarMassCaption = unitsConverter[UnitsEnum.MolarMass].GetCaption();
      PowerCaption = unitsConverter[UnitsEnum.Power].GetCaption();
      PressureCaption = unitsConverter[UnitsEnum.Pressure].GetCaption();
      SpeedCaption = unitsConverter[UnitsEnum.Speed].GetCaption();
      TemperatureCaption = unitsConverter[UnitsEnum.Temperature].GetCaption();
      TimeCaption = unitsConverter[UnitsEnum.Time].GetCaption();
      VoltageCaption = unitsConverter[UnitsEnum.Voltage].GetCaption();
      VolumeCaption = unitsConverter[UnitsEnum.Volume].GetCaption();

    }

    /// <summary>
    /// Resets captions by assigning a new UnitsValueModel to nineteen properties one after another.
    /// Each property raises its own notification, so listeners refresh once per caption rather than
    /// once per reset.
    /// </summary>
    private void Clear()
    {
      // Assigning through the property rather than the field is what makes bound views see the
      // reset. Writing _TemperatureCaption directly would change the value silently.
      TemperatureCaption = new UnitsValueModel();
      DistanceCaption = new UnitsValueModel();
      VolumeCaption = new UnitsValueModel();
      AreaCaption = new UnitsValueModel();
      MassCaption = new UnitsValueModel();
      ForceCaption = new UnitsValueModel();
      PowerCaption = new UnitsValueModel();
      PressureCaption = new UnitsValueModel();
      SpeedCaption = new UnitsValueModel();
      DensityCaption = new UnitsValueModel();
      AccelerationCaption = new UnitsValueModel();
      AngleCaption = new UnitsValueModel();
      TimeCaption = new UnitsValueModel();
      FrequencyCaption = new UnitsValueModel();
      MolarMassCaption = new UnitsValueModel();
      VoltageCaption = new UnitsValueModel();
      AmperageCaption = new UnitsValueModel();
      FlowRateVolumeCaption = new UnitsValueModel();
      FlowRateMassCaption = new UnitsValueModel();
    }


  }



}
