/*
 * Lets the user pick a theme, language, notification position and animation, and run a database
 * update. Init copies the current values from the settings service into bindable lists and
 * selections. SaveExecute compares each selection with the service and calls a setter only when
 * the value differs. It then offers to restart the application if any setter reported a change.
 * Both commands run their work on a worker task, and IsBusy stays set until a finally block clears
 * it.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Settings.Models;
using Telecom.Flowmeter.Modules.Settings.Properties;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Settings.Models;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration.Enums;
using Unity;

namespace Telecom.Flowmeter.Modules.Settings.ViewModels
{
    internal class SettingsViewModel : UnloadableViewModel
    {
        private DelegateCommand _SaveCommand;
        private DelegateCommand _UpdateDBCommand;

        private ObservableCollection<ThemeModel> _Themes;
        private ThemeModel _SelectedTheme;

        private ObservableCollection<CultureInfo> _Languages;
        private ObservableCollection<NotificationPositionModel> _Positions;
        private NotificationPositionModel _SelectedPosition;
        private CultureInfo _SelectedLanguage;

        private ISettingsService _SettingsService;

        private bool _IsAnimated;
        private readonly IUpdateDataBaseMigrationService _updateDataBaseService;

        public SettingsViewModel(IUnityContainer container, IUpdateDataBaseMigrationService updateDataBaseService, ISettingsService settingsService) : base(container, Resources.ModuleTitle)
        {
            _SettingsService = settingsService;
            _updateDataBaseService = updateDataBaseService;
            SaveCommand = new DelegateCommand(SaveExecute);
            // The database update can run only while ModbusService reports no connection; the
            // predicate is evaluated whenever the command's can-execute state is queried.
            UpdateDBCommand = new DelegateCommand(UpdateDBExecute, () => !ModbusService.IsConnected);
            Init();
        }

        /// <summary>
        /// This is async void, so callers don't await it; IsBusy is set here and cleared only by
        /// the finally block inside the task.
        /// </summary>
        private async void UpdateDBExecute()
        {
            IsBusy = true;
            // Exceptions from the update are logged and reported as an error notification.
            await Task.Run(async () =>
            {
                try
                {
                    // A true result from HasActualDataBase leads to a Yes/No prompt, and the
                    // update runs only on Yes; a false result just shows the UpdatesDBNotFound
                    // notice.
                    if (await _updateDataBaseService.HasActualDataBase())
                    {
                        if (MessageBox.Show(Resources.UpdateDB2, Resources.UpdateTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            var data = await _updateDataBaseService.UpdateDataBase();
                            // The result's State picks the notification kind: Error shows its
                            // Message as an error, and any other state shows it as info.
                            if (data.State == UpdateStateEnum.Error)
                            {
                                NotificationService.ShowError(data.Message, true);
                            }
                            else
                            {
                                NotificationService.ShowInfo(data.Message, true);
                            }
                        }
                    }
                    else
                    {
                        NotificationService.ShowInfo(Resources.UpdatesDBNotFound, true);
                    }
                }
                catch (Exception exc)
                {
                    Logger.Error(exc);
                    NotificationService.ShowError(exc.Message, true);
                }
                finally
                {
                    // Cleared in finally so the busy state ends whether the update succeeded, was
                    // declined or threw.
                    IsBusy = false;
                }
            });
        }

        private void Init()
        {
            // The five positions are built in a fixed order; the Disabled entry is the one whose
            // Name falls through to the Disabled resource.
            Positions = new ObservableCollection<NotificationPositionModel>(new List<NotificationPositionModel>()
            {
                new NotificationPositionModel()
                {
                    NotificationPosition = Services.Settings.Enums.NotificationPositionEnum.BottomLeft
                },
                new NotificationPositionModel()
                {
                    NotificationPosition = Services.Settings.Enums.NotificationPositionEnum.BottomRight
                },
                new NotificationPositionModel()
                {
                    NotificationPosition = Services.Settings.Enums.NotificationPositionEnum.TopLeft
                },
                new NotificationPositionModel()
                {
                    NotificationPosition = Services.Settings.Enums.NotificationPositionEnum.TopRight
                },
                new NotificationPositionModel()
                {
                    NotificationPosition = Services.Settings.Enums.NotificationPositionEnum.Disabled,
                }
            });
            // The entry is matched by enum value against the stored setting; if nothing matches,
            // SelectedPosition is null.
            SelectedPosition = Positions.FirstOrDefault((aa) => aa.NotificationPosition == _SettingsService.NotificationPosition);

            Languages = new ObservableCollection<CultureInfo>(_SettingsService.SupportedLanguages());
            if (Languages != null)
            {
                // Languages are matched by LCID with the current UI culture, not by reference, so
                // another CultureInfo instance for the same culture still matches; if nothing
                // matches, the selection is null.
                SelectedLanguage = Languages.FirstOrDefault((aa) => aa.LCID == CultureInfo.CurrentUICulture.LCID);
            }
            IEnumerable<ThemeModel> Themes1 = _SettingsService.Themes();
            if (Themes1 != null)
            {
                Themes = new ObservableCollection<ThemeModel>(Themes1);
                // The theme flagged IsSelected becomes the selection; SaveExecute later treats a
                // selected theme whose IsSelected is false as a change.
                SelectedTheme = Themes.FirstOrDefault((aa) => aa.IsSelected == true);
            }

            IsAnimated = _SettingsService.IsAnimated;
        }

        private async void SaveExecute()
        {
            IsBusy = true;
            await Task.Run(() =>
            {
                try
                {
                    // Each setter's result is OR-ed in, so a single true return is enough to bring
                    // up the restart prompt. For example, if only the animation flag changed and
                    // SetAnimated returns true, changeSettings ends up true.
                    var changeSettings = false;
                    if (SelectedTheme.IsSelected==false)
                    {
                        changeSettings |= _SettingsService.SetTheme(SelectedTheme);
                    }
                    // Language is compared by LCID against the current UI culture, not against a
                    // stored setting.
                    if (SelectedLanguage.LCID != CultureInfo.CurrentUICulture.LCID)
                    {
                        changeSettings |= _SettingsService.SetLanguage(SelectedLanguage);
                    }
                    if (_SettingsService.IsAnimated!=IsAnimated)
                    {
                        changeSettings |= _SettingsService.SetAnimated(IsAnimated);
                    }

                    if (_SettingsService.NotificationPosition != SelectedPosition.NotificationPosition)
                    {
                        changeSettings |= _SettingsService.SetNotificationPosition(SelectedPosition.NotificationPosition);
                    }

                    if (changeSettings)
                    {
                        // Only Yes restarts the application: a new process starts from the
                        // application assembly's location, then the current one is killed. No and
                        // Cancel keep the running instance, though the setters have already been
                        // called.
                        if (MessageBox.Show(Resources.SettingWasChanged, Resources.ChangeSettings, MessageBoxButton.YesNoCancel, MessageBoxImage.Question)== MessageBoxResult.Yes)
                        {
                            Process.Start(Application.ResourceAssembly.Location);
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logger.Error(exc);
                    // Any exception from a setter or the prompt is logged, and the user sees the
                    // generic SettingsNotSaved message instead of the exception text.
                    NotificationService.ShowError(Resources.SettingsNotSaved, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #region Commands

        /// <summary>
        /// Commands, selections and lists are set through SetProperty, so bindings are notified
        /// whenever one is replaced.
        /// </summary>
        public DelegateCommand SaveCommand { get { return _SaveCommand; } set { SetProperty(ref _SaveCommand, value); } }

        public DelegateCommand UpdateDBCommand { get { return _UpdateDBCommand; } set { SetProperty(ref _UpdateDBCommand, value); } }

        #endregion Commands

        public CultureInfo SelectedLanguage { get { return _SelectedLanguage; } set { SetProperty(ref _SelectedLanguage, value); } }

        public bool IsAnimated { get { return _IsAnimated; } set { SetProperty(ref _IsAnimated, value); } }

        public ThemeModel SelectedTheme { get { return _SelectedTheme; } set { SetProperty(ref _SelectedTheme, value); } }
        public NotificationPositionModel SelectedPosition { get { return _SelectedPosition; } set { SetProperty(ref _SelectedPosition, value); } }

        public ObservableCollection<NotificationPositionModel> Positions { get { return _Positions; } set { SetProperty(ref _Positions, value); } }

        public ObservableCollection<ThemeModel> Themes { get { return _Themes; } set { SetProperty(ref _Themes, value); } }

        public ObservableCollection<CultureInfo> Languages { get { return _Languages; } set { SetProperty(ref _Languages, value); } }
    }
}
