/*
 * Builds the units page from three tables read through the SQLite access service: units, unit
 * values and unit modes. Load makes one item per mode row, with the unit's display name and the
 * selectable values for that unit. Items edit their mode rows in place, so Save sends those same
 * rows in one update and reports the result. Reload runs Load again and discards unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Units.ViewModels
{
    /// <summary>
    /// One row per quantity of the UnitsModes table: shown as in the device, or in the unit the
    /// user picks. Save writes all rows in one update; the units service reloads on the change.
    /// </summary>
    public class UnitsViewModel : BindableBase
    {
        private readonly ISqliteAccessService _sqliteAccessService;
        private readonly INotificationService _notificationService;
        private IReadOnlyList<UnitsModeItem> _Items;

        public UnitsViewModel(ISqliteAccessService sqliteAccessService, INotificationService notificationService)
        {
            _sqliteAccessService = sqliteAccessService;
            _notificationService = notificationService;
            SaveCommand = new DelegateCommand(Save);
            ReloadCommand = new DelegateCommand(Load);
            // Loading in the constructor means Items is set before the view binds.
            Load();
        }

        public IReadOnlyList<UnitsModeItem> Items
        {
            get => _Items;
            private set => SetProperty(ref _Items, value);
        }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand ReloadCommand { get; }

        private void Load()
        {
            // A null result from GetAll is treated as empty. Units and values are turned into
            // lists because each mode searches them again.
            var units = _sqliteAccessService.Units.GetAll()?.ToList() ?? new List<UnitsModel>();
            var values = _sqliteAccessService.UnitValues.GetAll()?.ToList() ?? new List<UnitsValueModel>();
            var modes = _sqliteAccessService.UnitModes.GetAll() ?? Enumerable.Empty<UnitsModeModel>();
            // The name comes from the Units table row whose Id equals the mode's UnitsId, then the
            // mode's own Units name, else null. For example, a mode with UnitsId 3 and no unit row
            // 3 uses mode.Units?.Name.
            Items = modes.Select(mode => new UnitsModeItem(mode,
                    units.FirstOrDefault(u => u.Id == mode.UnitsId)?.Name ?? mode.Units?.Name,
                    values.Where(v => v.UnitsId == mode.UnitsId).ToList()))
                .ToList();
        }

        private void Save()
        {
            // The items wrap the same mode rows that Load read, so every edit since the last load
            // is included. Update's bool result picks the message.
            if (_sqliteAccessService.UnitModes.Update(Items.Select(e => e.Model).ToList()))
                _notificationService.ShowSuccess("The units are saved.");
            else
                _notificationService.ShowError("The units could not be saved.");
        }
    }

    /// <summary>A quantity's display mode and, for custom settings, its chosen unit.</summary>
    public class UnitsModeItem : BindableBase
    {
        public UnitsModeItem(UnitsModeModel model, string name, IReadOnlyList<UnitsValueModel> values)
        {
            Model = model;
            Name = name;
            Values = values;
        }

        public UnitsModeModel Model { get; }

        public string Name { get; }

        /// <summary>
        /// Offers every value of UnitsModeEnum in declaration order, and each item gets its own
        /// array.
        /// </summary>
        public IReadOnlyList<UnitsModeEnum> Modes { get; } = (UnitsModeEnum[])Enum.GetValues(typeof(UnitsModeEnum));

        public IReadOnlyList<UnitsValueModel> Values { get; }

        public UnitsModeEnum Mode
        {
            get => Model.Mode;
            set
            {
                // An unchanged mode raises nothing.
                if (Model.Mode == value)
                    return;
                // Changing the mode leaves UnitsValueId as it is, so a value picked before stays
                // stored.
                Model.Mode = value;
                RaisePropertyChanged();
                // IsCustom is derived from the mode, so it has to be announced with it.
                RaisePropertyChanged(nameof(IsCustom));
            }
        }

        public bool IsCustom => Model.Mode == UnitsModeEnum.CustomSettings;

        public UnitsValueModel SelectedValue
        {
            // Returns null when no value has a matching Id, including when the stored id is null.
            get => Values.FirstOrDefault(v => v.Id == Model.UnitsValueId);
            set
            {
                // Setting null stores a null id.
                Model.UnitsValueId = value?.Id;
                RaisePropertyChanged();
            }
        }
    }
}
