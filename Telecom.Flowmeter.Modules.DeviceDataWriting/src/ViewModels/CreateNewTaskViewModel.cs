/*
 * Backs a Prism dialog that builds a device data-writing task from a name, description, interval,
 * launch type, start moment, duration, chosen measuring-point paths and chosen registers.
 * OnDialogOpened picks one of two Init overloads: a blank setup with default times and every
 * register selected, or one prefilled from a task passed in the dialog parameters. Both overloads
 * load registers and paths from the connected Modbus device and the SQLite service. Register and
 * path changes go through ChangeStateIsValid, which raises IsValidChanged so AcceptCommand
 * re-queries IsValid. Accept returns the built task, Cancel or a device disconnection closes
 * without one, and OnDialogClosed detaches the handlers that the constructor attached.
 */
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.DeviceDataWriting.Models;
using Telecom.Flowmeter.Modules.DeviceDataWriting.Properties;
using Prism.Regions;
using Unity;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Types;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.Design;
using Telecom.Flowmeter.Modules.DeviceRegisters.Models;
using RegisterModel = Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel;
using DeviceDataWritingTaskModel = Telecom.Flowmeter.BusinessAccess.Models.DeviceDataWritingTaskModel;

namespace Telecom.Flowmeter.Modules.DeviceDataWriting.ViewModels
{
    internal class CreateNewTaskViewModel : NotUnloadableViewModel, IDialogAware, INotifyRules
    {
        private DelegateCommand _SelectRegistersCommand;

        /// <summary>
        /// Read as a duration after the start moment, not a time of day;
        /// GetDeviceDataWritingTaskModel adds it to the begin time.
        /// </summary>
        private TimeSpan _EndTime;

        private TimeSpan _BeginTime;

        private DateTime? _BeginDate;

        private DateTime? _Minimum;

        private int? _Interval;

        private ObservableCollection<Telecom.Flowmeter.BusinessAccess.Models.RegisterModel> _IncludedRegisters;

        private ObservableCollection<PathModel> _IncludedPaths;

        private ObservableCollection<DeviceDataWritingLaunchTypeModel> _LaunchTypes;

        private DeviceDataWritingLaunchTypeModel _SelectedLaunchType;

        private ISqliteAccessService _sqliteAccessService;

        private IModbus _modbusService;

        private IDialogService _dialogService;

        /// <summary>
        /// Raw validity flag, written only through the IsValid setter; the IsValid getter can still
        /// report false while this is true.
        /// </summary>
        private bool _IsValid;

        private string _Name;

        private string _Description;

        private DelegateCommand _AcceptCommand;

        private DelegateCommand _CancelCommand;

        /// <summary>
        /// The registers currently chosen for the task, as Address-carrying models; when it is
        /// non-empty, its addresses become the task's Registers.
        /// </summary>
        private ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel> _ReturnedRegisters;

        /// <summary>
        /// Full register list for the device, passed to the selection dialog so the user can choose
        /// from it.
        /// </summary>
        private ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel> _AllRegisters;

        public event EventHandler IsValidChanged;

        public event Action<IDialogResult> RequestClose;

