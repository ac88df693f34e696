/*
 * Backs a dialog for editing an external display's configuration (settings plus an ordered list of
 * screens), storing named configuration sets in SQLite and reading or writing the configuration
 * over Modbus. The dialog receives a configuration object and edits a clone of it in
 * Configuration, while ResultConfiguration keeps the caller's own instance. That instance changes
 * only when a device read or write succeeds. Selecting a stored set deserializes its text into the
 * working copy; saving serializes the working copy back. Command availability is refreshed by hand
 * whenever selection, validity or the connection changes.
 */
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific;
using Telecom.Flowmeter.Modules.ExternalDisplay.Enums;
using Telecom.Flowmeter.Modules.ExternalDisplay.Models;
using Telecom.Flowmeter.Modules.ExternalDisplay.Properties;
using Telecom.Flowmeter.Modules.ExternalDisplay.Utils;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs
{
    /// <summary>
    /// Implements IDialogAware so a dialog service can open it, pass the starting configuration and
    /// close it; INotifyRules is met through IsValid, IsValidChanged and Rules.
    /// </summary>
    internal sealed class ConfigurationViewModel : BindableBase, IDialogAware, INotifyRules
    {
        #region Services

        private readonly INotificationService _notificationService;
        private readonly ISqliteAccessService _sqliteAccessService;
        private readonly ILogger _logger;
        private readonly IModbus _modbusService;
        private readonly IDialogService _dialogService;

        #endregion

        #region Fields

        /// <summary>
        /// Busy overlay state: the text to show and whether the overlay is active.
        /// </summary>
        private Tuple<string, bool> _BusyIndicator;
        private ScreenModel _SelectedScreen;
        private ConfigurationSetModel _SelectedConfigurationSet;
        private ObservableCollection<ConfigurationSetModel> _ConfigurationSets;
        /// <summary>
        /// Working copy that the screens and settings editors change; it starts as a clone of the
        /// configuration passed to the dialog.
        /// </summary>
        private ConfigurationModel _Configuration;
        /// <summary>
        /// The configuration object passed in by the caller, kept by reference so that successful
        /// reads and writes update the caller's model.
        /// </summary>
        private ConfigurationModel _ResultConfiguration;
        private bool _IsValid;

        #endregion

        public ConfigurationViewModel(ISqliteAccessService sqliteAccessService, IModbus modbusService, ILogger logger, IDialogService dialogService, INotificationService notificationService)
        {
            // Every dependency is checked before any field is set, so a missing service fails
            // construction at once.
            if (null == notificationService)
            {
                throw new ArgumentNullException(nameof(notificationService));
            }
            else if (null == sqliteAccessService)
            {
                throw new ArgumentNullException(nameof(sqliteAccessService));
            }
            else if (null == logger)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            else if (null == modbusService)
            {
                throw new ArgumentNullException(nameof(modbusService));
            }
            else if (null == dialogService)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            _notificationService = notificationService;
            _sqliteAccessService = sqliteAccessService;
            _logger = logger;
            _modbusService = modbusService;
            _dialogService = dialogService;

            // The save commands read IsValid each time they are evaluated, so they must be
            // re-queried through FireExecuteConfigurationChanged whenever validity changes.
            Func<bool> canBeSaved = new Func<bool>(() => IsValid);
            CreateConfigurationCommand = new DelegateCommand(CreateConfigurationExecute);
            EditConfigurationCommand = new DelegateCommand(EditConfigurationExecute, () => null != SelectedConfigurationSet);
            RemoveConfigurationCommand = new DelegateCommand(RemoveConfigurationExecute, () => null != SelectedConfigurationSet);
            SaveConfigurationCommand = new DelegateCommand(SaveConfigurationExecute, () => (null != SelectedConfigurationSet) && canBeSaved());
            SaveAsConfigurationCommand = new DelegateCommand(SaveAsConfigurationExecute, canBeSaved);
            Func<bool> isSelectedScreen = new Func<bool>(() => null != SelectedScreen);
            // Compares the selected screen's number with a given number; the move commands use it
            // against the lowest and highest numbers in the list.
            Func<int, bool> selectedScreenNotEqual = new Func<int, bool>((int number) => !string.Equals(SelectedScreen.Number, number));

            // Adding a screen needs only a working configuration, which exists after
            // OnDialogOpened supplies one.
            AddCommand = new DelegateCommand(AddScreenExecute, () => Configuration != null);
            EditCommand = new DelegateCommand(EditScreenExecute, () => isSelectedScreen());
            DeleteCommand = new DelegateCommand(DeleteScreenExecute, () => isSelectedScreen());
            // Moving up is disabled when the selected screen already has the smallest number; for
            // numbers 1, 2, 3 with screen 1 selected, the command is off.
            MoveUpCommand = new DelegateCommand(MoveUpScreenExecute, () => isSelectedScreen() && selectedScreenNotEqual(Configuration.Screens.Min(e => e.Number)));
            MoveDownCommand = new DelegateCommand(MoveDownScreenExecute, () => isSelectedScreen() && selectedScreenNotEqual(Configuration.Screens.Max(e => e.Number)));

            // Subscribed for the life of the dialog and removed again in OnDialogClosed.
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            // Device exchange commands depend on the live connection, so ConnectionChanged
            // re-queries them.
            ReadCommand = new DelegateCommand(ReadExecute, () => _modbusService.IsConnected);
            WriteCommand = new DelegateCommand(WriteExecute, () => IsValid && _modbusService.IsConnected);

            CloseCommand = new DelegateCommand(CloseExecute);

            // Commands must exist before Init runs, because later selection changes raise
            // CanExecuteChanged on them.
            Init();
        }

        #region Properties

        /// <summary>
        /// The event fires only when SetProperty reports a real change, so assigning the same value
        /// twice raises it once.
        /// </summary>
        public bool IsValid { get => _IsValid; set { if (SetProperty(ref _IsValid, value)) IsValidChanged?.Invoke(this, EventArgs.Empty); } }
        public event EventHandler IsValidChanged;
        public Dictionary<string, bool> Rules { get; set; }
        /// <summary>
        /// Setting this raises change notification only when the instance is replaced;
        /// LoadParameters and ReadExecute swap its Settings and Screens in place instead.
        /// </summary>
        public ConfigurationModel Configuration { get => _Configuration; set => SetProperty(ref _Configuration, value); }
        public ConfigurationModel ResultConfiguration { get => _ResultConfiguration; set => SetProperty(ref _ResultConfiguration, value); }
        public ScreenModel SelectedScreen
        {
            get => _SelectedScreen;

            set
            {
                // The screen commands are re-queried after every assignment, even when the value
                // did not change.
                SetProperty(ref _SelectedScreen, value);
                FireExecuteScreenChanged();
            }
        }

        public DelegateCommand CreateConfigurationCommand { get; }
        public DelegateCommand EditConfigurationCommand { get; }
        public DelegateCommand RemoveConfigurationCommand { get; }
        public DelegateCommand SaveConfigurationCommand { get; }
        public DelegateCommand SaveAsConfigurationCommand { get; }

        public DelegateCommand AddCommand { get; }
        public DelegateCommand EditCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        public DelegateCommand MoveUpCommand { get; }
        public DelegateCommand MoveDownCommand { get; }

        public DelegateCommand ReadCommand { get; }
        public DelegateCommand WriteCommand { get; }
        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// Exposes the shared range limits for bindings; AddScreenExecute also uses its MaxScreens
        /// limit.
        /// </summary>
        public ConstantsRangeValues RangeValuesConstants => ConstantsRangeValues.Instance;

        public ObservableCollection<ConfigurationSetModel> ConfigurationSets
        {
            get => _ConfigurationSets;
            set => SetProperty(ref _ConfigurationSets, value);
        }

        public ConfigurationSetModel SelectedConfigurationSet
        {
            get => _SelectedConfigurationSet;

            // Selecting a set loads its stored text into the working configuration and then
            // re-queries the commands that need a selection; setting null skips the load but still
            // refreshes the commands.
            set
            {
                SetProperty(ref _SelectedConfigurationSet, value);

                LoadParameters();

                FireExecuteConfigurationChanged();
            }
        }

        public Tuple<string, bool> BusyIndicator
        {
            get => _BusyIndicator;
            set => SetProperty(ref _BusyIndicator, value);
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Runs after the dialog has its configuration, so commands that depend on Configuration
        /// can now be enabled; the validity handler is attached here and detached in
        /// OnDialogClosed.
        /// </summary>
        private void OnLoaded()
        {
            FireExecuteConfigurationChanged();
            FireExecuteScreenChanged();

            IsValidChanged += Notification_IsValidChanged;
        }

        /// <summary>
        /// Write and both save commands depend on IsValid, so they are re-queried whenever it
        /// changes.
        /// </summary>
        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            WriteCommand.RaiseCanExecuteChanged();
            FireExecuteConfigurationChanged();
        }

        private void ModbusService_ConnectionChanged(Services.Modbus.EventArgs.ConnectDeviceEventArg status)
        {
            ReadCommand.RaiseCanExecuteChanged();
            WriteCommand.RaiseCanExecuteChanged();
        }

        #endregion

        /// <summary>
        /// Fills the list of stored sets for the external display device type; no set is selected,
        /// so the working configuration stays as the caller supplied it.
        /// </summary>
        private void Init()
        {
            ConfigurationSets = new ObservableCollection<ConfigurationSetModel>();
            ConfigurationSets.AddRange(_sqliteAccessService.ConfigurationSets.GetAllByDeviceType(DeviceTypeEnum.ExternalDisplay));
        }

        /// <summary>
        /// Copies the deserialized Settings and Screens into the existing Configuration instance
        /// rather than replacing it, so the working copy keeps its identity apart from
        /// ResultConfiguration.
        /// </summary>
        private async void LoadParameters()
        {
            if (null == SelectedConfigurationSet)
            {
                return;
            }

            // Deserialization is awaited, so the copy happens after the setter has already
            // returned and the commands have been refreshed.
            ConfigurationModel configuration = await SettingsSerializer.DeserializeAsync<ConfigurationModel>(SelectedConfigurationSet.Configuration);
            if (null == configuration)
            {
                // Text that yields nothing leaves an empty SettingsModel and no screens, not the
                // defaults used for a new set.
                Configuration.Settings        = new SettingsModel();
                Configuration.Screens         = new ScreenCollection();
            }
            else
            {
                Configuration.Settings        = configuration.Settings;
                Configuration.Screens         = configuration.Screens;
            }
        }

        #region Command handlers

        /// <summary>Создание нового конфигуратора.</summary>
        public void CreateConfigurationExecute()
        {
            DialogParameters dialogParameters = new DialogParameters();
            dialogParameters.Add("title", Resources.TitleConfigurationCreate);
            dialogParameters.Add("isNew", true);

            // The callback runs after the modal dialog closes; only an OK result creates a set.
            _dialogService.ShowDialog(nameof(Dialogs.ConfigurationSetEditView), dialogParameters, async dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                // The name is optional in the result; a missing or blank name becomes "new
                // configuration".
                string configurationName = null;
                if (dialogResult.Parameters.ContainsKey("name"))
                {
                    configurationName = dialogResult.Parameters.GetValue<string>("name");
                }

                DeviceTypeModel deviceType = _sqliteAccessService.DeviceTypes.GetByCode(DeviceTypeEnum.ExternalDisplay);
                // A new set starts with default settings and an empty screen list, serialized into
                // its Configuration text.
                ConfigurationSetModel entity = new ConfigurationSetModel()
                {
                    Name                        = string.IsNullOrWhiteSpace(configurationName) ? "new configuration" : configurationName,
                    DeviceTypeId                = deviceType.Id,
                    Configuration               = await SettingsSerializer.SerializeAsync(new ConfigurationModel()
                    {
                        Settings                  = SettingsModel.CreateDefault(),
                        Screens                   = new ScreenCollection()
                    })
                };

                // The entity returned by Add is the one kept and listed, not the one passed in.
                entity = _sqliteAccessService.ConfigurationSets.Add(entity);
                ConfigurationSets.Add(entity);

                // Selecting the new set runs LoadParameters, which replaces the working
                // configuration with the stored defaults.
                SelectedConfigurationSet = entity;
            });
        }

        /// <summary>Реадактирование конфигурации.</summary>
        public void EditConfigurationExecute()
        {
            // Only the name is edited here; the stored configuration text is left as it is.
            DialogParameters dialogParameters = new DialogParameters()
            {
                { "title", Resources.TitleConfigurationEdit },
                { "name", SelectedConfigurationSet.Name },
            };

            _dialogService.ShowDialog(nameof(Dialogs.ConfigurationSetEditView), dialogParameters, dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    SelectedConfigurationSet.Name = dialogResult.Parameters.GetValue<string>("name");

                    _sqliteAccessService.ConfigurationSets.Update(SelectedConfigurationSet);
                }
            });
        }

        /// <summary>Удаление конфигурации.</summary>
        public void RemoveConfigurationExecute()
        {
            // Any answer other than Yes, including Cancel or closing the box, aborts the removal.
            if (MessageBoxResult.Yes != MessageBox.Show(Resources.MessageConfirmRemoveAction, Resources.TitleConfirmAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                return;
            }

            // The list and selection change only when the database delete reports success, so a
            // failed delete leaves the set visible.
            if (_sqliteAccessService.ConfigurationSets.Delete(SelectedConfigurationSet))
            {
                ConfigurationSets.Remove(SelectedConfigurationSet);
                // Clearing the selection disables the commands that need a set; LoadParameters
                // returns early and the working configuration keeps its content.
                SelectedConfigurationSet = null;
            }
        }

        /// <summary>Сохранение конфигурации.</summary>
        public async void SaveConfigurationExecute()
        {
            // Overwrites the selected set's stored text with the working configuration after a Yes
            // answer; other answers leave the database untouched.
            if (MessageBoxResult.Yes != MessageBox.Show(Resources.MessageConfirmReplaceAction, Resources.TitleConfirmAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                return;
            }

            // This is the same object as SelectedConfigurationSet, so the Update below persists
            // the new text.
            ConfigurationSetModel entityToSave = SelectedConfigurationSet;
            entityToSave.Configuration = await SettingsSerializer.SerializeAsync(Configuration);

            _sqliteAccessService.ConfigurationSets.Update(SelectedConfigurationSet);
        }

        /// <summary>Сохранить конфигурацию как...</summary>
        public void SaveAsConfigurationExecute()
        {
            // The existing sets are passed so the save dialog can offer overwriting one of them as
            // well as creating a new one.
            DialogParameters dialogParameters = new DialogParameters()
            {
                { "title", Resources.TitleConfigurationSaveAs },
                { "isNew", true },
                { "configurationSets", ConfigurationSets },
            };

            // Opened non-modally, so the callback may run while the user keeps working in this
            // dialog.
            _dialogService.Show(nameof(Dialogs.ConfigurationSetSaveView), dialogParameters, async dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                // The save dialog returns its own view model, which says whether a new set is
                // wanted and, if not, which existing set to overwrite.
                ConfigurationSetSaveViewModel viewModel = dialogResult.Parameters.GetValue<ConfigurationSetSaveViewModel>("viewModel");

                ConfigurationSetModel saveTo;
                if (viewModel.IsNew)
                {
                    DeviceTypeModel deviceType = _sqliteAccessService.DeviceTypes.GetByCode(DeviceTypeEnum.ExternalDisplay);
                    saveTo = new ConfigurationSetModel()
                    {
                        Name                  = string.IsNullOrWhiteSpace(viewModel.Name) ? "new configuration" : viewModel.Name,
                        DeviceTypeId          = deviceType.Id
                    };
                }
                else
                {
                    saveTo = viewModel.ConfigurationSet;
                }

                // Both branches store the working configuration as serialized text before it is
                // persisted.
                saveTo.Configuration      = await SettingsSerializer.SerializeAsync(Configuration);

                if (viewModel.IsNew)
                {
                    saveTo = _sqliteAccessService.ConfigurationSets.Add(saveTo);
                    ConfigurationSets.Add(saveTo);
                }
                else
                {
                    _sqliteAccessService.ConfigurationSets.Update(saveTo);
                }

                // Selecting the saved set reloads the working configuration from the text just
                // written.
                SelectedConfigurationSet = saveTo;
            });
        }

        private void AddScreenExecute()
        {
            // The new screen is numbered one past the current count; with 3 screens it gets 4, and
            // the add is refused if that passes MaxScreens.
            int screenNumber = Configuration.Screens.Count + 1;
            if (screenNumber > RangeValuesConstants.MaxScreens)
            {
                MessageBox.Show(Resources.MessageMaxScreenExceeded, Resources.TitleInformation, MessageBoxButton.OK, MessageBoxImage.Information);

                return;
            }

            ScreenModel newScreen = ScreenEditViewModel.CreateDefault(screenNumber);

            DialogParameters dialogParameters = new DialogParameters()
            {
                { "title", Resources.TitleAddScreen },
                { "screen", newScreen },
                { "isNewScreen", true },
                { "selectedDataGroup", HartDataGroupEnum.Temperature },
            };

            // Non-modal; the screen is added only when the dialog closes with OK.
            _dialogService.Show(nameof(Dialogs.ScreenEditView), dialogParameters, dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    ScreenModel screen = dialogResult.Parameters.GetValue<ScreenModel>("screen");

                    // Display fields are copied into a fresh ScreenModel instead of adding the
                    // dialog's object; Number is not copied from it.
                    ScreenModel addedScreen = new ScreenModel()
                    {
                        ParameterNameRu               = screen.ParameterNameRu,
                        ParameterNameEn               = screen.ParameterNameEn,
                        RegAddress                    = screen.RegAddress,
                        DataType                      = screen.DataType,
                        DataUnit                      = screen.DataUnit,
                        DecimalPointPosition          = screen.DecimalPointPosition,
                        AdjustFactor                  = screen.AdjustFactor,
                        RangeBarMaxValue              = screen.RangeBarMaxValue,
                        RangeBarMinValue              = screen.RangeBarMinValue,
                    };

                    Configuration.Screens.Add(addedScreen);
                }
            });
        }

        private void EditScreenExecute()
        {
            // The dialog gets the selected screen object itself as its starting values.
            DialogParameters dialogParameters = new DialogParameters()
            {
                { "title", Resources.TitleEditScreen },
                { "screen", SelectedScreen }
            };

            // Captured now so the callback updates the screen that was selected when the dialog
            // opened, even if the selection changes while this non-modal dialog is open.
            ScreenModel editedScreen = SelectedScreen;
            _dialogService.Show(nameof(Dialogs.ScreenEditView), dialogParameters, dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    ScreenModel screen = dialogResult.Parameters.GetValue<ScreenModel>("screen");

                    // Number is copied back as well, so the edit dialog may renumber the screen.
                    editedScreen.Number                        = screen.Number;

                    editedScreen.ParameterNameRu               = screen.ParameterNameRu;
                    editedScreen.ParameterNameEn               = screen.ParameterNameEn;
                    editedScreen.RegAddress                    = screen.RegAddress;
                    editedScreen.DataType                      = screen.DataType;
                    editedScreen.DataUnit                      = screen.DataUnit;
                    editedScreen.DecimalPointPosition          = screen.DecimalPointPosition;
                    editedScreen.AdjustFactor                  = screen.AdjustFactor;
                    editedScreen.RangeBarMaxValue              = screen.RangeBarMaxValue;
                    editedScreen.RangeBarMinValue              = screen.RangeBarMinValue;
                }
            });
        }

        private void DeleteScreenExecute()
        {
            Configuration.Screens.Remove(SelectedScreen);

            // Re-queried because the removed screen may still be selected, and the first and last
            // numbers used by the move commands may have changed.
            FireExecuteScreenChanged();
        }

        private void MoveUpScreenExecute()
        {
            Configuration.Screens.MoveUp(SelectedScreen);

            // Selection stays the same but its position changes, so only the move commands need
            // re-querying.
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        private void MoveDownScreenExecute()
        {
            Configuration.Screens.MoveDown(SelectedScreen);

            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        private async void ReadExecute()
        {
            // Shows the busy overlay for the whole exchange; it is cleared after the try/catch on
            // success, on a null result and on an exception alike.
            BusyIndicator = new Tuple<string, bool>(Resources.BusyContentReadProcessing, true);
            try
            {
                // The provider is disposed after each read, whether or not it succeeds.
                using (ConfigurationDataProvider dataProvider = new ConfigurationDataProvider(_modbusService, _logger))
                {
                    ConfigurationModel configuration = await dataProvider.ReadFromDevice();
                    if (null == configuration)
                    {
                        // A null configuration from the device is treated as an exchange failure
                        // and leaves the working configuration as it was.
                        _notificationService.ShowError(Resources.MessageExchangeError, true);
                    }
                    else
                    {
                        // The data now comes from the device rather than a stored set, so the
                        // selection is cleared before the working copy is replaced.
                        SelectedConfigurationSet = null;

                        Configuration.Settings        = configuration.Settings;
                        Configuration.Screens         = configuration.Screens;

                        // The caller's object gets clones, so later edits to the working copy do
                        // not reach it until another successful read or write.
                        ResultConfiguration.Settings  = (SettingsModel)configuration.Settings.Clone();
                        ResultConfiguration.Screens   = (ScreenCollection)configuration.Screens.Clone();

                        _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the exchange is reported to the user and logged instead of
                // escaping this async void handler.
                _notificationService.ShowError(Resources.MessageExchangeError, true);

                _logger.Error(ex);
            }

            BusyIndicator = new Tuple<string, bool>(null, false);
        }

        private async void WriteExecute()
        {
            // Only a Yes answer starts the write; the command is also enabled only while the
            // configuration is valid and the device is connected.
            if (MessageBoxResult.Yes != MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                return;
            }

            BusyIndicator = new Tuple<string, bool>(Resources.BusyContentWriteProcessing, true);
            try
            {
                using (ConfigurationDataProvider dataProvider = new ConfigurationDataProvider(_modbusService, _logger))
                {
                    // A false result means the device exchange failed; the caller's object is left
                    // unchanged in that case.
                    bool result = await dataProvider.WriteToDevice(Configuration);
                    if (result)
                    {
                        _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);

                        // After a successful write the caller's object receives clones of what was
                        // written.
                        ResultConfiguration.Settings  = (SettingsModel)Configuration.Settings.Clone();
                        ResultConfiguration.Screens   = (ScreenCollection)Configuration.Screens.Clone();
                    }
                    else
                    {
                        _notificationService.ShowError(Resources.MessageExchangeError, true);
                    }
                }
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(Resources.MessageExchangeError, true);

                _logger.Error(ex);
            }

            BusyIndicator = new Tuple<string, bool>(null, false);
        }

        private void CloseExecute()
        {
            // Closes with Cancel in every case; the caller's object already holds whatever a
            // successful read or write put there.
            RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        #endregion

        /// <summary>Возбуждает событие CanExecuteChanged для команд управления экранами.</summary>
        private void FireExecuteScreenChanged()
        {
            AddCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>Возбуждает событие CanExecuteChanged для команд управления конфигурациями.</summary>
        private void FireExecuteConfigurationChanged()
        {
            CreateConfigurationCommand.RaiseCanExecuteChanged();
            EditConfigurationCommand.RaiseCanExecuteChanged();
            RemoveConfigurationCommand.RaiseCanExecuteChanged();
            SaveConfigurationCommand.RaiseCanExecuteChanged();
            SaveAsConfigurationCommand.RaiseCanExecuteChanged();
        }

        #region IDialogAware

        public string Title => Resources.TitleCommonConfigure;

        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// The dialog can always be closed, even during a device exchange.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Detaches both handlers attached by the constructor and OnLoaded, so the Modbus
            // service no longer calls into this closed dialog.
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;

            IsValidChanged -= Notification_IsValidChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Without a "configuration" parameter, Configuration and ResultConfiguration stay null
            // and only the null-safe commands act.
            if (parameters.ContainsKey("configuration"))
            {
                ConfigurationModel configuration = parameters.GetValue<ConfigurationModel>("configuration");

                // The working copy is a clone so edits do not reach the caller until a device read
                // or write succeeds; ResultConfiguration keeps the original instance.
                Configuration         = (ConfigurationModel)configuration.Clone();
                ResultConfiguration   = configuration;
            }

            OnLoaded();
        }

        #endregion
    }
}
