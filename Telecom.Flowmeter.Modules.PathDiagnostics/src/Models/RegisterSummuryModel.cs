/*
 * Holds a named pair of register readings, one per sensor, and exposes each as a display value for
 * data binding. Assigning SensorA or SensorB converts that register's raw value to its system type
 * and passes it through the optional Formating delegate. SensorsRaisePropertyChanged reruns the
 * same conversion for both sensors, so displays can follow register values that change without the
 * registers being reassigned.
 */
using Prism.Mvvm;
using System;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models
{
    public class RegisterSummuryModel : BindableBase
    {
        #region Поля

        private string _Name;
        private RegisterModel _SensorA;
        private RegisterModel _SensorB;
        private object _SensorADisplay;
        private object _SensorBDisplay;
        #endregion

        #region Свойства

        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        public RegisterModel SensorA
        {
            get { return _SensorA; }
            set
            {
                SetProperty(ref _SensorA, value);
                // A null register or a null Value leaves the previous display value in place
                // instead of clearing it.
                if (SensorA != null && SensorA.Value != null)
                {
                    // The register's RegisterSystemType, reached through the BaseRegisterModel
                    // cast, decides the type the raw value is converted to before formatting.
                    SensorADisplay = GetValue(SensorA.Value.Convert(((BaseRegisterModel)SensorA).RegisterSystemType));
                }
            }
        }
        public RegisterModel SensorB
        {
            get { return _SensorB; }
            set
            {
                SetProperty(ref _SensorB, value);
                if (SensorB != null && SensorB.Value != null)
                {
                    SensorBDisplay = GetValue(SensorB.Value.Convert(((BaseRegisterModel)SensorB).RegisterSystemType));
                }
            }
        }

        public Func<object, object> Formating { get; private set; }

        public object SensorADisplay
        {
            get { return _SensorADisplay; }
            set { SetProperty(ref _SensorADisplay, value); }
        }

        public object SensorBDisplay
        {
            get { return _SensorBDisplay; }
            set { SetProperty(ref _SensorBDisplay, value); }
        }

        #endregion

        public RegisterSummuryModel(Func<object, object> formating)
        {
            Formating = formating;
        }

        /// <summary>
        /// With this constructor Formating stays null, so GetValue returns converted values
        /// unformatted.
        /// </summary>
        public RegisterSummuryModel()
        {
        }

        /// <summary>
        /// Recomputes both display values from the current register values; a sensor that is null
        /// or has no value keeps its last display value.
        /// </summary>
        public void SensorsRaisePropertyChanged()
        {
            if (SensorA != null && SensorA.Value != null)
            {
                SensorADisplay = GetValue(SensorA.Value.Convert(((BaseRegisterModel)SensorA).RegisterSystemType));
            }
            if (SensorB != null && SensorB.Value != null)
            {
                SensorBDisplay = GetValue(SensorB.Value.Convert(((BaseRegisterModel)SensorB).RegisterSystemType));
            }
        }

        #region Методы
        /// <summary>
        /// Returns the converted value as is when no Formating delegate was supplied, otherwise
        /// whatever the delegate returns.
        /// </summary>
        private object GetValue(object value)
        {
            if (Formating == null)
            {
                return value;
            }
            return Formating(value);
        }
        #endregion
    }
}
