using Prism.Mvvm;
using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models
{
    /// <summary>
    /// Модель состава газа
    /// </summary>
    internal class GasComposition : BindableBase
    {
        private string _name;
        private string _formula;
        private float _fraction;

        /// <summary>
        /// Событие, возникающее при изменении объемных долей компонентов
        /// </summary>
        public event EventHandler FractionChanged;

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Формула
        /// </summary>
        public string Formula
        {
            get { return _formula; }
            set { SetProperty(ref _formula, value); }
        }

        /// <summary>
        /// Содержание компонента
        /// </summary>
        public float Fraction
        {
            get { return _fraction; }
            set 
            { 
                // FractionChanged fires after every assignment, even when SetProperty kept the old
                // value and raised no PropertyChanged, so handlers see the new fraction but may
                // run when nothing changed.
                SetProperty(ref _fraction, value);

                FractionChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Имя поля <see cref="Name"/>
        /// </summary>
        public static string NameField => nameof(Name);

        /// <summary>
        /// Имя поля <see cref="Formula"/>
        /// </summary>
        public static string FormulaField => nameof(Formula);

        /// <summary>
        /// Имя поля <see cref="Fraction"/>
        /// </summary>
        public static string FractionField => nameof(Fraction);

        /// <summary>
        /// Тип поля <see cref="Name"/>
        /// </summary>
        public static Type NameType => GetElementType(NameField);

        /// <summary>
        /// Тип поля <see cref="Formula"/>
        /// </summary>
        public static Type FormulaType => GetElementType(FormulaField);

        /// <summary>
        /// Тип поля <see cref="Fraction"/>
        /// </summary>
        public static Type FractionType => GetElementType(FractionField);

        /// <summary>
        /// The names come from nameof, so the lookup always finds a public property and never
        /// returns null; the reflection runs again on each read of NameType, FormulaType or
        /// FractionType.
        /// </summary>
        private static Type GetElementType(string propertyName) =>
            typeof(GasComposition).GetProperty(propertyName)?.PropertyType;
    }
}