        public CreateNewTaskViewModel(IUnityContainer container,
            ISqliteAccessService sqliteAccessService,
            IModbus modbusService,
            IDialogService dialogService)
            : base(container)
        {
            {
                _dialogService = dialogService;
                _sqliteAccessService = sqliteAccessService;
                _modbusService = modbusService;

                // Paired with the unsubscribe in OnDialogClosed, so a closed dialog no longer
                // reacts to connection changes.
                _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

                {
                    CancelCommand = new DelegateCommand(CancelExecute);
                }

                {
                    // Accept is enabled only while IsValid is true; the IsValidChanged handler
                    // added below makes the command re-check this.
                    AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);
                }

                IsValidChanged += Notification_IsValidChanged;
            }
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                // The close request is queued on the dispatcher, and RequestClose is called with
                // Abort rather than Cancel, so the caller can tell a lost connection from a user
                // cancel.
                DispatcherExtension.Dispatcher.InvokeAsync(() =>
                {
                    RequestClose((DialogResult)new DialogResult(ButtonResult.Abort));
                });
            }
        }

        public DelegateCommand AcceptCommand { get => _AcceptCommand; set => SetProperty(ref _AcceptCommand, value); }
        public DelegateCommand CancelCommand { get => _CancelCommand; set => SetProperty(ref _CancelCommand, value); }

        public Dictionary<string, bool> Rules { get; set; }

        public bool IsValid
        {
            get
            {
                // Never set to true, so the branch that uses it always yields false.
                bool pathSelected = false;
                // With no registers chosen, at least one path must be selected. If every path is
                // unselected, the getter reports false whatever _IsValid holds. With registers
                // chosen, or with IncludedPaths null, _IsValid is returned unchanged.
                if(ReturnedRegisters == null || ReturnedRegisters.Count == 0)
                {
                    if (IncludedPaths != null)
                    {
                        if (IncludedPaths.All(e => e.IsSelected == false))
                            return _IsValid && pathSelected;
                    }
                }
                
                return _IsValid; 
            }
            // Raising IsValidChanged here as well as PropertyChanged lets AcceptCommand refresh
            // whenever validity is assigned directly.
            set { SetProperty(ref _IsValid, value); IsValidChanged?.Invoke(this, EventArgs.Empty); }
        }

        public DeviceDataWritingLaunchTypeModel SelectedLaunchType
        {
            get => _SelectedLaunchType;
            set => SetProperty(ref _SelectedLaunchType, value);
        }

        public ObservableCollection<DeviceDataWritingLaunchTypeModel> LaunchTypes
        {
            get => _LaunchTypes;
            set => SetProperty(ref _LaunchTypes, value);
        }

        public TimeSpan EndTime
        {
            get => _EndTime;
            set => SetProperty(ref _EndTime, value);
        }

        public DateTime? BeginDate
        {
            get => _BeginDate;
            set => SetProperty(ref _BeginDate, value);
        }

        public TimeSpan BeginTime
        {
            get => _BeginTime;
            set => SetProperty(ref _BeginTime, value);
        }

        public DateTime? Minimum
        {
            get => _Minimum;

            private set => SetProperty(ref _Minimum, value);
        }

        public int? Interval
        {
            get => _Interval;

            set => SetProperty(ref _Interval, value);
        }

        public string Name
        {
            get => _Name;

            set => SetProperty(ref _Name, value);
        }

        public string Description
        {
            get => _Description;

            set => SetProperty(ref _Description, value);
        }

        public ObservableCollection<PathModel> IncludedPaths
        {
            get => _IncludedPaths;
            set => SetProperty(ref _IncludedPaths, value);
        }

        public ObservableCollection<Telecom.Flowmeter.BusinessAccess.Models.RegisterModel> IncludedRegisters
        {
            get => _IncludedRegisters;

            // Only replacing the whole collection triggers a validity refresh; adding to or
            // removing from the existing collection does not.
            set { SetProperty(ref _IncludedRegisters, value); ChangeStateIsValid(); }
        }

        public ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel> AllRegisters
        {
            get => _AllRegisters;
            set { SetProperty(ref _AllRegisters, value); ChangeStateIsValid(); }
        }

        public ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel> ReturnedRegisters
        {
            get => _ReturnedRegisters;
            set { SetProperty(ref _ReturnedRegisters, value); ChangeStateIsValid(); }
        }

        public DelegateCommand SelectRegistersCommand
        {
            get => _SelectRegistersCommand;
            set => SetProperty(ref _SelectRegistersCommand, value);
        }

        private void SelectRegistersExecute()
        {
            var p = new DialogParameters();
            p.Add("selectedRegisters", ReturnedRegisters);
            p.Add("allRegisters", AllRegisters);
            // The current selection and the full list go to the selection view. On OK,
            // ReturnedRegisters is replaced by a new collection, which fires ChangeStateIsValid
            // through its setter. Any other result leaves the selection as it was.
            _dialogService.ShowDialog("DeviceRegisterSelectionView", p, dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    IEnumerable<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel> selectedRegisters = dialogResult.Parameters.GetValue<IEnumerable<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel>>("selectedRegisters");

                    ReturnedRegisters = new ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel>(selectedRegisters);

                }
            });

        }
        private void Init()
        {
            LaunchTypes =  new ObservableCollection<DeviceDataWritingLaunchTypeModel>(_sqliteAccessService.DeviceDataWritingLaunchTypes.GetAll());

            // Defaults for a new task: start one minute from now, run for one minute. For example,
            // opening at 10:15:30 gives BeginDate 10:16:30 with BeginTime 10:16:30 and EndTime
            // 00:01:00.
            Interval = 1000;
            Minimum = DateTime.Now;
            BeginDate = DateTime.Now.AddMinutes(1);
            BeginTime = new TimeSpan(BeginDate.Value.TimeOfDay.Ticks);
            EndTime = TimeSpan.FromMinutes(1);

            // The register load is awaited synchronously through .Result, so Init returns only
            // after the device's registers have been read.
            var registers = Task.Run(async () => { var r = await GetRegisters(); return r; }).Result;
            // GetRegisters returns a deferred sequence, so building each collection runs the query
            // again and creates new RegisterModel objects. AllRegisters and ReturnedRegisters
            // therefore hold separate instances.
            AllRegisters = new ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel>(registers);
            ReturnedRegisters = new ObservableCollection<RegisterModel>(registers);

            SelectRegistersCommand = new DelegateCommand(SelectRegistersExecute);
            InitPaths();
        }


        private void Init(DeviceDataWritingTaskModel model)
        {
            LaunchTypes = new ObservableCollection<DeviceDataWritingLaunchTypeModel>(_sqliteAccessService.DeviceDataWritingLaunchTypes.GetAll());
            // First throws if no loaded launch type has the task's LaunchTypeId.
            SelectedLaunchType = LaunchTypes.First(e => e.Id == model.LaunchTypeId);

            Interval = model.Interval;

            Minimum = BeginDate;

            // The start is not taken from the stored task; it is reset to one minute from now, as
            // in a new task.
            BeginDate = DateTime.Now.AddMinutes(1);
            BeginTime = new TimeSpan(BeginDate.Value.TimeOfDay.Ticks);

            var timeSpan = model.EndTime.Value;
            // The stored end minus the stored begin gives the duration. For example, a begin of
            // 09:00 and an end of 09:05 give an EndTime of 00:05:00.
            EndTime = timeSpan.Subtract(model.BeginTime.Value);
            var registers = Task.Run(async () => { var r = await GetRegisters(); 
                return r; }).Result;
            AllRegisters = new ObservableCollection<Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel>(registers);
            // A null register list on the task means every register. Otherwise only registers
            // whose Address appears in model.Registers are kept, in ascending address order.
            ReturnedRegisters = new ObservableCollection<RegisterModel>(model.Registers == null
                ? registers
                : registers.Where(e => model.Registers.Any(a => a == e.Address)));

            SelectRegistersCommand = new DelegateCommand(SelectRegistersExecute);
            InitPaths(model.PathNumbers);
        }

        private async Task<IEnumerable<RegisterModel>> GetRegisters()
        {
            var result = await Task.Run(() =>
            {
                // Runs on a worker thread and requires a connected device with at least one
                // measuring point, because First throws on an empty list.
                DeviceModel d = _modbusService.ConnectedDevice.Device;
                // Only non-system registers are queried, filtered by the path number of the first
                // measuring point, then sorted by address and wrapped in selection models.
                var allRegisters = _sqliteAccessService.Registers.GetAll(d.Id, d.FirmWareId, new RegisterFilter
                {
                    IsSystem = false,
                    NumberPath = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath
                });

                var orderedAttributes = allRegisters.OrderBy(e => e.Address);
                var selectableRegisters = orderedAttributes.Select(e => new RegisterModel(e));
                return selectableRegisters;
            });
            return result;
        }

        private void InitRegisters(ushort[] addresses)
        {
            if (addresses == null)
            {
                return;
            }

            ReturnedRegisters = new ObservableCollection<RegisterModel>();
        }

        private void InitPaths(int[] include)
        {
            // Paths come only from the first measuring point; if there is none, measurePoint is
            // null and reading Paths throws.
            var measurePoint = _modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            IncludedPaths = new ObservableCollection<PathModel>();
            foreach (var path in measurePoint.Paths)
            {
                PathModel p = new PathModel(path);
                // IsSelected is set before the handler below is attached, so pre-selecting paths
                // from the stored task does not itself fire ChangeStateIsValid.
                if(include != null && include.Any(e => p.Path.Number == e))
                {
                    p.IsSelected = true;
                }
                // Toggling a path re-evaluates validity, because the IsValid getter depends on
                // whether any path is selected when no registers are chosen.
                p.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(p.IsSelected)) ChangeStateIsValid(); };
                IncludedPaths.Add(p);
            }
        }

        private void InitPaths()
        {
            // Same as the overload above, except that no path starts selected.
            var measurePoint = _modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            IncludedPaths = new ObservableCollection<PathModel>();
            foreach (var path in measurePoint.Paths)
            {
                PathModel p = new PathModel(path);
                p.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(p.IsSelected)) ChangeStateIsValid(); };
                IncludedPaths.Add(p);
            }
        }

        private void ChangeStateIsValid()
        {
            // Notifies bindings of the recomputed getter value and then AcceptCommand through
            // IsValidChanged; the _IsValid flag itself is not changed here.
            RaisePropertyChanged(nameof(IsValid));
            IsValidChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// LaunchNow starts at the moment of accepting and ignores BeginDate and BeginTime. Other codes
        /// besides LaunchNow and LaunchWithDelay leave both times as built.
        /// </summary>
        public DeviceDataWritingTaskModel GetDeviceDataWritingTaskModel()
        {
            // The launch type's Code then decides how BeginTime and EndTime are filled in on top
            // of the base task.
            var task = GetDeviceDataWritingTaskModel(SelectedLaunchType);
            if (SelectedLaunchType.Code == DeviceDataWritingLaunchTypeEnum.LaunchNow)
            {
                task.BeginTime = DateTimeOffset.Now;
                task.EndTime = DateTimeOffset.Now.Add(EndTime);
            }
            else if (SelectedLaunchType.Code == DeviceDataWritingLaunchTypeEnum.LaunchWithDelay)
            {
                // The date comes from BeginDate and the clock time from BeginTime, and
                // milliseconds are dropped. For example, BeginTime 14:05:30.700 with EndTime
                // 00:01:00 gives a begin of 14:05:30 and an end of 14:06:30.
                var begin = new DateTime(BeginDate.Value.Year, BeginDate.Value.Month, BeginDate.Value.Day, BeginTime.Hours, BeginTime.Minutes, BeginTime.Seconds);
                task.BeginTime = begin;
                task.EndTime = begin.Add(EndTime);
            }

            return task;
        }

        private DeviceDataWritingTaskModel GetDeviceDataWritingTaskModel(DeviceDataWritingLaunchTypeModel launchType)
        {
            // Builds the fields shared by all launch types; a null Interval becomes 0.
            var task = new DeviceDataWritingTaskModel
            {
                Description = Description,
                Interval = Interval.GetValueOrDefault(),
                Name = Name,
                LaunchType = launchType,
                LaunchTypeId = launchType.Id,
                DeviceId = _modbusService.ConnectedDevice.Device.Id,
                Device = _modbusService.ConnectedDevice.Device,
                Created = DateTimeOffset.Now,
                StatusId = 2
            };

            // PathNumbers is set only when at least one path is selected; otherwise it keeps the
            // model's default.
            if (IncludedPaths != null && IncludedPaths.Any(e => e.IsSelected) == true)
            {
                task.PathNumbers = IncludedPaths.Where(e => e.IsSelected).Select(e => (int)e.Path.Number).ToArray();
            }

            // Registers holds the chosen addresses and is left unset when none are chosen.
            // Init(model) reads an unset list as every register.
            if (ReturnedRegisters != null
                && ReturnedRegisters.Count > 0)
            {
                task.Registers = ReturnedRegisters.Select(e => e.Address)
                    .ToArray();
            }
            
            return task;
        }

        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }

        private void CancelExecute()
        {
            RequestClose((DialogResult)new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            var p = new DialogParameters();
            // The task is built at the moment of accepting, so LaunchNow starts from this call's
            // current time.
            p.Add("deviceDataWritingTask", GetDeviceDataWritingTaskModel());
            RequestClose((DialogResult)new DialogResult(ButtonResult.OK, p));
        }

        public string Title => Resources.WriteRegisters;


        /// <summary>
        /// Closing is never blocked, so any close path, including the Abort on disconnection,
        /// succeeds.
        /// </summary>
        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            IsValidChanged -= Notification_IsValidChanged;
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // When no task can be read from the parameters, including when parameters is null, the
            // dialog starts blank; otherwise its fields are prefilled from the given task.
            var displayTask = parameters?.GetValue<DeviceDataWritingTaskModel>("deviceDataWritingTask");
            if (displayTask == null)
            {
                Init();
                return;
            }

            Init(displayTask);
        }

        public override void OnLoad(NavigationContext navigationContext)
        {
        }

        public override void OnUnLoad(NavigationContext navigationContext)
        {
        }
    }
}
