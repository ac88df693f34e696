using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.Modules.DeviceDataWriting.ViewModels;
using Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels;
using Telecom.Flowmeter.Services.DeviceDataWriting;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Unity;
using Xunit;
using RegisterModel = Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The registers module (Modules.DeviceRegisters) and the data-writing module (Modules.DeviceDataWriting) over the device stand-in, their
    /// view models built by the container that holds the services as App registers them. The views,
    /// the table/tree load (CollectionViewSource) and the search and selection-dialog opening (item
    /// Visibility) need PresentationFramework/Core, which Mono lacks: the registers reach the view
    /// models here as GetRegisters builds them, and a dialog answers as its view model does when
    /// the user confirms it.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class DeviceRegistersTests : IClassFixture<ModbusDeviceFixture>
    {
        private readonly ModbusDeviceFixture _fixture;

        public DeviceRegistersTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Principal;
        }

        /// <summary>
        /// Shows a dialog by opening its view model with the parameters and letting it close
        /// itself; the group name dialog is answered with <see cref="GroupName"/>.
        /// </summary>
        private sealed class ConfirmingDialogs : IDialogService
        {
            public string GroupName;

            public bool Cancel;

            public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback) => ShowDialog(name, parameters, callback);

            public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
            {
                Assert.Equal("InputGroupNameView", name);
                var dialog = new InputGroupNameViewModel();
                dialog.RequestClose += callback;
                dialog.OnDialogOpened(parameters);
                dialog.InputName = GroupName;
                if (Cancel)
                    dialog.CancelCommand.Execute();
                else
                    dialog.AcceptCommand.Execute();
            }
        }

        private async Task<IUnityContainer> ConnectAsync(IDialogService dialogs = null)
        {
            var container = ConnectingModulesTests.AppContainer();
            if (dialogs != null)
                container.RegisterInstance(dialogs);
            var deviceType = container.Resolve<ISqliteAccessService>().DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = container.Resolve<ISqliteAccessService>().Users.Get(SqliteDatabaseFixture.Operator);
            var state = await container.Resolve<IModbus>().ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
            return container;
        }

        private static async Task DisconnectAsync(IUnityContainer container)
        {
            var modbus = container.Resolve<IModbus>();
            await modbus.DisconnectDeviceAsync();
            modbus.Dispose();
        }

        /// <summary>
        /// The registers of the connected device as DeviceRegistersViewModel.GetRegisters reads them.
        /// </summary>
        private static ObservableCollection<RegisterModel> Registers(IUnityContainer container)
        {
            var device = container.Resolve<IModbus>().ConnectedDevice.Device;
            return new ObservableCollection<RegisterModel>(container.Resolve<ISqliteAccessService>().Registers
                .GetAll(device.Id, device.FirmWareId, new RegisterFilter()).OrderBy(e => e.Address).Select(e => new RegisterModel(e)));
        }

        /// <summary>
        /// The registers screen with the services App registers. Unity cannot build it under Mono:
        /// its members' signatures name System.Windows.Visibility (PresentationCore).
        /// </summary>
        private static DeviceRegistersViewModel Screen(IUnityContainer container) =>
            new DeviceRegistersViewModel(container, container.Resolve<IDialogService>(), container.Resolve<ISqliteAccessService>(), container.Resolve<IModbus>());

        private static async Task Until(Func<bool> condition)
        {
            var deadline = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < deadline)
                await Task.Delay(50);
            Assert.True(condition());
        }

        [Fact]
        public async Task RegisterGroup_SavedAndLoaded_ItsRegisterReadAndWritten()
        {
            var dialogs = new ConfirmingDialogs { GroupName = "Flow" };
            var container = await ConnectAsync(dialogs);
            try
            {
                // Selection dialog: check register 100 and save the choice as the group "Flow".
                var selection = container.Resolve<DeviceRegisterSelectionViewModel>();
                selection.AllRegisters = Registers(container);
                selection.AllRegisters.Single(r => r.Address == ModbusDeviceFixture.DataAddress).IsSelected = true;
                selection.SaveAsGroupRegistersCommand.Execute();
                var group = Assert.Single(selection.GroupsOfRegisters, g => g.GroupRegisters.GroupName == "Flow");
                Assert.Equal(new[] { "R100" }, group.GroupRegisters.Registers);

                // The list was read back from the group file. Loading the group checks just its registers.
                foreach (var register in selection.AllRegisters)
                    register.IsSelected = true;
                group.IsSelected = true;
                selection.LoadGroupRegistersCommand.Execute();
                IDialogResult result = null;
                selection.RequestClose += r => result = r;
                selection.AcceptCommand.Execute();
                selection.OnDialogClosed();
                Assert.Equal(ButtonResult.OK, result.Result);
                var chosen = Assert.Single(result.Parameters.GetValue<IEnumerable<RegisterModel>>("selectedRegisters"));
                Assert.Equal(ModbusDeviceFixture.DataAddress, chosen.Address);

                // The registers screen reads the chosen register from the device and writes it back.
                var screen = Screen(container);
                _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1234);
                screen.SelectedItem = chosen;
                screen.ReadValueCommand.Execute();
                await Until(() => Equals(chosen.DisplayValue, (ushort)1234));

                // WriteValueExecute asks before a device-type write (MessageBox, PresentationFramework),
                // so Mono cannot run it: here its steps after that question, with the edited value.
                chosen.DisplayValue = "4321";
                Assert.True(screen.WriteValueCommand.CanExecute());
                var modbus = container.Resolve<IModbus>();
                Assert.True((await modbus.WriteRegisterAsync(modbus.ConnectedDevice.Registers.First(r => r.Address == chosen.Address), chosen.DisplayValue.Convert())).IsSuccess);
                chosen.EndEdit();
                Assert.Equal(new ushort[] { 4321 }, _fixture.Device.GetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1));
                Assert.Equal((ushort)4321, chosen.Value.Convert<ushort>());
            }
            finally
            {
                await DisconnectAsync(container);
            }
        }

        [Fact]
        public async Task RegisterGroupDialog_CancelledOrEmptyName_ChangesNoGroup()
        {
            var name = "Kept" + Guid.NewGuid().ToString("N");
            var dialogs = new ConfirmingDialogs { GroupName = name };
            var container = await ConnectAsync(dialogs);
            var selection = container.Resolve<DeviceRegisterSelectionViewModel>();
            try
            {
                selection.AllRegisters = Registers(container);
                selection.AllRegisters.Single(r => r.Address == ModbusDeviceFixture.DataAddress).IsSelected = true;
                selection.SaveAsGroupRegistersCommand.Execute();
                var groups = selection.GroupsOfRegisters.Select(g => g.GroupRegisters.GroupName).ToList();
                Assert.Contains(name, groups);

                // Save as, then Cancel in the name dialog: no group is saved.
                dialogs.Cancel = true;
                selection.SaveAsGroupRegistersCommand.Execute();
                Assert.Equal(groups, selection.GroupsOfRegisters.Select(g => g.GroupRegisters.GroupName));

                // Rename to a blank name: the group keeps its name.
                dialogs.Cancel = false;
                dialogs.GroupName = " ";
                selection.GroupsOfRegisters.Single(g => g.GroupRegisters.GroupName == name).IsSelected = true;
                selection.RenameGroupRegistersCommand.Execute();
                Assert.Equal(groups, selection.GroupsOfRegisters.Select(g => g.GroupRegisters.GroupName));
            }
            finally
            {
                selection.OnDialogClosed();
                await DisconnectAsync(container);
            }
        }

        [Fact]
        public async Task EmptyOrOutOfRangeValue_IsNotValidForWriting()
        {
            var container = await ConnectAsync();
            try
            {
                // WriteValueExecute writes nothing while the edited value is not valid.
                var register = Registers(container).Single(r => r.Address == ModbusDeviceFixture.DataAddress);
                register.DisplayValue = "65535";
                Assert.True(register.IsValid);
                register.DisplayValue = "70000";
                Assert.False(register.IsValid);
                register.DisplayValue = "";
                Assert.False(register.IsValid);
            }
            finally
            {
                await DisconnectAsync(container);
            }
        }
    }

    /// <summary>
    /// The data-writing module (Modules.DeviceDataWriting): a task made in its dialog runs on the device and its results
    /// come back through IDeviceDataWritingService and the task list.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class DeviceDataWritingModuleTests : IClassFixture<ModbusDeviceFixture>
    {
        private readonly ModbusDeviceFixture _fixture;

        public DeviceDataWritingModuleTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Principal;
        }

        /// <summary>
        /// App's container: the writing service is resolved at start, before any connection.
        /// </summary>
        private async Task<IUnityContainer> ConnectAsync()
        {
            ServicesDeviceTests.SeedWritingLookups();
            var container = ConnectingModulesTests.AppContainer();
            container.RegisterSingleton<IDeviceDataWritingService, DeviceDataWritingService>();
            container.Resolve<IDeviceDataWritingService>();
            var deviceType = container.Resolve<ISqliteAccessService>().DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = container.Resolve<ISqliteAccessService>().Users.Get(SqliteDatabaseFixture.Operator);
            var state = await container.Resolve<IModbus>().ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
            return container;
        }

        private static async Task DisconnectAsync(IUnityContainer container)
        {
            var modbus = container.Resolve<IModbus>();
            await modbus.DisconnectDeviceAsync();
            modbus.Dispose();
            container.Resolve<IDeviceDataWritingService>().Dispose();
        }

        private static CreateNewTaskViewModel OpenNewTask(IUnityContainer container)
        {
            var dialog = container.Resolve<CreateNewTaskViewModel>();
            dialog.OnDialogOpened(new DialogParameters());
            // As CreateNewTaskView does when it gets its view model.
            dialog.IsValid = true;
            return dialog;
        }

        [Fact]
        public async Task NewTask_RunsOnTheDevice_AndItsResultsAreShownAndExported()
        {
            _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 0x0102);
            var container = await ConnectAsync();
            try
            {
                var writing = container.Resolve<IDeviceDataWritingService>();
                var statuses = new BlockingCollection<DeviceDataWritingStatusEnum>();
                writing.TaskChanged += (task, status) => statuses.Add(status);

                var dialog = OpenNewTask(container);
                dialog.Name = "Flow";
                dialog.SelectedLaunchType = dialog.LaunchTypes.Single(t => t.Code == DeviceDataWritingLaunchTypeEnum.LaunchNow);
                dialog.EndTime = TimeSpan.FromSeconds(1);
                dialog.Interval = 200;
                IDialogResult result = null;
                dialog.RequestClose += r => result = r;
                dialog.AcceptCommand.Execute();
                dialog.OnDialogClosed();
                Assert.Equal(ButtonResult.OK, result.Result);

                // What DeviceDataWritingViewModel.CreateNewTaskExecute does with the dialog's task.
                var task = container.Resolve<ISqliteAccessService>().DeviceDataWritingTasks.Add(result.Parameters.GetValue<BusinessAccess.Models.DeviceDataWritingTaskModel>("deviceDataWritingTask"));
                Assert.Contains(ModbusDeviceFixture.DataAddress, task.Registers);

                Assert.True(statuses.TryTake(out var first, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.InProgress, first);
                Assert.True(statuses.TryTake(out var last, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.Complete, last);

                // The task list (built now: its status handler calls Dispatcher.Invoke(Action), which
                // Mono's WindowsBase lacks) shows the task complete.
                var list = container.Resolve<DeviceDataWritingViewModel>();
                var deadline = DateTime.Now.AddSeconds(10);
                while (list.DeviceDataWritingTasks == null && DateTime.Now < deadline)
                    await Task.Delay(100);
                list.Dispose();
                Assert.Equal((int)DeviceDataWritingResultEnum.Complete, list.DeviceDataWritingTasks.Single(t => t.BaseModel.Id == task.Id).BaseModel.ResultId);

                // The recorded frames are saved in the background once the task ends.
                while (!container.Resolve<ISqliteAccessService>().DeviceDataWritingFragments.GetAll(task.Id).Any() && DateTime.Now < deadline)
                    await Task.Delay(100);
                using (var stream = new MemoryStream())
                {
                    await writing.ExportToExcel(task.Id, _ => { }, CancellationToken.None, stream);
                    Assert.True(stream.Length > 0);
                    Assert.Equal((byte)'P', stream.ToArray()[0]);
                    Assert.Equal((byte)'K', stream.ToArray()[1]);
                }
            }
            finally
            {
                await DisconnectAsync(container);
            }
        }

        [Fact]
        public async Task DelayedTask_EndsItsDurationAfterTheChosenBegin()
        {
            var container = await ConnectAsync();
            try
            {
                var dialog = OpenNewTask(container);
                dialog.SelectedLaunchType = dialog.LaunchTypes.Single(t => t.Code == DeviceDataWritingLaunchTypeEnum.LaunchWithDelay);
                // The date picker gives a date at midnight; the time box gives the clock time.
                dialog.BeginDate = DateTime.Today.AddDays(1);
                dialog.BeginTime = new TimeSpan(14, 0, 0);
                dialog.EndTime = TimeSpan.FromMinutes(30);

                var task = dialog.GetDeviceDataWritingTaskModel();
                dialog.OnDialogClosed();
                Assert.Equal(DateTime.Today.AddDays(1).AddHours(14), task.BeginTime.Value.DateTime);
                Assert.Equal(DateTime.Today.AddDays(1).AddHours(14).AddMinutes(30), task.EndTime.Value.DateTime);
            }
            finally
            {
                await DisconnectAsync(container);
            }
        }

        [Fact]
        public async Task TaskWithNeitherRegistersNorPaths_CannotBeAccepted()
        {
            var container = await ConnectAsync();
            try
            {
                var dialog = OpenNewTask(container);
                Assert.True(dialog.AcceptCommand.CanExecute());

                dialog.ReturnedRegisters = new ObservableCollection<RegisterModel>();
                Assert.All(dialog.IncludedPaths, p => Assert.False(p.IsSelected));
                Assert.False(dialog.AcceptCommand.CanExecute());

                dialog.IncludedPaths.First().IsSelected = true;
                Assert.True(dialog.AcceptCommand.CanExecute());
                dialog.OnDialogClosed();
            }
            finally
            {
                await DisconnectAsync(container);
            }
        }
    }
}
