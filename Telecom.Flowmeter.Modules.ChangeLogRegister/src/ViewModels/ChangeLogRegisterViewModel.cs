/*
 * Reads register change-log entries from the connected device into the local SQLite store and
 * shows what the store holds for that device. ReadAsync opens a reader and fetches the device's
 * last stored entry as the starting point. It then matches each new entry to a register profile by
 * address and to a user by device code, and stores only the matched ones. LoadItems rebuilds Items
 * from the store, both at construction and after every read. SaveToPdf passes the current Items to
 * PdfFileCreator. DeviceId goes through ModbusService.ConnectedDevice.Device on every use, so each
 * method assumes a device is connected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Models;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Properties;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Services;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Writer;
using Telecom.Flowmeter.Services.HistoryData;
using Unity;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.ViewModels
{
    /// <summary>
    /// Register change log screen: reads the entries the database lacks from the device, stores
    /// them with their register and user, shows the stored log of the device and saves it to PDF.
    /// </summary>
    internal class ChangeLogRegisterViewModel : UnloadableViewModel
    {
        private ObservableCollection<LogRegisterModel> _items = new ObservableCollection<LogRegisterModel>();

        public ChangeLogRegisterViewModel(IUnityContainer container) : base(container, Resources.TitleModule)
        {
            // The command does not wait for the read, so errors never reach it; ReadAsync catches
            // its own exceptions and turns them into a notification.
            ReadCommand = new DelegateCommand(async () => await ReadAsync());
            SaveToPdfCommand = new DelegateCommand(SaveToPdf);
            // The list is filled from the store straight away, so earlier reads are visible before
            // any new read.
            LoadItems();
        }

        public DelegateCommand ReadCommand { get; }

        public DelegateCommand SaveToPdfCommand { get; }

        public ObservableCollection<LogRegisterModel> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        private int DeviceId => ModbusService.ConnectedDevice.Device.Id;

        /// <summary>
        /// Reads on from the last stored entry; an entry whose register or user the database does
        /// not know is reported and not stored.
        /// </summary>
        public async Task ReadAsync()
        {
            try
            {
                // The using disposes the reader at the end, also when reading or storing throws.
                using (var reader = new Rentera100ChangeLogRegisterReader(ModbusService, NotificationService))
                {
                    await reader.InitContext();
                    var last = SqliteAccessService.LogRegisters.GetLastEntryByDeviceId(DeviceId);
                    var entries = await new DeviceReader(reader).ReadAll(last, new CancellationTokenSource());

                    var profiles = SqliteAccessService.RegisterProfiles.GetAll(ModbusService.ConnectedDevice.Device.FirmWareId).ToList();
                    var users = SqliteAccessService.Users.GetAllByDeviceTypeId(ModbusService.ConnectedDevice.Device.DeviceTypeId).ToList();
                    // The cast gives the database entry type, which has the id fields set below.
                    // ToList runs the filter once, so each unmatched entry shows its message once.
                    // For example, if an entry's address has no profile, it is reported and
                    // skipped while the other entries are still stored. If both the profile and
                    // the user are missing, only the register message appears.
                    var toStore = entries.Cast<BusinessAccess.Models.LogRegisterModel>().Where(entry =>
                    {
                        var profile = profiles.FirstOrDefault(p => p.Address == entry.RawAddress);
                        var user = users.FirstOrDefault(u => u.CodeOnDevice == entry.RawUser);
                        if (profile == null || user == null)
                        {
                            NotificationService.ShowError(profile == null ? Resources.MessageChangeLogErrorRegisterNotFound : Resources.MessageChangeLogErrorUserNotFound, true);
                            return false;
                        }
                        entry.RegisterProfileId = profile.Id;
                        entry.UserId = user.Id;
                        return true;
                    }).ToList();
                    // AddRange is called only when at least one entry survived the filter.
                    if (toStore.Count > 0)
                        SqliteAccessService.LogRegisters.AddRange(toStore);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                NotificationService.ShowError(Resources.MessageReadFail + ": " + e.Message, true);
            }
            // The refresh sits outside the try, so the list is reloaded from the store even after
            // a failed read.
            LoadItems();
        }

        private void LoadItems()
        {
            // A new collection replaces the old one, and SetProperty raises the change for Items.
            Items = new ObservableCollection<LogRegisterModel>(
                SqliteAccessService.LogRegisters.GetAllByDeviceId(DeviceId).Select(a => new LogRegisterModel(a)));
        }

        private void SaveToPdf()
        {
            var device = ModbusService.ConnectedDevice.Device;
            // The constructor gets the shown rows plus the device name and serial number; the
            // created object itself is not kept.
            new PdfFileCreator(Items, device.Name, device.DisplaySerialNumber, NotificationService);
        }
    }
}
