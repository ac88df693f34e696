/*
 * Backs a Prism dialog that edits one external-display screen entry: the view sets the view model
 * valid once it is attached, and OnDialogOpened fills the title, screen, new-screen flag and data
 * group from the dialog parameters. Picking a data group loads that group's unit list from
 * ScreenDataCatalog, which refreshes SelectedDataUnit, and SelectedDataUnit reads and writes
 * Screen.DataUnit directly. Apply closes with OK and hands back the edited Screen under the key
 * "screen", while Close closes with Cancel and returns nothing. MapFrom and CreateDefault build a
 * view model or screen outside the dialog flow.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific;
using Telecom.Flowmeter.Modules.ExternalDisplay.Enums;
using Telecom.Flowmeter.Modules.ExternalDisplay.Models;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs
{
    public partial class ScreenEditView : System.Windows.Controls.UserControl
    {
        public ScreenEditView()
        {
            this.InitializeComponent();
            // Every field is a list choice or a number the binding converts, so the form is valid
            // as soon as it shows its view model.
            this.DataContextChanged += (sender, e) =>
            {
                // A null data context, or one that does not implement INotifyRules, is left
                // untouched.
                if (e.NewValue is INotifyRules rules)
                    rules.IsValid = true;
            };
        }
    }

    /// <summary>
    /// IDialogAware lets the Prism dialog service open and close this view model, and INotifyRules
    /// exposes the validity flag the view sets.
    /// </summary>
    internal sealed class ScreenEditViewModel : BindableBase, IDialogAware, INotifyRules
    {
        /// <summary>
        /// Событие изменения значения поля IsValid
        /// </summary>
        public event EventHandler IsValidChanged;

        /// <summary>
        /// Событие закрытия окна
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        private bool _IsValid;
        private bool _IsNewScreen;
        private HartDataGroupEnum? _SelectedDataGroup;
        private ScreenModel _Screen;
        private List<ItemDescriptor<ushort, HartDataGroupEnum>> _DataUnits;
        private string _Title;

        public ScreenEditViewModel()
        {
            // Subscribes to its own event so any change of IsValid makes bound controls re-query
            // ApplyCommand; OnDialogClosed removes this handler.
            this.IsValidChanged += Notification_IsValidChanged;

            // The command has no CanExecute predicate, so it stays enabled and ApplyExecute checks
            // IsValid itself.
            this.ApplyCommand = new DelegateCommand(this.ApplyExecute);
            this.CloseCommand = new DelegateCommand(this.CloseExecute);
        }

        private void ApplyExecute()
        {
            // When invalid, Apply does nothing and the dialog stays open.
            if (!this.IsValid)
                return;

            DialogParameters parameters = new DialogParameters();
            // The same Screen instance edited in the form is returned, and the caller reads it
            // back under the same "screen" key.
            parameters.Add(@"screen", this.Screen);
            this.RequestClose.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        private void CloseExecute()
        {
            // A Cancel result carries no parameters, so the caller receives no screen.
            this.RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
             this.ApplyCommand.RaiseCanExecuteChanged();
        }

        public ConstantsRangeValues RangeValuesConstants => ConstantsRangeValues.Instance;

        /// <summary>
        /// Takes the first entry of the catalog's data type and decimal point lists, an adjust
        /// factor of 1, data unit 32 and the given number.
        /// </summary>
        public static ScreenModel CreateDefault(int number)
        {
            var screen = new ScreenModel
            {
                DataType = ScreenDataCatalog.DataTypes[0].Value,
                DecimalPointPosition = ScreenDataCatalog.DecimalPointPositions[0].Value,
                AdjustFactor = 1,
                DataUnit = 32,
                Number = number,
            };
            return screen;
        }

        /// <summary>
        /// Copies the listed fields into a new ScreenModel so edits don't reach the passed model
        /// unless the caller takes the applied result. The group is the first catalog group whose
        /// unit list holds model.DataUnit, or null if none does. The title is left unset.
        /// </summary>
        public static ScreenEditViewModel MapFrom(ScreenModel model)
        {
            var screen = new ScreenModel
            {
                Number = model.Number,
                ParameterNameRu = model.ParameterNameRu,
                ParameterNameEn = model.ParameterNameEn,
                RegAddress = model.RegAddress,
                DataType = model.DataType,
                DataUnit = model.DataUnit,
                DecimalPointPosition = model.DecimalPointPosition,
                AdjustFactor = model.AdjustFactor,
                RangeBarMaxValue = model.RangeBarMaxValue,
                RangeBarMinValue = model.RangeBarMinValue,                
            };

            var viewModel = new ScreenEditViewModel
            {
                IsNewScreen = false,
                SelectedDataGroup = ScreenDataCatalog.DictionaryUnits.SelectMany(e => e.Value).FirstOrDefault(e => e.Value == model.DataUnit)?.Group,
                Screen = screen,
            };

            return viewModel;
        }

        public ushort? SelectedDataUnit
        {
            get
            {
                // Returns null when no unit list is loaded or the current unit is not in it. For
                // example, after switching to a group that lacks the unit, the selection shows
                // empty while Screen.DataUnit keeps its old value.
                if (DataUnits == null || !DataUnits.Any(e => e.Value == Screen.DataUnit))
                    return null;

                return Screen.DataUnit;
            }
            // Writes into Screen.DataUnit without raising a change notification for
            // SelectedDataUnit itself.
            set => this.Screen.DataUnit = value.Value;
        }
        public List<ItemDescriptor<ushort, HartDataGroupEnum>> DataUnits
        {
            get => _DataUnits;
            set
            {
                // A new list re-raises SelectedDataUnit so the bound selection is checked against
                // it.
                if (SetProperty(ref _DataUnits, value))
                    RaisePropertyChanged(nameof(SelectedDataUnit));
            }
        }
        public HartDataGroupEnum? SelectedDataGroup
        {
            get => _SelectedDataGroup;
            set
            {
                // Only an actual change reloads the units, and a null group clears the list.
                if (SetProperty(ref _SelectedDataGroup, value))
                    this.DataUnits = value == null ? null : ScreenDataCatalog.DictionaryUnits[value.Value];
            }
        }
        
        public ScreenModel Screen
        {
            get => _Screen;
            set => SetProperty(ref _Screen, value);
        }

        public bool IsNewScreen
        {
            get => _IsNewScreen;
            set => SetProperty(ref _IsNewScreen, value);
        }
        
        public Dictionary<string, bool> Rules { get; set; }
        public DelegateCommand ApplyCommand { get; }
        public DelegateCommand CloseCommand { get; }

        public bool IsValid
        {
            get => this._IsValid;
            set
            {
                // IsValidChanged fires only when the value really changes.
                if (SetProperty(ref _IsValid, value))
                    IsValidChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public bool CanCloseDialog()
        {
            // Closing is never blocked.
            return true;
        }

        public void OnDialogClosed()
        {
            this.IsValidChanged -= Notification_IsValidChanged;
        }
        
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The title is read every time, and the other values only when present. Screen is set
            // before the data group because setting the group refreshes SelectedDataUnit, whose
            // getter reads Screen.
            this.Title = parameters.GetValue<string>(@"title");
            if (parameters.ContainsKey(@"screen"))
                this.Screen = parameters.GetValue<ScreenModel>(@"screen");
            if (parameters.ContainsKey(@"isNewScreen"))
                this.IsNewScreen = parameters.GetValue<bool>(@"isNewScreen");
            if (parameters.ContainsKey(@"selectedDataGroup"))
                this.SelectedDataGroup = parameters.GetValue<HartDataGroupEnum>(@"selectedDataGroup");
        }
    }
}
