/*
 * Drives the navigation menu from the device connection: every connection change recomputes, for
 * each entry in each group, whether the current connection, device and user meet its allow and
 * deny lists. Selecting an entry clears the main content region and navigates it to that entry's
 * view. Each completed navigation in that region is passed back to every group so it can mark the
 * matching entry. The region's navigation service is picked up the first time a region is added
 * and that region exists.
 */
using Prism.Mvvm;
using Prism.Regions;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using Telecom.Flowmeter.WpfApp.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.WpfApp.Services
{
    public partial class NavigateService : BindableBase, IDisposable
    {
        private ICollectionView _ItemsView;
        private IRegionNavigationService _navigationService;
        private readonly IRegionManager _regionManager;
        private readonly ILogger _logger;

        public NavigateService(IModbus modbusService, IRegionManager regionManager, ILogger logger)
        {
            _logger = logger;
            _regionManager = regionManager;
            _regionManager.Regions.CollectionChanged += Regions_CollectionChanged;
            ModbusService = modbusService;
            ModbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            Init();
        }

        private void Regions_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // The null check attaches the Navigated handler only once, however many regions
                // are added later.
                if (_regionManager.Regions.ContainsRegionWithName("MainContentMiddleRegion")
                    && (_navigationService is null))
                {
                    _navigationService = _regionManager.Regions["MainContentMiddleRegion"].NavigationService;
                    _navigationService.Navigated += NavigationService_Navigated;
                }
            }
        }

        private void NavigationService_Navigated(object sender, RegionNavigationEventArgs e)
        {
            try
            {
                // Every group receives the same URI; the group holding a matching view checks
                // itself and the others uncheck.
                var uri = e.NavigationContext.Uri.ToString();
                foreach (var context in Items)
                {
                    context.OnNavigated(uri);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void ActiveExecute(NavigateModel item)
        {
            try
            {
                // Clearing the region first means the requested view is created anew and is the
                // only view left in it.
                _regionManager.Regions["MainContentMiddleRegion"].RemoveAll();
                _regionManager.RequestNavigate("MainContentMiddleRegion", item.ViewName, item.Parameters);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }
        private async void ModbusService_ConnectionChanged(ConnectDeviceEventArg eventArgs)
        {
            if (ModbusService.IsConnected && ModbusService.ConnectionType == ConnectionTypeEnum.OnLine)
            {
                // On a live connection a file read whose result is exactly 25 bytes long switches the event
                // log entry to its alternate view, and any other result back to the first one, before
                // permissions are recomputed.
                PromiseResult<byte[]> result = await ModbusService.ReadFileAsync1(2000, 0, 10);
                UpdateItemsForEventLog(result.Result.Length == 25);
            }
            // Update runs on every connection change, including a disconnect, when every entry
            // with any restriction list becomes disabled.
            Update();
        }

        /// <summary>
        /// Only the first event log entry (EventLogView or EventLogV1View) is given the view asked for.
        /// </summary>
        private void UpdateItemsForEventLog(bool isV1)
        {
            // Works on list copies of the groups and of the matching group's entries and assigns
            // them back, while the entry itself is changed in place through ViewName.
            var contextItems = Items.ToList();
            bool isBreak=false;
            // isBreak carries the inner match out to the outer loop, so the search ends at the
            // first event log entry found.
            for (int j = 0; j < contextItems.Count; j++)
            {
                var modText = contextItems[j].Items.ToList();
                for (int i = 0; i < modText.Count; i++)
                {
                    if (modText[i].ViewName == "EventLogView" || modText[i].ViewName == "EventLogV1View")
                    {
                        modText[i].ViewName = isV1 ? "EventLogV1View" : "EventLogView";
                        contextItems[j].Items = modText;
                        Items = contextItems;
                        isBreak = true;
                        break;
                    }
                }
                if (isBreak)
                    break;
            }
        }

        public void Dispose()
        {
            ModbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            _navigationService.Navigated -= this.NavigationService_Navigated;
        }

        private IEnumerable<NavigateContext> Items { get; set; }
        private IModbus ModbusService { get; }
        public ICollectionView ItemsView { get { return _ItemsView; } set { SetProperty(ref _ItemsView, value); } }

        private void Update()
        {
            // Queued on the UI dispatcher at Background priority; the caller does not wait for it,
            // and errors inside are logged.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    foreach (var context in Items)
                    {
                        context.Update(HasPermission);
                    }
                    ItemsView.Refresh();
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                }
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        private bool HasPermission(NavigateModel navigateItem)
        {
            // The checks are joined with & rather than &&, so every check runs even after one
            // fails, and an entry is enabled only when all four pass.
            return HasPermissionDeviceGroup(navigateItem) &
            HasPermissionDeviceType(navigateItem) &
            HasPermissionConnectionType(navigateItem) &
            HasPermissionUser(navigateItem);
        }
        private bool HasPermissionConnectionType(NavigateModel navigateItem)
        {
            // As in the checks below, a null list means no restriction, while a non-null list
            // needs a connection and a match, so an empty list disables the entry.
            if (navigateItem.AllowConnectionType is null)
                return true;

            if (!ModbusService.IsConnected)
                return false;

            return navigateItem.AllowConnectionType.Any(e => e == ModbusService.ConnectionType);
        }
        private bool HasPermissionDeviceType(NavigateModel navigateItem)
        {
            if (navigateItem.AllowDeviceType is null)
                return true;

            if (!ModbusService.IsConnected)
                return false;

            // Compares against the connected device's type code; HasPermissionDeviceGroup does the
            // same with the code of that type's group.
            return navigateItem.AllowDeviceType.Any(e => e == ModbusService.ConnectedDevice.Device.DeviceType.Code);
        }
        private bool HasPermissionDeviceGroup(NavigateModel navigateItem)
        {
            if (navigateItem.AllowDeviceGroup is null)
                return true;

            if (!ModbusService.IsConnected)
                return false;

            return navigateItem.AllowDeviceGroup.Any(e => e == ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code);
        }
        private bool HasPermissionUser(NavigateModel navigateItem)
        {
            // With no allow list and a deny list holding the current user, IsAllowUser gives true,
            // IsDenyUser gives false, and the entry is disabled.
            return IsAllowUser(navigateItem) & IsDenyUser(navigateItem);
        }
        private bool IsAllowUser(NavigateModel navigateItem)
        {
            if (navigateItem.AllowUsers is null)
                return true;

            if (!ModbusService.IsConnected)
                return false;

            // Each enum value's name is compared with the current user's login through
            // EqualsLogin.
            return navigateItem.AllowUsers.Any(e => ModbusService.AuthService.CurrentUser.EqualsLogin(e.ToString()));
        }
        private bool IsDenyUser(NavigateModel navigateItem)
        {
            if (navigateItem.DenyUsers is null)
                return true;

            if (!ModbusService.IsConnected)
                return false;

            // Returns true when the user is not denied, which is why HasPermissionUser can combine
            // it with &.
            return !navigateItem.DenyUsers.Any(e => ModbusService.AuthService.CurrentUser.EqualsLogin(e.ToString()));
        }
    }
}
