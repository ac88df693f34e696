/*
 * Drives a Prism dialog where the user picks device registers, either one by one or through named
 * register groups stored by a GroupRegistersLoader. OnDialogOpened receives the full register list
 * and the registers chosen earlier, copies that earlier choice onto the full list, and then loads
 * the saved groups. AcceptExecute returns the selected registers; Cancel or a Modbus disconnection
 * closes the dialog without them. The group commands either build GroupRegistersModel objects from
 * the IsSelected flags of AllRegisters or apply a group's register names back onto those flags,
 * and each successful save refreshes GroupsOfRegisters. Two search texts filter registers and
 * groups by setting each item's Visibility on a background task, and the check-all commands work
 * on the same flags.
 */
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.DeviceRegisters.GroupRegistersLoader;
using Telecom.Flowmeter.Modules.DeviceRegisters.Models;
using Telecom.Flowmeter.Modules.DeviceRegisters.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels
{
    public class DeviceRegisterSelectionViewModel : BindableBase, IDialogAware
    {
        #region Публичные свойства

        /// <summary>
        /// Every closing path in this class raises this event, and the Prism dialog host subscribes
        /// to it. It is invoked without a null check, so the host must hook it before any command
        /// or disconnection can fire.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        #region Команды

        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            set => SetProperty(ref _AcceptCommand, value);
        }

        public DelegateCommand CancelCommand
        {
            get => _CancelCommand;
            set => SetProperty(ref _CancelCommand, value);
        }

        public DelegateCommand OpenFileWithGroupsCommand
        {
            get => _OpenFileWithGroupsCommand;
            set => SetProperty(ref _OpenFileWithGroupsCommand, value);
        }

        public DelegateCommand LoadGroupRegistersCommand
        {
            get => _LoadGroupRegistersCommand;
            set => SetProperty(ref _LoadGroupRegistersCommand, value);
        }

        public DelegateCommand SaveGroupRegistersCommand
        {
            get => _SaveGroupRegistersCommand;
            set => SetProperty(ref _SaveGroupRegistersCommand, value);
        }

        public DelegateCommand CopyGroupRegistersCommand
        {
            get => _CopyGroupRegistersCommand;
            set => SetProperty(ref _CopyGroupRegistersCommand, value);
        }

        public DelegateCommand RenameGroupRegistersCommand
        {
            get => _RenameGroupRegistersCommand;
            set => SetProperty(ref _RenameGroupRegistersCommand, value);
        }

        public DelegateCommand SaveAsGroupRegistersCommand
        {
            get => _SaveAsGroupRegistersCommand;
            set => SetProperty(ref _SaveAsGroupRegistersCommand, value);
        }

        public DelegateCommand DeleteGroupRegistersCommand
        {
            get => _DeleteGroupRegistersCommand;
            set => SetProperty(ref _DeleteGroupRegistersCommand, value);
        }

        public DelegateCommand ClearSearchTextInRegistersCommand
        {
            get => _ClearSearchTextInRegistersCommand;
            set => SetProperty(ref _ClearSearchTextInRegistersCommand, value);
        }

        public DelegateCommand ClearSearchTextInGroupsCommand
        {
            get => _ClearSearchTextInGroupsCommand;
            set => SetProperty(ref _ClearSearchTextInGroupsCommand, value);
        }

        public DelegateCommand CheckAllRegistersCommand
        {
            get => _CheckAllRegisters;
            set => SetProperty(ref _CheckAllRegisters, value);
        }

        public DelegateCommand CheckFilteredAllRegistersCommand
        {
            get => _CheckFilteredAllRegisters;
            set => SetProperty(ref _CheckFilteredAllRegisters, value);
        }

        #endregion Команды

        #region Списки регистров и групп

        /// <summary>
        /// Holds the full register list supplied in OnDialogOpened. The IsSelected and Visibility
        /// flags of its items are the state that every command here reads and writes.
        /// </summary>
        public ObservableCollection<RegisterModel> AllRegisters
        {
            get => _AllRegisters;
            set => SetProperty(ref _AllRegisters, value);
        }

        /// <summary>
        /// Holds the registers chosen before the dialog opened. This class reads it only in
        /// OnDialogOpened, to seed the selection in AllRegisters.
        /// </summary>
        public ObservableCollection<RegisterModel> Registers
        {
            get => _Registers;
            set => SetProperty(ref _Registers, value);
        }

        #endregion Списки регистров и групп

        #region Свойства

        /// <summary>
        /// Set to true when a background search starts and to false when that search's pass ends.
        /// </summary>
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        /// <summary>
        /// Remembers the state last applied by CheckAllRegistersCommand, so the next execution
        /// flips it.
        /// </summary>
        public bool IsCheckAll
        {
            get => _IsCheckAll;
            set => SetProperty(ref _IsCheckAll, value);
        }

        /// <summary>
        /// Remembers the state last applied to the visible registers by
        /// CheckFilteredAllRegistersCommand.
        /// </summary>
        public bool IsCheckFilteredAll
        {
            get => _IsCheckFilteredAll;
            set => SetProperty(ref _IsCheckFilteredAll, value);
        }

        #endregion Свойства

        #endregion Публичные свойства

        #region Конструктор

        /// <summary>
        /// Subscribes to ConnectionChanged here, and OnDialogClosed removes that subscription.
        /// GroupsOfRegisters is created empty here, so UpdateGroupList and the group commands can
        /// clear and fill it without a null check.
        /// </summary>
        public DeviceRegisterSelectionViewModel(IUnityContainer container, IModbus modbusService, IDialogService dialogService,
                                                INotificationService notification, ILogger logger)
        {
            _container = container;
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
            _dialogService = dialogService;
            _notification = notification;
            _logger = logger;
            _loader = new GroupRegistersLoader.GroupRegistersLoader(container, _logger);
            GroupsOfRegisters = new ObservableCollection<SelectableGroupRegisterModel>();

            // The commands have no CanExecute predicate, so their buttons stay enabled and each
            // Execute method checks its own preconditions, such as whether a group is selected.
            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand = new DelegateCommand(AcceptExecute);
            CheckAllRegistersCommand = new DelegateCommand(CheckAllRegistersExecute);
            CheckFilteredAllRegistersCommand = new DelegateCommand(CheckFilteredAllRegistersExecute);
            ClearSearchTextInRegistersCommand = new DelegateCommand(ClearSearchTextInRegistersExecute);
            ClearSearchTextInGroupsCommand = new DelegateCommand(ClearSearchTextInGroupsExecute);

            OpenFileWithGroupsCommand = new DelegateCommand(OpenFileWithGroupsExecute);
            LoadGroupRegistersCommand = new DelegateCommand(LoadGroupRegistersExecute);
            SaveGroupRegistersCommand = new DelegateCommand(SaveGroupRegistersExecute);
            CopyGroupRegistersCommand = new DelegateCommand(CopyGroupRegistersExecute);
            RenameGroupRegistersCommand = new DelegateCommand(RenameGroupRegistersExecute);
            SaveAsGroupRegistersCommand = new DelegateCommand(SaveAsGroupRegistersExecute);
            DeleteGroupRegistersCommand = new DelegateCommand(DeleteGroupRegistersExecute);
        }

        #endregion Конструктор

        #region Методы

        /// <summary>
        /// Only a Disconnection closes the dialog, with ButtonResult.Abort; other connection
        /// changes are ignored. The close is queued on the UI dispatcher with InvokeAsync instead
        /// of being raised on the event's own thread.
        /// </summary>
        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                DispatcherExtension.Dispatcher.InvokeAsync(() =>
                {
                    RequestClose.Invoke(new DialogResult(ButtonResult.Abort));
                });
            }
        }

        #endregion Методы

        #region Команды

        /// <summary>
        /// Closes with Cancel and no parameters, so the caller receives no register list.
        /// </summary>
        private void CancelExecute()
        {
            RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            // The "selectedRegisters" value is a deferred LINQ query over AllRegisters, not a
            // materialized list. It yields whatever is selected at the moment the receiver
            // enumerates it, and the identity Select leaves the items unchanged.
            var dialogParams = new DialogParameters { { "selectedRegisters", AllRegisters.Where(x => x.IsSelected).Select(e => e) } };
            RequestClose.Invoke(new DialogResult(ButtonResult.OK, dialogParams));
        }

        /// <summary>
        /// Flips IsCheckAll first and then writes the new value into every register, whether
        /// visible or hidden. Starting from false, one execution selects everything and the next
        /// clears everything.
        /// </summary>
        private void CheckAllRegistersExecute()
        {
            IsCheckAll = !IsCheckAll;
            if (IsCheckAll)
                AllRegisters.ForEach(x => x.IsSelected = true);
            else
                AllRegisters.ForEach(x => x.IsSelected = false);
        }

        /// <summary>
        /// Sets only the registers that are currently Visible under the search filter. Collapsed
        /// registers keep their state, so choices made before filtering survive.
        /// </summary>
        private void CheckFilteredAllRegistersExecute()
        {
            IsCheckFilteredAll = !IsCheckFilteredAll;
            AllRegisters.ForEach(x =>
            {
                if (x.Visibility == Visibility.Visible)
                    x.IsSelected = IsCheckFilteredAll;
            });
        }

        #endregion Команды

        #region Свойства

        #region Для реализации IDialogAware

        /// <summary>
        /// Takes the window title from the module's string resources.
        /// </summary>
        public string Title { get => Resources.SelectRegisters; }

        /// <summary>
        /// Closing is never vetoed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Stops this instance from receiving Modbus events. The search texts are reset through
        /// their backing fields, which skips the setters' search and change notification.
        /// </summary>
        public void OnDialogClosed()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            _SearchTextInRegisters = string.Empty;
            _SearchTextInGroups = string.Empty;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Both parameters are required. Every entry in Registers needs an Address that also
            // appears in AllRegisters, or First throws InvalidOperationException.
            Registers = parameters.GetValue<ObservableCollection<RegisterModel>>("selectedRegisters");
            AllRegisters = parameters.GetValue<ObservableCollection<RegisterModel>>("allRegisters");

            // Выделяем те, что были выбраны ранее
            Registers.ForEach(x =>
            {
                // Copies each earlier item's IsSelected onto the AllRegisters entry with the same
                // Address, so an entry passed in with IsSelected false ends up unselected in the
                // full list.
                AllRegisters.First(y => y.Address == x.Address).IsSelected = x.IsSelected;
                x.Visibility = Visibility.Visible; // Видимые будут всегда
            });

            // Fills the group panel once the register selection is in place.
            UpdateGroupList();
        }

        #endregion Для реализации IDialogAware

        #region Для работы с группами регистров

        #region Поля списка групп

        /// <summary>
        /// The setter raises PropertyChanged again after SetProperty, so bindings are notified even
        /// when the same collection is assigned a second time.
        /// </summary>
        public ObservableCollection<SelectableGroupRegisterModel> GroupsOfRegisters
        {
            get => _groupOfRegisters;
            set { SetProperty(ref _groupOfRegisters, value); RaisePropertyChanged(nameof(GroupsOfRegisters)); }
        }

        public bool IsSelected
        {
            get => _IsSelected;
            set { SetProperty(ref _IsSelected, value); RaisePropertyChanged(nameof(IsSelected)); }
        }

        public bool IsVisible
        {
            get => _IsVisible;
            set { SetProperty(ref _IsVisible, value); RaisePropertyChanged(nameof(IsVisible)); }
        }

        #endregion Поля списка групп

        #region Команды для работы с группами регистров

        /// <summary>
        /// Обновление списка групп регистров
        /// </summary>
        private void UpdateGroupList()
        {
            // If the loader returns null, the current list is left as it is. Otherwise the list is
            // cleared and rebuilt with a new SelectableGroupRegisterModel wrapper for each stored
            // group.
            var rgs = _loader.GetGroupRegistersArray();
            if (rgs != null)
            {
                GroupsOfRegisters.Clear();
                rgs.ForEach(grm =>
                {
                    GroupsOfRegisters.Add(new SelectableGroupRegisterModel(grm));
                });
            }
        }

        /// <summary>
        /// Сохранить группу регистров под новым именем
        /// </summary>
        public void SaveAsGroupRegistersExecute()
        {
            var dialogParams = new DialogParameters();

            // Proposes a name made of the connected device's type code and firmware version plus a
            // trailing underscore; for example, code ABC with version 2.1 gives "ABC_2.1_". This
            // needs a connected device. _inputName is cleared right afterwards, so only a
            // confirmed dialog can set it.
            _inputName = $"{_modbusService.ConnectedDevice.Device.DeviceType.Code}_{_modbusService.ConnectedDevice.Device.FirmWare.Version}";
            dialogParams.Add("inputName", $"{_inputName}_");
            _inputName = string.Empty;

            // ShowDialog is modal, so the callback has already run when the next statement reads
            // _inputName. A cancelled dialog leaves it empty and nothing is saved.
            _dialogService.ShowDialog("InputGroupNameView", dialogParams, (dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    _inputName = dialogResult.Parameters.GetValue<string>("inputName");
                }
            }));

            if (!string.IsNullOrWhiteSpace(_inputName))
            {
                _inputName = _inputName.Trim();
                // The group stores register names, not addresses, and takes them from every
                // selected register, including registers hidden by the search.
                var gr = new GroupRegistersModel(_inputName);
                AllRegisters.ForEach(r =>
                {
                    if (r.IsSelected) gr.Registers.Add(r.Name);
                });

                // Saves with the flag pair (false, false); the loader decides what the flags mean.
                // If the save returns false, no message is shown and the list is not refreshed.
                if (_loader.SaveGroupRegisters(new[] { gr }, false, false))
                {
                    _notification.ShowSuccess($"{Resources.InfoRegisterGroupSaved} {gr.GroupName}", true);
                    UpdateGroupList();
                }
            }
        }

        /// <summary>
        /// Сохранить группу с тем же именем
        /// </summary>
        public void SaveGroupRegistersExecute()
        {
            // Only the first selected group's name is used, so any other selected groups are
            // ignored. That group is rewritten under the same name with the currently selected
            // register names, using flags (false, true).
            _inputName = string.Empty;
            if (GroupsOfRegisters.Where(g => g.IsSelected).Count() > 0)
            {
                _inputName = GroupsOfRegisters.Where(g => g.IsSelected).First().GroupRegisters.GroupName;
                var gr = new GroupRegistersModel(_inputName);
                AllRegisters.ForEach(r =>
                {
                    if (r.IsSelected) gr.Registers.Add(r.Name);
                });
                if (_loader.SaveGroupRegisters(new[] { gr }, false, true))
                {
                    _notification.ShowSuccess($"{Resources.InfoRegisterGroupReSaved} {gr.GroupName}", true);
                    UpdateGroupList();
                }
            }
        }

        /// <summary>
        /// Копировать выбранную группу
        /// </summary>
        public void CopyGroupRegistersExecute()
        {
            // Saves a group with the same name and the same register names as the first selected
            // group, using flags (false, false) as SaveAs does. No new name is asked for.
            _inputName = string.Empty;
            if (GroupsOfRegisters.Where(g => g.IsSelected).Count() > 0)
            {
                _inputName = GroupsOfRegisters.Where(g => g.IsSelected).First().GroupRegisters.GroupName;
                var gr = new GroupRegistersModel(_inputName);
                gr.Registers = GroupsOfRegisters.Where(g => g.IsSelected).First().GroupRegisters.Registers;
                if (_loader.SaveGroupRegisters(new[] { gr }, false, false))
                {
                    _notification.ShowSuccess($"{Resources.InfoRegisterGroupCopied} {gr.GroupName}", true);
                    UpdateGroupList();
                }
            }
        }

        /// <summary>
        /// Переименовать группа регистров
        /// </summary>
        public void RenameGroupRegistersExecute()
        {
            if (GroupsOfRegisters.Where(g => g.IsSelected).Count() > 0)
            {
                // Keeps the old name so it can be removed after the group has been stored under
                // its new name.
                var _deleteName = GroupsOfRegisters.Where(g => g.IsSelected).First().GroupRegisters.GroupName;
                var dialogParams = new DialogParameters();

                // Cleared before the dialog so that a cancel leaves it empty and the method
                // returns early. The dialog is prefilled with the current name.
                _inputName = string.Empty;
                dialogParams.Add("inputName", _deleteName);

                _dialogService.ShowDialog("InputGroupNameView", dialogParams, (dialogResult =>
                {
                    if (dialogResult.Result == ButtonResult.OK)
                    {
                        _inputName = dialogResult.Parameters.GetValue<string>("inputName");
                    }
                }));

                if (string.IsNullOrWhiteSpace(_inputName))
                    return;
                _inputName = _inputName.Trim();

                var gr = new GroupRegistersModel(_inputName)
                {
                    Registers = GroupsOfRegisters.Where(g => g.IsSelected).First().GroupRegisters.Registers
                };

                // The two steps run in order. The group is first saved under the new name, and
                // only if that succeeds is the stored list reloaded and rewritten with (true,
                // true), leaving out every group named like the old one. If the first save fails,
                // the old group stays as it was.
                if (_loader.SaveGroupRegisters(new[] { gr }, false, false))
                {
                    var res = _loader.GetGroupRegistersArray().Where(lg => lg.GroupName != _deleteName).ToArray();
                    if (_loader.SaveGroupRegisters(res, true, true))
                    {
                        _notification.ShowSuccess($"{Resources.InfoRegisterGroupRenamed} {gr.GroupName}", true);
                        UpdateGroupList();
                    }
                }
            }
        }

        /// <summary>
        /// Загрузить группы регистров из внешнего файла
        /// </summary>
        public void OpenFileWithGroupsExecute()
        {
            // Groups read by the loader from another file replace the displayed list directly,
            // without UpdateGroupList. A null result keeps the list and shows no message.
            var rgs = _loader.OpenAnotherFileWithGroups();
            if (rgs != null)
            {
                GroupsOfRegisters.Clear();
                rgs.ForEach(grm =>
                {
                    GroupsOfRegisters.Add(new SelectableGroupRegisterModel(grm));
                });
                _notification.ShowSuccess(Resources.InfoLoadedExternalFile, true);
            }
        }

        /// <summary>
        /// Отметить регистры из выбранных групп в списках регистров
        /// </summary>
        public void LoadGroupRegistersExecute()
        {
            // Does nothing when no group is selected. Otherwise it first unselects every register
            // and then applies all selected groups by Name: with groups {A,B} and {B,C} selected,
            // exactly A, B and C end up selected. Names missing from AllRegisters are skipped, and
            // where a name repeats, only the first matching register is selected.
            if (GroupsOfRegisters.Where(gor => gor.IsSelected == true).Count() > 0)
            {
                AllRegisters.ForEach(x =>
                {
                    x.IsSelected = false;
                });

                GroupsOfRegisters.Where(gor => gor.IsSelected == true).ForEach(gor => gor.GroupRegisters.Registers.ForEach(r =>
                {
                    if (AllRegisters.Where(ar => ar.Name == r).Count() > 0)
                    {
                        AllRegisters.First(ar => ar.Name == r).IsSelected = true;
                    }
                }));
            }
        }

        /// <summary>
        /// Удалить выбранную группу из файла
        /// </summary>
        public void DeleteGroupRegistersExecute()
        {
            // Removes every stored group whose name equals the first selected group's name and
            // rewrites the store with (true, true). The rewrite's result is not checked and no
            // message is shown. The list is reloaded even when nothing was selected.
            if (GroupsOfRegisters.Where(g => g.IsSelected).Count() > 0)
            {
                var res = _loader.GetGroupRegistersArray().Where(lg => lg.GroupName != GroupsOfRegisters.First(g => g.IsSelected).GroupRegisters.GroupName).ToArray();
                _loader.SaveGroupRegisters(res, true, true);
            }
            UpdateGroupList();
        }

        #endregion Команды для работы с группами регистров

        #region Для работы с поиском

        /// <summary>
        /// Setting the text to empty already triggers a reset search through the setter when a
        /// filter was active. The loop below also makes every register visible at once, without
        /// waiting for that background pass.
        /// </summary>
        private void ClearSearchTextInRegistersExecute()
        {
            SearchTextInRegisters = string.Empty;
            RaisePropertyChanged(nameof(SearchTextInRegisters));

            AllRegisters.ForEach(r =>
            {
                r.Visibility = Visibility.Visible;
            });
            RaisePropertyChanged(nameof(AllRegisters));
        }

        /// <summary>
        /// Does the same for the group panel: clears its text and makes every group visible
        /// immediately.
        /// </summary>
        private void ClearSearchTextInGroupsExecute()
        {
            SearchTextInGroups = string.Empty;
            RaisePropertyChanged(nameof(SearchTextInGroups));

            GroupsOfRegisters.ForEach(g =>
            {
                g.Visibility = Visibility.Visible;
            });
            RaisePropertyChanged(nameof(GroupsOfRegisters));
        }

        /// <summary>
        /// Text with at least one non-space character filters the list, using the untrimmed text as
        /// the pattern; empty or whitespace-only text resets it. _resetSearch makes the reset run
        /// once per return to blank: after "12", typing "  " resets, but a further blank edit does
        /// not. Because the flag starts false, the first blank edit also resets.
        /// </summary>
        public string SearchTextInRegisters
        {
            get => _SearchTextInRegisters;
            set
            {
                SetProperty(ref _SearchTextInRegisters, value);

                if (!string.IsNullOrEmpty(_SearchTextInRegisters) && _SearchTextInRegisters.Trim().Length >= 1)
                {
                    SearchInRegistersExecute(_SearchTextInRegisters, false);
                    _resetSearch = false;
                    return;
                }
                if (!_resetSearch) SearchInRegistersExecute(_SearchTextInRegisters, true);
                _resetSearch = true;
            }
        }

        /// <summary>
        /// Follows the same rule as SearchTextInRegisters, with its own flag _resetSearchGroups so
        /// the two panels reset independently.
        /// </summary>
        public string SearchTextInGroups
        {
            get => _SearchTextInGroups;
            set
            {
                SetProperty(ref _SearchTextInGroups, value);

                if (!string.IsNullOrEmpty(_SearchTextInGroups) && _SearchTextInGroups.Trim().Length >= 1)
                {
                    SearchInGroupsExecute(_SearchTextInGroups, false);
                    _resetSearchGroups = false;
                    return;
                }
                if (!_resetSearchGroups) SearchInGroupsExecute(_SearchTextInGroups, true);
                _resetSearchGroups = true;
            }
        }

        /// <summary>
        /// This is async void, so the setter calling it does not wait for it. The loop runs on a
        /// thread-pool task and writes Visibility on each register. A register stays visible if the
        /// pattern occurs, ignoring case, in its DisplayName or in its Address text; for example,
        /// "40" matches address 1400. With reset set to true, every item becomes visible.
        /// </summary>
        private async void SearchInRegistersExecute(string pattern, bool reset)
        {
            IsBusy = true;
            await System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var item in AllRegisters)
                {
                    if (reset)
                        item.Visibility = Visibility.Visible;
                    else if (item.DisplayName.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0
                             || item.Address.ToString().IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0)
                        item.Visibility = Visibility.Visible;
                    else
                        item.Visibility = Visibility.Collapsed;
                }
            });
            // IsBusy returns to false only after the task has finished and the notification has
            // been raised.
            RaisePropertyChanged(nameof(AllRegisters));
            IsBusy = false;
        }

        /// <summary>
        /// Matches the pattern, ignoring case, against each group's name only; the register names
        /// inside a group are not searched.
        /// </summary>
        private async void SearchInGroupsExecute(string pattern, bool reset)
        {
            IsBusy = true;
            await System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var item in GroupsOfRegisters)
                {
                    if (reset)
                        item.Visibility = Visibility.Visible;
                    else if (item.GroupRegisters.GroupName.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0)
                        item.Visibility = Visibility.Visible;
                    else
                        item.Visibility = Visibility.Collapsed;
                }
            });
            RaisePropertyChanged(nameof(AllRegisters));
            IsBusy = false;
        }

        #endregion Для работы с поиском

        #endregion Для работы с группами регистров

        #endregion Свойства

        #region Поля

        private DelegateCommand _AcceptCommand;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _CheckAllRegisters;
        private DelegateCommand _CheckFilteredAllRegisters;
        private DelegateCommand _OpenFileWithGroupsCommand;
        private DelegateCommand _LoadGroupRegistersCommand;
        private DelegateCommand _SaveGroupRegistersCommand;
        private DelegateCommand _CopyGroupRegistersCommand;
        private DelegateCommand _RenameGroupRegistersCommand;
        private DelegateCommand _SaveAsGroupRegistersCommand;
        private DelegateCommand _DeleteGroupRegistersCommand;
        private DelegateCommand _ClearSearchTextInRegistersCommand;
        private DelegateCommand _ClearSearchTextInGroupsCommand;
        private ObservableCollection<RegisterModel> _Registers;
        private ObservableCollection<RegisterModel> _AllRegisters;
        private IModbus _modbusService;
        private ILogger _logger;
        private IDialogService _dialogService;
        private IUnityContainer _container;
        private INotificationService _notification;
        private bool _IsBusy;
        private bool _IsCheckAll;
        private bool _IsCheckFilteredAll;
        private bool _IsSelected;
        private ObservableCollection<SelectableGroupRegisterModel> _groupOfRegisters;
        /// <summary>
        /// Shared between the dialog callbacks and the group commands. Each command clears or
        /// overwrites it before use, so a value left by an earlier command is never relied on.
        /// </summary>
        private string _inputName;
        /// <summary>
        /// Every group command reads and writes the stored groups through this loader.
        /// </summary>
        private GroupRegistersLoader.GroupRegistersLoader _loader;
        private string _SearchTextInRegistersExecute;
        private string _SearchTextInGroupsExecute;
        private bool _IsVisible;
        private string _SearchTextInRegisters;
        private string _SearchTextInGroups;
        /// <summary>
        /// Stays false until an empty or blank register search text has triggered a reset; see
        /// SearchTextInRegisters.
        /// </summary>
        private bool _resetSearch;
        private bool _resetSearchGroups;

        #endregion Поля
    }
}
