/*
 * A Prism dialog view model. Cancel closes with ButtonResult.Cancel and no parameters. Accept
 * closes only when Minutes is above zero. CanCloseDialog never refuses a close.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
    /// <summary>
    /// Asks the name and description of a diagnostic session and how long it is recorded; OK
    /// returns them as "name", "description" and "duration".
    /// </summary>
    internal class RecordTimeDiagnosticSessionViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// The dialog opens offering one minute as the duration.
        /// </summary>
        private int _Minutes = 1;

        public RecordTimeDiagnosticSessionViewModel()
        {
            AcceptCommand = new DelegateCommand(AcceptExecute);
            CancelCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        public int Minutes
        {
            get => _Minutes;
            set => SetProperty(ref _Minutes, value);
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public DelegateCommand AcceptCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public string Title => "Diagnostic session";

        public event Action<IDialogResult> RequestClose;

        private void AcceptExecute()
        {
            // Zero or negative minutes leave the dialog open and return nothing, so the caller
            // never starts a recording of no length.
            if (Minutes <= 0)
                return;
            // Minutes becomes a TimeSpan; for example, 5 gives 00:05:00. Name and Description are
            // passed as null if they were never set.
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters
            {
                { "name", Name }, { "description", Description }, { "duration", TimeSpan.FromMinutes(Minutes) }
            }));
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
