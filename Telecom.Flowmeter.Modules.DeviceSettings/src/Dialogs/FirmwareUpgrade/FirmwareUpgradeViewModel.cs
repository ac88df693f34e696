/*
 * Drives a firmware dialog for the connected device along two paths. The remote path asks for a
 * key in a nested dialog and queries the firmware service with the device's current version and
 * that key. It lists the reply lines that look like firmware file names and downloads by the
 * extension of the selected entry. The local path lets the user pick a .zip or .hex file, unpacks
 * archives into a temporary folder and checks every hex file. It then writes the files over Modbus
 * with a progress indicator and sets the firmware-update coil.
 */
using NLog;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using Unity;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.CheckFirmware;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.FirmwareUpgrade
{
    public class FirmwareUpgradeViewModel : BindableBase
    {
        DelegateCommand _FirmwareUpgradeCommand;
        DelegateCommand _CheckRemoteFirmwareCommand;
        DelegateCommand _GetRemoteFirmwareCommand;
        /// <summary>
        /// Key from the last remote check; GetRemoteFirmwareExecute sends this same key, so a
        /// download depends on a check having run first.
        /// </summary>
        string _inputKey = string.Empty;
        
        private readonly ILogger _logger;
        private readonly IDialogService _dialogService;
        private readonly INotificationService _notificationService;
        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly IModbus _modbusService;
        private readonly IUnityContainer _container;
        private readonly ICheckFirmware _checkFirmware;
        private DeviceModel device;



        private bool _canDownload;
        ObservableCollection<SelectableFirmwareListModel> _firmwareList;
        bool _isSelected;

        private string _CurrentVersionLabel;
        private string _NewVersionLabel;
        private string _CurrentVersionTextBox;
        private string _NewVersionTextBox;



        public FirmwareUpgradeViewModel(ILogger logger, IDialogService dialogService, INotificationService notificationService, IBusyIndicatorService busyIndicatorService,
       IModbus modbusService, IUnityContainer container,ICheckFirmware checkFirmware)
        {
            _modbusService = modbusService;
            _logger = logger;
            _dialogService = dialogService;
            _notificationService = notificationService;
            _busyIndicatorService = busyIndicatorService;
            _container = container;
            _checkFirmware = checkFirmware;
            _firmwareList = new ObservableCollection<SelectableFirmwareListModel>();
            FirmwareUpgradeCommand = new DelegateCommand(FirmwareUpgradeExecute);
            CheckRemoteFirmwareCommand = new DelegateCommand(CheckRemoteFirmwareExecute);
            GetRemoteFirmwareCommand = new DelegateCommand(GetRemoteFirmwareExecute);
            _NewVersionTextBox = "";
            // The device is captured once here, so every later version lookup uses the firmware
            // version known when the view model was built.
            device = _modbusService.ConnectedDevice.Device;
        }

        async void CheckRemoteFirmwareExecute()
        {
            // The key and the download flag are reset first, so a cancelled key prompt leaves
            // downloading disabled.
            _inputKey = string.Empty;
            IsCanDownload = false;
            // The modal dialog's callback stores the key on OK, so _inputKey is final by the time
            // the check below reads it.
            InputKeyExecute();
            if(!string.IsNullOrEmpty(_inputKey))
            {
              
              
              var serverInfo = await _checkFirmware.Check(device.FirmWare.Version.ToString(),_inputKey);
                // IsMatch searches without anchors, so a line with extra text around a name like
                // "firmware-1234-567890.hex" still matches and is added whole.
                var r = new Regex(@"firmware-\d{4}-\d{6}.(hex|zip)");
                var list = serverInfo.Split('\n');
                // The list is cleared only after the server replies, so a cancelled key prompt
                // keeps the earlier entries.
                FirmwareList.Clear();
                foreach (var item in list)
                {
                  if(r.IsMatch(item))
                  {
                      FirmwareList.Add(new SelectableFirmwareListModel(item));
                    }
                }
                // Downloading is enabled only when at least one reply line matched.
                if(FirmwareList.Count>0)
                {
                    IsCanDownload = true;
                }
            }
            
        }

        async void GetRemoteFirmwareExecute()
        {
            var ff = FirmwareList.Where(f => f.IsSelected)
                   .Select(e => e)
                   .ToArray();
            // ToArray never yields null; the real conditions are at least one selected entry and a
            // successful earlier check.
            if (ff != null && ff.Count() > 0 && IsCanDownload)
            {
                // Takes the last three characters of the first selected name, e.g.
                // "firmware-1234-567890.zip" gives "zip"; further selections are ignored and the
                // name itself is not sent.
                var extension = ff[0].FirmwareName.Substring(ff[0].FirmwareName.Length - 3, 3);
                var result =await _checkFirmware.GetNewFirmware(device.FirmWare.Version.ToString(),_inputKey, extension);
                if(result)
                {
                  _notificationService.ShowSuccess("Прошивка загружена.", true);
                }
                else
                {
                    _notificationService.ShowError("Ошибка загрузки прошивки.", true);
                }
                

            }
        }


        async void FirmwareUpgradeExecute()
        {
             
          
            // Declared outside the try block so the finally block can delete an extracted archive
            // whatever path the method takes.
            DirectoryInfo tempDirectory = null;
           
          



            try
            {
                var dialog = new OpenFileDialog()
                {
                    Filter = "Zip archive|*.zip|firmware hex files|*.hex",
                    InitialDirectory = AppDomain.CurrentDomain.GetData("DataDirectory").ToString(),
                    RestoreDirectory = true
                };

                var result = dialog.ShowDialog();
                // Cancelling returns before the indicator is shown; the finally block still runs
                // and calls Hide.
                if (!result.HasValue || !result.Value || !dialog.CheckFileExists)
                    return;
                var inputFile = new FileInfo(dialog.FileName);

                // Passed by ref so the temporary folder reaches the finally block even if a later
                // step throws. For an archive the result is a lazy query, so All and ToArray below
                // each build their own models.
                var hexFiles = GetHexFiles(inputFile, ref tempDirectory);
                // One invalid file rejects the whole selection; an empty archive passes, since All
                // is true when there are no elements.
                if (!hexFiles.All(e => e.IsValid))
                {
                    _notificationService.ShowError(Properties.Resources.InvalidFirmwareFile, true);
                    return;
                }

                // Starts at 0–100; the write callback may replace either bound.
                var busyIndicator = new BusyIndicatorProgress(0, 100)
                {
                    Title = Properties.Resources.LoadingData,
                    ShowProgress = true,
                    CanCancel = false
                };

                _busyIndicatorService.Show(busyIndicator);

                // In the progress callback a null bound keeps the current one, while the value is
                // always updated.
                var res = await _modbusService.WriteFileAsync(hexFiles.ToArray(), (min, max, value) =>
                {
                    if (min.HasValue) busyIndicator.Minimum = min.Value;
                    if (max.HasValue) busyIndicator.Maximum = max.Value;
                    busyIndicator.Value = value;
                });
                if (res.IsSuccess)
                {
                    // The update coil is set only after every file has been written successfully;
                    // a failure there is reported as a download error.
                    if (UnloadFirmwareFinalize())
                        _notificationService.ShowSuccess(string.Format(Properties.Resources.FileUploadedSuccessfully, dialog.SafeFileName), true);
                    else
                        _notificationService.ShowError(Properties.Resources.FirmwareDownloadError, true);
                }
                else
                    _notificationService.ShowError(string.Format(Properties.Resources.FirmwareLoadingError, res.InnerException.Message), true);
            }
            catch (FileFormatException ex)
            {
                _logger.Error(ex);
                _notificationService.ShowError(ex.Message, true);

            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                _notificationService.ShowError(ex.Message, true);
            }
            finally
            {
                // Only an archive creates a temporary folder; it is deleted recursively with
                // everything that was extracted.
                if (tempDirectory != null)
                {
                    tempDirectory.Delete(true);
                    tempDirectory = null;
                }

                // Called on every exit, including the early returns where nothing was shown.
                _busyIndicatorService.Hide();
               
            }
        }
     
        /// <summary>
        /// Sets the firmware-update bit (bit 11) in SYS_CONTROL by read-modify-write, so the other coil bits keep the values
        /// just read. A failed read, failed write or exception gives false.
        /// </summary>
        private bool UnloadFirmwareFinalize()
        {
            try
            {
                var register = _modbusService.GetRegisterByCode(RegisterCodeEnum.SYS_CONTROL, (string)null);
                var promise = _modbusService.ReadCoils<SysControlEnum>(register);
                if (promise.IsSuccess)
                {
                    var value = promise.Result;
                    value |= SysControlEnum.FirmWareUpdate;
                    return _modbusService.WriteCoils(register, value).IsSuccess;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses by lower-cased extension. An archive is extracted into a new folder under the
        /// system temp path and gives one model per top-level file, because GetFiles does not
        /// descend into subfolders. A .hex file gives a one-element list, and any other extension
        /// gives null.
        /// </summary>
        private IEnumerable<HexFileInfoModel> GetHexFiles(FileInfo inputFile, ref DirectoryInfo tempDirectory)
        {
            var ext = Path.GetExtension(inputFile.Name).ToLower();
            switch (ext)
            {
                case ".zip":
                    // A GUID folder name keeps separate runs from extracting into the same place.
                    tempDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
                    ZipFile.ExtractToDirectory(inputFile.FullName, tempDirectory.FullName);
                    return tempDirectory.GetFiles().Select(e => new HexFileInfoModel(e));
                case ".hex":
                    return new List<HexFileInfoModel>() { new HexFileInfoModel(inputFile) };
                default:
                    return null;
            }
        }

        public DelegateCommand FirmwareUpgradeCommand { get => _FirmwareUpgradeCommand; set => SetProperty(ref _FirmwareUpgradeCommand, value); }
        /// <summary>
        /// Opens the dialog registered as "FirmwareUpgradeInputKeyView" with no parameters; any
        /// result other than OK leaves _inputKey unchanged.
        /// </summary>
        void InputKeyExecute()
        {
          
            var parameters = new DialogParameters();
            _dialogService.ShowDialog("FirmwareUpgradeInputKeyView", parameters, dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                  
                  _inputKey =dialogResult.Parameters.GetValue<string>("inputKey");
                  
                }
            });
            
        }

       

        public DelegateCommand CheckRemoteFirmwareCommand { get=> _CheckRemoteFirmwareCommand; set => SetProperty(ref _CheckRemoteFirmwareCommand, value); }
        public DelegateCommand GetRemoteFirmwareCommand { get => _GetRemoteFirmwareCommand; set => SetProperty(ref _GetRemoteFirmwareCommand, value); }
        /// <summary>
        /// SetProperty already notifies on a change; the extra RaisePropertyChanged notifies again
        /// even when the value is the same. The setters below follow the same pattern.
        /// </summary>
        public string NewVersionTextBox { get => _NewVersionTextBox;
            set
            {
                SetProperty(ref _NewVersionTextBox, value);
                RaisePropertyChanged(nameof(NewVersionTextBox));
            }
        }
        /// <summary>
        /// Checked inside GetRemoteFirmwareExecute rather than in the command, so the download
        /// command can always be invoked but does nothing until a check finds files.
        /// </summary>
        public bool IsCanDownload { get => _canDownload;
            set
            {
                SetProperty(ref _canDownload, value);
                RaisePropertyChanged(nameof(IsCanDownload));
            }
        }
        public ObservableCollection<SelectableFirmwareListModel> FirmwareList { get => _firmwareList; set {
                SetProperty(ref _firmwareList, value);
                RaisePropertyChanged(nameof(FirmwareList));
            } }
        public bool IsSelected { get => _isSelected; set
            {
                SetProperty(ref _isSelected, value);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
        
    }
    /// <summary>
    /// One matching line of the server reply. The view sets IsSelected, and only the first selected
    /// entry's extension is used for the download.
    /// </summary>
    public class SelectableFirmwareListModel:BindableBase
    {
        string _firmwareName;
        bool _IsSelected;
        public SelectableFirmwareListModel(string firmwareName)
        {
            FirmwareName = firmwareName;
           
        }
      
        public string FirmwareName { get => _firmwareName; set => SetProperty(ref _firmwareName,value); }
        public bool IsSelected { get => _IsSelected; set => SetProperty(ref _IsSelected, value); }
    }
}
