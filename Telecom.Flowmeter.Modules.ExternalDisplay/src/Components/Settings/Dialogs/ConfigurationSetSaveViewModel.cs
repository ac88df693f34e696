/*
 * Dialog view model for choosing between saving to a new configuration set and saving to an
 * existing one. The opener supplies the title and, optionally, the starting mode and the list of
 * sets to pick from. OK is enabled only while the choice is complete. It returns the whole view
 * model, so the caller reads IsNew, Name and ConfigurationSet itself.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs
{
    /// <summary>
    /// Chooses where "Save as" puts the configuration: a new set under Name, or an existing set.
    /// OK returns this view model under "viewModel".
    /// </summary>
    internal sealed class ConfigurationSetSaveViewModel : BindableBase, IDialogAware
    {
        private string _Title;
        private string _Name;
        /// <summary>
        /// Starts in new-set mode. The value is set on the field rather than through the property,
        /// because the property's setter calls OkCommand, which does not exist until the
        /// constructor has run.
        /// </summary>
        private bool _IsNew = true;
        private ConfigurationSetModel _ConfigurationSet;
        private ObservableCollection<ConfigurationSetModel> _ConfigurationSets;

        public ConfigurationSetSaveViewModel()
        {
            // Replacing needs a chosen set.
            OkCommand = new DelegateCommand(OkExecute, () => IsNew || ConfigurationSet != null);
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        public string Title { get => _Title; set => SetProperty(ref _Title, value); }
        public string Name { get => _Name; set => SetProperty(ref _Name, value); }

        public bool IsNew
        {
            get => _IsNew;
            // DelegateCommand does not watch these properties, so both setters re-evaluate OK's
            // can-execute condition after each change.
            set { SetProperty(ref _IsNew, value); OkCommand.RaiseCanExecuteChanged(); }
        }

        public ConfigurationSetModel ConfigurationSet
        {
            get => _ConfigurationSet;
            set { SetProperty(ref _ConfigurationSet, value); OkCommand.RaiseCanExecuteChanged(); }
        }

        public ObservableCollection<ConfigurationSetModel> ConfigurationSets
        {
            get => _ConfigurationSets;
            set => SetProperty(ref _ConfigurationSets, value);
        }

        public DelegateCommand OkCommand { get; }
        public DelegateCommand CloseCommand { get; }

        public event Action<IDialogResult> RequestClose;

        private void OkExecute()
        {
            // The caller gets this live instance, so the ConfigurationSet it reads is one of the
            // objects it passed in under configurationSets.
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "viewModel", this } }));
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            Title = parameters.GetValue<string>("title");
            // Going through the property rather than the field refreshes OK's enabled state for
            // the mode the opener asked for.
            if (parameters.ContainsKey("isNew"))
                IsNew = parameters.GetValue<bool>("isNew");
            if (parameters.ContainsKey("configurationSets"))
                ConfigurationSets = parameters.GetValue<ObservableCollection<ConfigurationSetModel>>("configurationSets");
        }
    }
}
