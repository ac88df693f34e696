/*
 * A Prism dialog view model for entering a name. OnDialogOpened puts the caller's "inputName"
 * value into the bound InputName property. Accept closes with OK and sends back whatever InputName
 * then holds. Cancel closes with no parameters. RequestClose is the only way the dialog ends
 * itself, and it only fires if the dialog service has subscribed.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels
{
    /// <summary>
    /// Dialog asking for a register group's name: opened with "inputName" as the proposed name, it
    /// returns the entered one under the same key.
    /// </summary>
    public class InputGroupNameViewModel : BindableBase, IDialogAware
    {
        private string _InputName;

        public InputGroupNameViewModel()
        {
            // The name goes back exactly as it was typed, with no trimming or emptiness check, so
            // a blank or null name still returns OK.
            AcceptCommand = new DelegateCommand(() =>
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "inputName", InputName } })));
            CancelCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        public event Action<IDialogResult> RequestClose;

        public DelegateCommand AcceptCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public string InputName
        {
            get => _InputName;
            set => SetProperty(ref _InputName, value);
        }

        public string Title => Properties.Resources.GroupName;

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The caller's proposed name replaces anything left in the field each time the dialog
            // opens.
            InputName = parameters.GetValue<string>("inputName");
        }
    }
}
