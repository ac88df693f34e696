/*
 * Dialog view model for entering a configuration set's name. The opener passes a title and,
 * optionally, a starting name and the isNew flag. OK closes the dialog with the current Name as
 * its result, and Close cancels it with no parameters.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs
{
    /// <summary>
    /// Names a new configuration set or renames the selected one; OK returns the name under "name".
    /// </summary>
    internal sealed class ConfigurationSetEditViewModel : BindableBase, IDialogAware
    {
        private string _Title;
        private string _Name;
        private bool _IsNew;

        public ConfigurationSetEditViewModel()
        {
            // Name is read when OK is pressed, so the result carries whatever is in the field at
            // that moment, which may be null or empty.
            OkCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "name", Name } })));
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        public string Title { get => _Title; set => SetProperty(ref _Title, value); }
        public string Name { get => _Name; set => SetProperty(ref _Name, value); }
        public bool IsNew { get => _IsNew; set => SetProperty(ref _IsNew, value); }

        public DelegateCommand OkCommand { get; }
        public DelegateCommand CloseCommand { get; }

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            Title = parameters.GetValue<string>("title");
            // The name and isNew parameters are optional; when absent, the properties keep their
            // defaults of null and false.
            if (parameters.ContainsKey("name"))
                Name = parameters.GetValue<string>("name");
            if (parameters.ContainsKey("isNew"))
                IsNew = parameters.GetValue<bool>("isNew");
        }
    }
}
