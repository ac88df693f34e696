/*
 * A Prism dialog view model that collects a key. Every change to InputKey re-checks whether Accept
 * is allowed, so the button turns on once something other than whitespace is typed. Cancel closes
 * with no parameters. Nothing is read from the opening parameters.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.FirmwareUpgrade
{
    /// <summary>
    /// Dialog that takes the firmware server access key and returns it to the caller under the
    /// "inputKey" key; Accept stays off while the key is empty.
    /// </summary>
    internal class FirmwareUpgradeInputKeyViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Starts empty, so Accept is disabled when the dialog first shows.
        /// </summary>
        private string _inputKey = string.Empty;

        public FirmwareUpgradeInputKeyViewModel()
        {
            AcceptCommand = new DelegateCommand(AcceptExecute, () => !string.IsNullOrWhiteSpace(InputKey));
            CancelCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        public DelegateCommand AcceptCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public string InputKey
        {
            get => _inputKey;
            set
            {
                SetProperty(ref _inputKey, value);
                // DelegateCommand does not re-query CanExecute on its own; without this call the
                // bound button would keep its old enabled state.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        public string Title => string.Empty;

        public event Action<IDialogResult> RequestClose;

        private void AcceptExecute()
        {
            var parameters = new DialogParameters();
            // Surrounding spaces are dropped, so "  ab12 " comes back as "ab12".
            parameters.Add("inputKey", InputKey.Trim());
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
